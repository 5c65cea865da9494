/*
 * Tracks which of four state objects an object is in, starting in the default state. Each context
 * owns its own state instances, and ChangeState swaps State between them by ObjectState value.
 * IsDirty and NotWrited read through the current state.
 */
using Prism.Mvvm;

namespace ValreVia.UI.Models.State
{
    class StateContext : BindableBase
    {
        #region Fields

        private readonly IObjectState _default = new DefaultState();
        private readonly IObjectState _savedState = new SavedState();
        private readonly IObjectState _dirtyState = new DirtyState();
        private readonly IObjectState _savedNotWritedState = new SavedNotWritedState();

        private IObjectState _state;

        #endregion

        #region Properties

        /// <summary>
        /// Состояния объекта
        /// </summary>
        public IObjectState State { get => _state; private set => SetProperty(ref _state, value); }

        public bool IsDirty => State.Dirty;
        public bool NotWrited => !State.Writed;

        public RubiconVisualObjectBase VisualObjectBase { get; }

        #endregion

        public StateContext(RubiconVisualObjectBase visualObjectBase)
        {
            VisualObjectBase = visualObjectBase;

            State = _default;
        }

        internal void ChangeState(ObjectState stateValue)
        {
            // Passing the current value again returns early, with no change notices.
            if (State?.StateValue == stateValue)
                return;

            switch (stateValue)
            {
                // No case selects the default state, so DEFAULT and any unlisted value leave State
                // unchanged. IsDirty is still announced unless State is null.
                default:
                    if (State == null)
                        return;
                    break;
                case ObjectState.NOTSAVED:
                    State = _dirtyState;
                    break;
                case ObjectState.SAVED_WRITED:
                    State = _savedState;
                    break;
                case ObjectState.SAVEDNOTWRITED:
                    State = _savedNotWritedState;
                    break;
            }

            RaisePropertyChanged(nameof(IsDirty));
        }
    }
}
