/*
 * Provides a WPF user control for TCO instructions, exposing InstructionType and ObjectType as
 * dependency properties for binding. InitializeComponent loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using RubiconServer.Enums;
using RubiconServer.Enums.Script;

namespace ValreVia.Views.ScriptInstructions {
    /// <summary>
    /// Логика взаимодействия для TCOInstruction.xaml
    /// </summary>
    public partial class TCOInstruction : UserControl {
        #region Свойства

        /// <summary>
        /// The owner type is TCOInstruction, so these registrations are separate from the
        /// identically named properties on the other instruction controls.
        /// </summary>
        public static readonly DependencyProperty InstructionTypeProperty =
            DependencyProperty.Register(
                nameof(InstructionType)
                , typeof(InstructionType),
                typeof(TCOInstruction),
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
                typeof(TCOInstruction),
                new PropertyMetadata(ConfigType.None));

        public ConfigType ObjectType {
            get => (ConfigType) GetValue(ObjectTypeProperty);
            set => SetValue(ObjectTypeProperty, value);
        }

        #endregion

        public TCOInstruction() {
            InitializeComponent();
        }
    }
}
