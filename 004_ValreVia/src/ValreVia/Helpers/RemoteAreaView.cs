/*
 * Wraps a 16-bit area identifier for binding. It exposes the low 12 bits as an area number and a
 * manual flag that a supplied predicate fills in on first read.
 */
using System;
using Prism.Commands;
using Prism.Mvvm;

namespace ValreVia.Helpers
{
    public class RemoteAreaView : BindableBase
    {
        private ushort _id;
        private bool? _isManual;
        private readonly Func<ushort, bool> _containsAreaFunc;

        public bool IsManual
        {
            get
            {
                // The predicate runs once. The cached result, or a value set explicitly, is then
                // kept even if ID changes later.
                if (!_isManual.HasValue)
                    _isManual = _containsAreaFunc.Invoke(ID);
                return _isManual.Value;
            }
            set => SetProperty(ref _isManual, value);
        }

        public ushort ID
        {
            get => _id;
            set
            {
                SetProperty(ref _id, value);
                RaisePropertyChanged(nameof(AreaNumber));
            }
        }
        public int AreaNumber
        {
            // Example: ID 0x4005 reads as 5, and writing 5 stores 0x4005; only numbers up to 0xFFF
            // come back unchanged.
            get => ID & 0xFFF;
            set => ID = (ushort)(value + 0x4000);
        }

        public RemoteAreaView(ushort id, Func<ushort, bool> containsAreaFunc)
        {
            _containsAreaFunc = containsAreaFunc;
            ID = id;
        }
    }
}
