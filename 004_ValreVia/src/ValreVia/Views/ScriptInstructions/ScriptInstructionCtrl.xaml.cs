/*
 * Provides a WPF user control for editing a script instruction. It exposes InstructionType and
 * ObjectType as dependency properties, so its XAML and containing views can bind to them.
 * InitializeComponent loads the control's markup.
 */
using System.Windows;
using System.Windows.Controls;
using RubiconServer.Enums;
using RubiconServer.Enums.Script;

namespace ValreVia.Views.ScriptInstructions {
    /// <summary>
    /// Логика взаимодействия для ScriptInstructionCtrl.xaml
    /// </summary>
    public partial class ScriptInstructionCtrl : UserControl {
        #region Свойства

        /// <summary>
        /// Registered on ScriptInstructionCtrl with Command as the default, which applies until a
        /// binding or setter supplies a value.
        /// </summary>
        public static readonly DependencyProperty InstructionTypeProperty =
            DependencyProperty.Register(
                nameof(InstructionType)
                , typeof(InstructionType),
                typeof(ScriptInstructionCtrl),
                new PropertyMetadata(InstructionType.Command));

        public InstructionType InstructionType {
            get => (InstructionType) GetValue(InstructionTypeProperty);
            set => SetValue(InstructionTypeProperty, value);
        }

        /// <summary>
        /// Defaults to ConfigType.None when nothing is bound.
        /// </summary>
        public static readonly DependencyProperty ObjectTypeProperty =
            DependencyProperty.Register(
                nameof(ObjectType)
                , typeof(ConfigType),
                typeof(ScriptInstructionCtrl),
                new PropertyMetadata(ConfigType.None));

        public ConfigType ObjectType {
            get => (ConfigType) GetValue(ObjectTypeProperty);
            set => SetValue(ObjectTypeProperty, value);
        }

        #endregion

        public ScriptInstructionCtrl() {
            InitializeComponent();
        }
    }
}
