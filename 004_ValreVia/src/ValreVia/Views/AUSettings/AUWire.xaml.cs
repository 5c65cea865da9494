/*
 * A user control for one wire that registers four dependency properties so its markup and its
 * parent can bind to them. Each CLR wrapper below only calls GetValue or SetValue. Bindings and
 * styles set the dependency property directly and skip the wrapper, so logic added to a wrapper
 * would not run for them.
 */
using RubiconServer.Enums;
using RubiconServer.Utils;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace ValreVia.Views.AUSettings
{
    /// <summary>
    /// Логика взаимодействия для AUWire.xaml
    /// </summary>
    public partial class AUWire : UserControl
    {
        /// <summary>
        /// Значение текущего шлейфа
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(int), typeof(AUWire), new PropertyMetadata(0));
        /// <summary>
        /// Описание текущего шлейфа
        /// </summary>
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(AUWire), new PropertyMetadata(default));
        /// <summary>
        /// Тип текущего шлейфа
        /// </summary>
        public static readonly DependencyProperty AUTypeProperty =
            DependencyProperty.Register("AUType", typeof(AUType), typeof(AUWire), new PropertyMetadata(default(AUType)));
        /// <summary>
        /// Источник для списка шлейфов
        /// </summary>
        public static readonly DependencyProperty WireItemsSourceProperty =
            DependencyProperty.Register("WireItemsSource", typeof(IEnumerable), typeof(AUWire), new PropertyMetadata(default));

        /// <summary>
        /// Defaults to default(AUType), the enum's zero value.
        /// </summary>
        public AUType AUType
        {
            get => (AUType)GetValue(AUTypeProperty);
            set => SetValue(AUTypeProperty, value);
        }

        /// <summary>
        /// Typed as a plain IEnumerable, so any collection can be bound; it is null until something
        /// sets it.
        /// </summary>
        public IEnumerable WireItemsSource
        {
            get => (IEnumerable)GetValue(WireItemsSourceProperty);
            set => SetValue(WireItemsSourceProperty, value);
        }

        /// <summary>
        /// The registered default is the int 0. A default of any other type would make the
        /// registration throw, because the property type is int.
        /// </summary>
        public int Value
        {
            get => (int)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public AUWire()
        {
            InitializeComponent();
        }
    }
}
