/*
 * View model for an SKSHS01 with four wires. init creates a blank configuration when none exists,
 * builds four Wires and copies WireType1–WireType4 into them. ApplyChanges writes them back in the
 * same order before calling the base ApplyChanges.
 */
namespace ValreVia.UI.Models.Objects.SU
{
    using RubiconServer.Configurations.Devices.Net;
    using RubiconServer.Devices;
    using System;

    internal sealed class SKSHS01VM : RvoSKSHSBase<SKSHS01>
    {
        #region Свойства и поля

        private SKSHS01 _cfg;

        public override NetDevice CFG
        {
            get => _cfg;
            protected set => SetProperty(ref _cfg, (SKSHS01)value, nameof(CFG));
        }

        #endregion Свойства и поля

        #region Конструкторы и инициализаторы

        public SKSHS01VM(SKSHS01 cfg, Guid ppkid) : base(cfg, ppkid)
        {
            init();
            InitVersion();
            UpdateNameInDictionary();
        }

        private void init()
        {
            // The null check must come before the wire copies below, which dereference _cfg.
            if (CFG is null)
                CFG = new SKSHS01();

            InitWires(4);

            // List index i maps to WireType(i + 1).
            Wires[0].WireType = _cfg.WireType1;
            Wires[1].WireType = _cfg.WireType2;
            Wires[2].WireType = _cfg.WireType3;
            Wires[3].WireType = _cfg.WireType4;
        }

        #endregion Конструкторы и инициализаторы

        #region Методы

        public override void ApplyChanges()
        {
            // Mirrors init; the wire types are written into _cfg before base.ApplyChanges runs.
            _cfg.WireType1 = Wires[0].WireType;
            _cfg.WireType2 = Wires[1].WireType;
            _cfg.WireType3 = Wires[2].WireType;
            _cfg.WireType4 = Wires[3].WireType;

            base.ApplyChanges();
        }

        #endregion Методы
    }
}
