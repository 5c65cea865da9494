/*
 * View model for an SKSHS16 with sixteen wires. init builds sixteen Wires, makes sure a
 * configuration exists, then copies WireType1–WireType16 into the list. ApplyChanges copies them
 * back in the same order before calling the base ApplyChanges, so the list must still hold all
 * sixteen entries.
 */
namespace ValreVia.UI.Models.Objects.SU
{
    using RubiconServer.Configurations.Devices.Net;
    using RubiconServer.Devices;
    using System;

    internal sealed class SKSHS16VM : RvoSKSHSBase<SKSHS16>
    {
        #region Свойства и поля

        private SKSHS16 _cfg;

        public override NetDevice CFG
        {
            get => _cfg;
            protected set => SetProperty(ref _cfg, (SKSHS16)value, nameof(CFG));
        }

        #endregion Свойства и поля

        #region Конструкторы и инициализаторы

        public SKSHS16VM(SKSHS16 cfg, Guid ppkid) : base(cfg, ppkid)
        {
            init();
            InitVersion();
            UpdateNameInDictionary();
        }

        private void init()
        {
            // Safe before the null check because InitWires touches only Wires, not CFG; the copies
            // below need both.
            InitWires(16);

            if (CFG is null)
                CFG = new SKSHS16();

            // wc walks from 0 with post-increment, and the last line reads without incrementing,
            // so WireType1 goes to Wires[0] and WireType16 to Wires[15].
            int wc = 0;

            Wires[wc++].WireType = _cfg.WireType1;
            Wires[wc++].WireType = _cfg.WireType2;
            Wires[wc++].WireType = _cfg.WireType3;
            Wires[wc++].WireType = _cfg.WireType4;
            Wires[wc++].WireType = _cfg.WireType5;
            Wires[wc++].WireType = _cfg.WireType6;
            Wires[wc++].WireType = _cfg.WireType7;
            Wires[wc++].WireType = _cfg.WireType8;
            Wires[wc++].WireType = _cfg.WireType9;
            Wires[wc++].WireType = _cfg.WireType10;
            Wires[wc++].WireType = _cfg.WireType11;
            Wires[wc++].WireType = _cfg.WireType12;
            Wires[wc++].WireType = _cfg.WireType13;
            Wires[wc++].WireType = _cfg.WireType14;
            Wires[wc++].WireType = _cfg.WireType15;
            Wires[wc].WireType = _cfg.WireType16;
        }

        #endregion Конструкторы и инициализаторы

        #region Методы

        public override void ApplyChanges()
        {
            // Same index mapping in reverse; a Wires list shorter than 16 would throw
            // ArgumentOutOfRangeException partway through, leaving earlier wire types already
            // written.
            int wc = 0;
            _cfg.WireType1 = Wires[wc++].WireType;
            _cfg.WireType2 = Wires[wc++].WireType;
            _cfg.WireType3 = Wires[wc++].WireType;
            _cfg.WireType4 = Wires[wc++].WireType;
            _cfg.WireType5 = Wires[wc++].WireType;
            _cfg.WireType6 = Wires[wc++].WireType;
            _cfg.WireType7 = Wires[wc++].WireType;
            _cfg.WireType8 = Wires[wc++].WireType;
            _cfg.WireType9 = Wires[wc++].WireType;
            _cfg.WireType10 = Wires[wc++].WireType;
            _cfg.WireType11 = Wires[wc++].WireType;
            _cfg.WireType12 = Wires[wc++].WireType;
            _cfg.WireType13 = Wires[wc++].WireType;
            _cfg.WireType14 = Wires[wc++].WireType;
            _cfg.WireType15 = Wires[wc++].WireType;
            _cfg.WireType16 = Wires[wc].WireType;

            // The wire types are stored in _cfg before base.ApplyChanges runs.
            base.ApplyChanges();
        }

        #endregion Методы
    }
}
