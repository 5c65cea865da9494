/*
 * State for unsaved changes: it marks the object dirty and shows the new_add icon, with bold text
 * except for PPKVM and AreasVM objects.
 */
using ValreVia.UI.Models.State;
namespace ValreVia.UI.Models.State
{
    using System;
    using System.Windows;
    using ValreVia.UI.Models.Objects;

    class DirtyState : ObjectStateBase, IObjectState
    {
        public Uri IconUri { get; } = new Uri("pack://application:,,,/ResourceLibrary;component/Images/new_add.png", UriKind.RelativeOrAbsolute);
        public ObjectState StateValue => ObjectState.NOTSAVED;
        public bool Dirty => true;
        public bool Writed => false;
        /// <summary>
        /// A null AssociatedObjectBase falls to the discard arm, which gives bold.
        /// </summary>
        public FontWeight FontWeight => AssociatedObjectBase switch
        {
            PPKVM _ => FontWeights.Normal,
            AreasVM _ => FontWeights.Normal,
            _ => FontWeights.Bold,
        };
        public Visibility ImgVisibility => Visibility.Collapsed;
    }
}
