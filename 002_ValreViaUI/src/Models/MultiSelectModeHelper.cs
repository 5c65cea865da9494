/*
 * Holds multi-selection state for binding: a notifying on/off flag plus the object type the
 * selection applies to.
 */
using Prism.Mvvm;
using System;

namespace ValreVia.UI.Models
{
    internal class MultiSelectModeHelper : BindableBase
    {
        private bool _multiSelectMode;

        public MultiSelectModeHelper() { }


        public Type SelectionObjectType { get; set; }

        public bool IsMultiSelectMode
        {
            get => _multiSelectMode;
            set => SetProperty(ref _multiSelectMode, value);
        }
    }
}
