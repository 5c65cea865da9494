/*
 * View model for an SKIU06 configuration, keeping a typed copy behind the base CFG property. The
 * constructor initializes the version, calls SaveRelays on the configuration and registers the
 * display name. ApplyChanges calls SaveRelays again and does not call the base ApplyChanges.
 */
namespace ValreVia.UI.Models.Objects.SU
{
    using RubiconServer.Configurations.Devices.Net;
    using RubiconServer.Devices;
    using System.Diagnostics;
    using ResourceLibrary.Properties;
    using System;

    internal sealed class SKIU06VM : NetDeviceVM
    {
        #region Свойства и поля

        private SKIU06 _cfg;

        public override NetDevice CFG
        {
            get => _cfg;
            // The cast throws InvalidCastException for any NetDevice that is not an SKIU06; null
            // passes through.
            protected set => SetProperty(ref _cfg, (SKIU06)value, nameof(CFG));
        }

        #endregion Свойства и поля

        #region Конструкторы и инициализаторы

        public SKIU06VM(SKIU06 cfg, Guid ppkid) : base(cfg, ppkid)
        {
            init();
            _cfg.SaveRelays();

            UpdateNameInDictionary();
        }

        private void init()
        {
            InitVersion();
        }

        #endregion Конструкторы и инициализаторы

        #region Методы

        public override void ApplyChanges()
        {
            _cfg.SaveRelays();
        }

        public override void GetHelp() => Process.Start(new ProcessStartInfo(Notifications.HelpSKIU06) { UseShellExecute = true });

        #endregion Методы
    }
}
