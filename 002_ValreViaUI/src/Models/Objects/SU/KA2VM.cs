/*
 * View model for a KA2 device that owns two address wires. Construction numbers the wire settings
 * 1 and 2, builds an AddressWiresVM over the AI settings and both wires, subscribes each wire to
 * the panel and lists both wires as children. A change of the device's connection state is pushed
 * down to both wires. ApplyChanges commits the wires before the device itself, and OnUpdate
 * refreshes the wire group and each wire from the current config. Property lookups by name go to
 * the address-wire config.
 */
using ValreVia.UI.Models.Children;
using ValreVia.UI.Models.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ResourceLibrary.Properties;
using ValreVia.UI.Helpers;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Devices;
using RubiconServer.Enums;

namespace ValreVia.UI.Models.Objects.SU
{
    internal class KA2VM : NetDeviceVM
    {
        private AddressWiresVM _addressWires;
        private KA2 _cfg;
        private List<WireVM> _children;
        public IEnumerable<WireVM> Children => _children;

        /// <summary>
        /// The base reads and writes the config through this override; setting a value that is not
        /// a KA2 throws InvalidCastException at the cast.
        /// </summary>
        public override NetDevice CFG { get => _cfg; protected set => _cfg = (KA2)value; }

        public AddressWiresVM AddressWires { get => _addressWires; set => SetProperty(ref _addressWires, value); }

        public KA2VM(KA2 ka2, System.Guid ppkid) : base(ka2, ppkid)
        {
            init();
            UpdateNameInDictionary();
        }

        private void init()
        {
           // The wire numbers are fixed here, before the wire view models are built from these
           // settings.
           _cfg.WireSetting1.WireNumber = 1;
               _cfg.WireSetting2.WireNumber = 2;

            AddressWires = new AddressWiresVM(_cfg.AISettings, _cfg.WireSetting1, _cfg.WireSetting2, PPKId, NetDevType.KA2);

            // Each wire keeps the handle returned by its panel subscription in UnSubscriber.
            AddressWires.Wire1.UnSubscriber = TreeHelper.SubscribeToPPK(PPKId, AddressWires.Wire1);
            AddressWires.Wire2.UnSubscriber = TreeHelper.SubscribeToPPK(PPKId, AddressWires.Wire2);

            _children = new List<WireVM> { AddressWires.Wire1, AddressWires.Wire2 };

            // From here on, every change of the device's Connected state runs changCholdrenStatus.
            _changConnected += changCholdrenStatus;
            InitVersion();
        }

        /// <summary>
        /// Copies the device's current Connected value onto every wire in the child list.
        /// </summary>
        private void changCholdrenStatus(object sender, EventArgs e)
        {
            foreach (var c in _children)
            {
                c.Connected = Connected;
            }
        }

        /// <summary>
        /// The wires apply their changes first, then the base applies the device's own changes.
        /// </summary>
        public override void ApplyChanges()
        {
            AddressWires.Wire1.ApplyChanges();
            AddressWires.Wire2.ApplyChanges();
            base.ApplyChanges();
        }

        public override bool ContainsChild(Guid id) => Children.Any(ch => ch.ID.Equals(id));

        public override void GetHelp()
        {
            Process.Start(new ProcessStartInfo(Notifications.HelpKA2) { UseShellExecute = true });
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // If _cfg is null, the null-conditional passes null into each Update call.
            AddressWires.Update(_cfg?.AISettings);
            AddressWires.Wire1.Update(_cfg?.WireSetting1);
            AddressWires.Wire2.Update(_cfg?.WireSetting2);
        }

        /// <summary>
        /// Reflects over the address-wire config, not the device config; an unknown property name
        /// yields null instead of an exception.
        /// </summary>
        protected override object GetValueFromCFG(string propName)
        {
            return AddressWires.CFG.GetType().GetProperty(propName)?.GetValue(AddressWires.CFG);
        }
    }
}
