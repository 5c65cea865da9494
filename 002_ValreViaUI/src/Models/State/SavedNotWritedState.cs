/*
 * State for objects that are saved but not yet written: not dirty, not written, with a star icon.
 */
using ValreVia.UI.Models.State;
namespace ValreVia.UI.Models.State
{
    using System;
    using System.Windows;

    class SavedNotWritedState : ObjectStateBase, IObjectState
    {
        public ObjectState StateValue => ObjectState.SAVEDNOTWRITED;
        public Uri IconUri { get; } = new Uri("pack://application:,,,/ResourceLibrary;component/Images/star.png", UriKind.RelativeOrAbsolute);
        public bool Dirty => false;
        public bool Writed => false;
        public FontWeight FontWeight => FontWeights.Normal;

        public SavedNotWritedState()
        {
            // The only state shown here that makes its icon visible; the base default is
            // Collapsed.
            IconVisibility = Visibility.Visible;
        }
    }
}
