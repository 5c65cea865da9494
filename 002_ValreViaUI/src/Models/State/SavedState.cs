/*
 * State for objects that are both saved and written, the only one here with Writed true; its
 * IconUri is never assigned, so it stays null.
 */
using ValreVia.UI.Models.State;
namespace ValreVia.UI.Models.State
{
    using System;
    using System.Windows;

    class SavedState : ObjectStateBase, IObjectState
    {
        public ObjectState StateValue => ObjectState.SAVED_WRITED;

        public Uri IconUri { get; }

        public bool Dirty => false;
        public bool Writed => true;
        public FontWeight FontWeight => FontWeights.Normal;
    }
}
