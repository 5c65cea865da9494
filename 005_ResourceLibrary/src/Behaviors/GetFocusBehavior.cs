/*
 * Gives keyboard focus to the attached control as soon as it has loaded, hooking Loaded when the
 * behavior attaches and unhooking it when it detaches.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace ResourceLibrary.Behaviors
{
    public class GetFocusBehavior : Behavior<Control>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Loaded -= AssociatedObject_Loaded;
        }

        /// <summary>
        /// Fires on each Loaded event, so a control that is unloaded and loaded again takes focus
        /// again; the returned focused element is discarded.
        /// </summary>
        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            _ = Keyboard.Focus(AssociatedObject);
        }
    }
}
