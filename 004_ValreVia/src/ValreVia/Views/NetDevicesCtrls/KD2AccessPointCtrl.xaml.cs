/*
 * A user control that exposes four WPF dependency properties for the host view to bind: AlgTypes,
 * ApType, AlgTypesEnabled and ApNumber. Each CLR property wraps GetValue/SetValue on its
 * registered field, so bindings, styles and defaults all go through the property system. No change
 * callbacks are registered, so the code-behind does nothing when these values change.
 */
using RubiconServer.Enums;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace ValreVia.Views.NetDevicesCtrls
{
    /// <summary>
    /// Логика взаимодействия для KD2AccessPointCtrl.xaml
    /// </summary>
    public partial class KD2AccessPointCtrl : UserControl
    {
        /// <summary>
        /// Any IEnumerable is accepted and the default is null. Nothing here checks the item type.
        /// </summary>
        public static readonly DependencyProperty AlgTypesProperty =
           DependencyProperty.Register("AlgTypes",
                        typeof(IEnumerable),
                        typeof(KD2AccessPointCtrl),
                        new PropertyMetadata(null));
        /// <summary>
        /// Defaults to APType.READER_BUTTON_OUT when the host sets nothing.
        /// </summary>
        public static readonly DependencyProperty ApTypeProperty =
           DependencyProperty.Register("ApType",
                        typeof(APType),
                        typeof(KD2AccessPointCtrl),
                        new PropertyMetadata(APType.READER_BUTTON_OUT));

        /// <summary>
        /// Defaults to true when the host sets nothing.
        /// </summary>
        public static readonly DependencyProperty AlgTypesEnabledProperty =
          DependencyProperty.Register("AlgTypesEnabled",
                       typeof(bool),
                       typeof(KD2AccessPointCtrl),
                       new PropertyMetadata(true));


        /// <summary>
        /// The default is boxed as (byte)0 because it must match the byte property type. A plain 0
        /// literal is an int, and Register would throw.
        /// </summary>
        public static readonly DependencyProperty ApNumberProperty =
          DependencyProperty.Register("ApNumber",
                       typeof(byte),
                       typeof(KD2AccessPointCtrl),
                       new PropertyMetadata((byte)0));



        /// <summary>
        /// Bindings and styles set the value through SetValue directly, bypassing this setter. Any
        /// logic added to the wrappers would not run for bound values.
        /// </summary>
        public byte ApNumber
        {
            get
            {
                return (byte)GetValue(ApNumberProperty);
            }
            set
            {
                SetValue(ApNumberProperty, value);
            }
        }
        public APType ApType
        {
            get
            {
                return (APType)GetValue(ApTypeProperty);
            }
            set
            {
                SetValue(ApTypeProperty, value);
            }
        }
        public IEnumerable AlgTypes
        {
            get
            {
                return (IEnumerable)GetValue(AlgTypesProperty);
            }
            set
            {
                SetValue(AlgTypesProperty, value);
            }
        }

        public bool AlgTypesEnabled
        {
            get
            {
                return (bool)GetValue(AlgTypesEnabledProperty);
            }
            set
            {
                SetValue(AlgTypesEnabledProperty, value);
            }
        }
        public KD2AccessPointCtrl()
        {
            InitializeComponent();
        }
    }
}
