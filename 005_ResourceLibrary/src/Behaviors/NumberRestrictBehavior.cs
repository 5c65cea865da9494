/*
 * Blocks typed input into the attached control unless every character of the composed text is a
 * digit, by marking the preview event handled before the control sees it.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace ResourceLibrary.Behaviors
{
    public class NumberRestrictBehavior : Behavior<Control>
    {
        protected override void OnAttached()
        {
            AssociatedObject.PreviewTextInput += AssociatedObject_PreviewTextInput;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewTextInput -= AssociatedObject_PreviewTextInput;
        }

        /// <summary>
        /// char.IsDigit accepts any Unicode decimal digit, not only 0 to 9. Setting Handled stops
        /// the whole composition, so "1a" inserts nothing rather than just "1".
        /// </summary>
        private void AssociatedObject_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text.Any(c => !char.IsDigit(c)))
            {
                e.Handled = true;
            }
        }
    }
}
