/*
 * View model for an SKSHS02 configuration: the constructor makes sure a configuration exists,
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

    internal sealed class SKSHS02VM : RvoSKSHSBase<SKSHS02>
    {
        #region Свойства и поля

        private SKSHS02 _cfg;

        public override NetDevice CFG
        {
            get => _cfg;
            // The cast throws InvalidCastException for a NetDevice of another type.
            protected set => SetProperty(ref _cfg, (SKSHS02)value, nameof(CFG));
        }

        #endregion Свойства и поля

        #region Конструкторы и инициализаторы

        public SKSHS02VM(SKSHS02 cfg, Guid ppkid) : base(cfg, ppkid)
        {
            init();
            InitVersion();
            UpdateNameInDictionary();
        }

        private void init()
        {
            // Falls back to a blank configuration when none was supplied.
            if (CFG is null)
                CFG = new SKSHS02();
        }

        #endregion Конструкторы и инициализаторы

        #region Методы

        public override void GetHelp() => Process.Start(new ProcessStartInfo(Notifications.HelpSKSHS02) { UseShellExecute = true });

        #endregion Методы
    }
}
