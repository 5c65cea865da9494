/*
 * Shared base of the state classes, holding the associated object and a bindable icon visibility
 * that starts Collapsed.
 */
using System.Windows;
using Prism.Mvvm;

namespace ValreVia.UI.Models.State
{
    class ObjectStateBase : BindableBase
    {
        public RubiconVisualObjectBase AssociatedObjectBase { get; set; }

        public Visibility IconVisibility { get => _iconVisibility; set => SetProperty(ref _iconVisibility, value); }
        private Visibility _iconVisibility = Visibility.Collapsed;
    }
}
