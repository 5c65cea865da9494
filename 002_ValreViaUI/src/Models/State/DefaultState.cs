/*
 * Initial object state: no icon, normal font, neither dirty nor written; StateContext starts every
 * object in it.
 */
using ValreVia.UI.Models.State;
namespace ValreVia.UI.Models.State
{
    using System;
    using System.Windows;

    class DefaultState : ObjectStateBase, IObjectState
    {
        public ObjectState StateValue => ObjectState.DEFAULT;
        public Uri IconUri => null;
        public bool Dirty => false;
        public bool Writed => false;
        public FontWeight FontWeight { get; } = FontWeights.Normal;
    }
}
