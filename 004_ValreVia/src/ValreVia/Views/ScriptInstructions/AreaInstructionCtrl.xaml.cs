using System.Windows;
using System.Windows.Controls;
using RubiconServer.Enums;
using RubiconServer.Enums.Script;

namespace ValreVia.Views.ScriptInstructions {
    /// <summary>
    /// Логика взаимодействия для AreaInstructionCtrl.xaml
    /// </summary>
    public partial class AreaInstructionCtrl : UserControl {
        #region Свойства

        /// <summary>
        /// Instruction type exposed for binding. It defaults to Command.
        /// </summary>
        public static readonly DependencyProperty InstructionTypeProperty =
            DependencyProperty.Register(
                nameof(InstructionType)
                , typeof(InstructionType),
                typeof(AreaInstructionCtrl),
                new PropertyMetadata(InstructionType.Command));

        public InstructionType InstructionType {
            get => (InstructionType) GetValue(InstructionTypeProperty);
            set => SetValue(InstructionTypeProperty, value);
        }

        /// <summary>
        /// Target kind exposed for binding. It defaults to None.
        /// </summary>
        public static readonly DependencyProperty ObjectTypeProperty =
            DependencyProperty.Register(
                nameof(ObjectType)
                , typeof(ConfigType),
                typeof(AreaInstructionCtrl),
                new PropertyMetadata(ConfigType.None));

        public ConfigType ObjectType {
            get => (ConfigType) GetValue(ObjectTypeProperty);
            set => SetValue(ObjectTypeProperty, value);
        }

        #endregion

        /// <summary>
        /// The area and action are picked in the markup; the two dependency properties are the
        /// whole interface.
        /// </summary>
        public AreaInstructionCtrl() {
            InitializeComponent();
        }
    }
}
