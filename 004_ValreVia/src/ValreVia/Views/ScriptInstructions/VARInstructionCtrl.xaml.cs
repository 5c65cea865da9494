using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using RubiconServer.Enums;
using RubiconServer.Enums.Script;

namespace ValreVia.Views.ScriptInstructions {
    /// <summary>
    /// Логика взаимодействия для VARInstructionCtrl.xaml
    /// </summary>
    public partial class VARInstructionCtrl : UserControl {
        #region Свойства

        /// <summary>
        /// Instruction type for binding, used by the variable editor. It defaults to Command.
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
        /// Target kind for binding. It defaults to Region, the same default the editor model starts
        /// with.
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

        /// <summary>
        /// The code-behind only registers the bound properties. The constant and variable inputs
        /// are declared in the markup.
        /// </summary>
        public VARInstructionCtrl() {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Checks a radio button when the bound ArgumentType is the one named by ConverterParameter
    /// ("Default" or "Varndid"); checking the button sets that type.
    /// </summary>
    public class ArgTypeToBoolConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value?.ToString() == (string) parameter;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is true ? Enum.Parse(typeof(ArgumentType), (string) parameter) : Binding.DoNothing;
    }
}
