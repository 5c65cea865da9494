/*
 * View model for an SKSHS04 configuration: the constructor makes sure a configuration exists,
 * initializes the version and registers the name. It never calls InitWires, so Wires stays null.
 * GetHelp opens this device's own help address.
 */
namespace ValreVia.UI.Models.Objects.SU
{
    using RubiconServer.Configurations.Devices.Net;
    using RubiconServer.Devices;
    using System.Diagnostics;
    using ResourceLibrary.Properties;
    using System;

    internal sealed class SKSHS04VM : RvoSKSHSBase<SKSHS04>
    {
        #region Свойства и поля

        private SKSHS04 _cfg;

        public override NetDevice CFG
        {
            get => _cfg;
            // The cast throws InvalidCastException for a NetDevice of another type.
            protected set => SetProperty(ref _cfg, (SKSHS04)value, nameof(CFG));
        }

        #endregion Свойства и поля

        #region Конструкторы и инициализаторы

        public SKSHS04VM(SKSHS04 cfg, Guid ppkid) : base(cfg, ppkid)
        {
            init();
            InitVersion();
            UpdateNameInDictionary();
        }

        private void init()
        {
            // Falls back to a blank configuration when none was supplied.
            if (CFG is null)
                CFG = new SKSHS04();
        }

        #endregion Конструкторы и инициализаторы

        #region Методы

        public override void GetHelp() => Process.Start(new ProcessStartInfo(Notifications.HelpSKSHS04) { UseShellExecute = true });

        #endregion Методы
    }
}
