/*
 * Slider that carries two extra integer dependency properties, Min and Max, each defaulting to 0.
 * This class only stores them and does not tie them to the inherited double-valued Minimum and
 * Maximum.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;

namespace RubiconServerControls.Views.AUSettings
{
    class ThresholdSlider : Slider
    {
        /// <summary>
        /// Registering with nameof(Min) keeps the dependency property name in step with the wrapper
        /// property.
        /// </summary>
        public static readonly DependencyProperty MinProperty =
            DependencyProperty.Register(nameof(Min), typeof(int), typeof(ThresholdSlider), new PropertyMetadata(0));

        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register(nameof(Max), typeof(int), typeof(ThresholdSlider), new PropertyMetadata(0));

        public int Min
        {
            // The unboxing cast to int holds because the property is registered as int with an int
            // default, so GetValue never yields null here.
            get { return (int)(GetValue(MinProperty)); }
            set { SetValue(MinProperty, value); }
        }

        public int Max
        {
            get { return (int)(GetValue(MaxProperty)); }
            set { SetValue(MaxProperty, value); }
        }
    }
}
