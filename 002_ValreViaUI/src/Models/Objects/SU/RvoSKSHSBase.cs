/*
 * Shared base for net-device view models that show a list of wires: subclasses call InitWires with
 * their wire count and then map the configuration's wire types onto the list. GetHelp picks the
 * help address by the concrete subclass type and opens it through the shell.
 */
namespace ValreVia.UI.Models.Objects.SU
{
    using Helpers;
    using ValreVia.Helpers.TestData;
    using System.Diagnostics;
    using System.Linq;
    using Prism.Commands;
    using RubiconServer;
    using RubiconServer.Configurations.Devices;
    using RubiconServer.Configurations.Devices.Net;
    using RubiconServer.Devices;
    using ResourceLibrary.Properties;
    using System.Collections.Generic;
    using System;

    internal abstract class RvoSKSHSBase<T> : NetDeviceVM where T : NetDevice
    {
        #region Свойства и поля

        private List<SKSHSWire> _wires;
        public List<SKSHSWire> Wires
        {
            get => _wires;
            // Notifies only when the whole list is replaced; changes to individual wires are not
            // raised here.
            set => SetProperty(ref _wires, value, nameof(Wires));
        }

        #endregion Свойства и поля

        #region Конструкторы и инициализаторы

        protected RvoSKSHSBase(T cfg, Guid ppkid) : base(cfg, ppkid) { }

        protected void InitWires(int wireCount)
        {
            // Numbering starts at 1: InitWires(4) yields four wires named "Шлейф 1" to "Шлейф 4".
            Wires = Enumerable.Range(1, wireCount).Select(w => new SKSHSWire { WireName = $"Шлейф {w}" }).ToList();
        }

        #endregion Конструкторы и инициализаторы

        #region Методы

        public override void GetHelp()
        {
            string url;

            // Only SKSHS01VM and SKSHS16VM are mapped here; SKSHS02VM and SKSHS04VM override
            // GetHelp, and any other subclass gets an empty string.
            switch (this)
            {
                case SKSHS01VM _:
                    url = Notifications.HelpSKSHS01;
                    break;
                case SKSHS16VM _:
                    url = Notifications.HelpSKSHS16;
                    break;
                default:
                    url = string.Empty;
                    break;
            }

            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }

        #endregion Методы
    }
}
