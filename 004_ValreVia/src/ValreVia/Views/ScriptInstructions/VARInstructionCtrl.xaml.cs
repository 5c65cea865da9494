/*
 * Provides a WPF user control for variable instructions, exposing InstructionType and ObjectType
 * as bindable dependency properties. InitializeComponent loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using RubiconServer.Enums;
using RubiconServer.Enums.Script;

namespace ValreVia.Views.ScriptInstructions {
    /// <summary>
    /// Логика взаимодействия для VARInstructionCtrl.xaml
    /// </summary>
    public partial class VARInstructionCtrl : UserControl {
        #region Свойства

        /// <summary>
        /// Registered with VARInstructionCtrl as owner and Command as the default instruction type.
        /// </summary>
        public static readonly DependencyProperty InstructionTypeProperty =
            DependencyProperty.Register(
                nameof(InstructionType)
                , typeof(InstructionType),
                typeof(VARInstructionCtrl),
                new PropertyMetadata(InstructionType.Command));

        public InstructionType InstructionType {
            get => (InstructionType) GetValue(InstructionTypeProperty);
            set => SetValue(InstructionTypeProperty, value);
        }

        /// <summary>
        /// Defaults to ConfigType.None until a binding supplies another value.
        /// </summary>
        public static readonly DependencyProperty ObjectTypeProperty =
            DependencyProperty.Register(
                nameof(ObjectType)
                , typeof(ConfigType),
                typeof(VARInstructionCtrl),
                new PropertyMetadata(ConfigType.None));

        public ConfigType ObjectType {
            get => (ConfigType) GetValue(ObjectTypeProperty);
            set => SetValue(ObjectTypeProperty, value);
        }

        #endregion

        public VARInstructionCtrl() {
            InitializeComponent();
        }
    }
}
