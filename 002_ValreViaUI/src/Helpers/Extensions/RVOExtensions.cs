/*
 * Flattens a PPKVM view-model into two forms. One is a device list headed by a new NetPPKVM for
 * the panel and followed by its RS485 children. The other is a RubiconConfigInfo that gathers the
 * CFG of each section.
 */
using ValreVia.UI.Models.Children;
using ValreVia.UI.Models.Objects;
using ValreVia.UI.Models.Objects.SU;
using RubiconServer.Devices;
using RubiconServer.Structs;
using System.Collections.Generic;
using System.Linq;

namespace ValreVia.UI.Helpers.Extensions {
    internal static class RVOExtensions {
        public static List<NetDeviceVM> GetDevices(this PPKVM ppkvm) {
            var devices = new List<NetDeviceVM>();
            // Builds a fresh NetPPKVM from the panel's IP config and ID rather than reusing ppkvm.
            // Its CFG must be a PPK for the cast that follows. The periphery config is attached to
            // it before it is listed first, ahead of the RS485 children.
            var Ppk = new NetPPKVM(ppkvm.IPCFG, ppkvm.ID);
            Ppk.InitWires(ppkvm.AddressWires.Wire1, ppkvm.AddressWires.Wire2);
            ((PPK)Ppk.CFG).PeripheryConf = ppkvm.Periphery.CFG;
            devices.Add(Ppk);
            devices.AddRange(ppkvm.RS485.Children);
            return devices;
        }

        public static RubiconConfigInfo GetConfigInfo(this PPKVM ppkvm) {
            // The lists are taken with ToList at call time, so items added to the view-model
            // afterwards are not in the result.
            var cfgInfo = new RubiconConfigInfo(ppkvm.CFG) {
                AccessLevels = ppkvm.AccessLevels.Configs.ToList(),
                AISettings = ppkvm.AddressWires.CFG,
                AreasList = ppkvm.Areas.Configs.ToList(),
                Calendar = ppkvm.Calendar.CFG,
                CommonSettings = ppkvm.CommonSettings.CFG,
                IPDeviceSettings = ppkvm.Ethernet.CFG,
                RS485Settings = ppkvm.RS485.CFG,
                NDevices = ppkvm.RS485.Children.Select(su => su.CFG).ToList(),
                PeripheryConf = ppkvm.Periphery.CFG,
                RS232Settings = ppkvm.Rs232.CFG,
                Scripts = ppkvm.Scripts.Configs.ToList(),
                SMSCommands = ppkvm.SmsCommands.CFG,
                UsersList = ppkvm.Users.Configs.ToList(),
                WireSettings1 = ppkvm.AddressWires.Wire1.CFG,
                WireSettings2 = ppkvm.AddressWires.Wire2.CFG,
                TimeZones = ppkvm.Calendar.Children.Select(c=>c.CFG).ToList(),
                IpDevices = ppkvm.Ethernet.Children.Select(c=>c.CFG).ToList(),
                UdpSettings = ppkvm.Udp.CFG,
            };
            return cfgInfo;
        }
    }
}
