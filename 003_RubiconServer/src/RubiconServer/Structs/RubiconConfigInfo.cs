/*
 * Pairs one connection-settings object, fixed at construction, with the panel's config sections.
 * Each section is a separately settable property that stays null until a caller assigns it. The
 * panel type is not stored a second time: PPKVersion reads it through RubiconConfig on each
 * access, so it always matches that object.
 */
using System.Collections.Generic;
using RubiconServer.Configurations;
using RubiconServer.Configurations.AccessLevels;
using RubiconServer.Configurations.AddressWires;
using RubiconServer.Configurations.Areas;
using RubiconServer.Configurations.CalendarAndTimeZones;
using RubiconServer.Configurations.Devices.IP;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Configurations.Ethernet;
using RubiconServer.Configurations.Periphery;
using RubiconServer.Configurations.RS232;
using RubiconServer.Configurations.RS485;
using RubiconServer.Configurations.Scripts;
using RubiconServer.Configurations.SMS;
using RubiconServer.Configurations.UDP;
using RubiconServer.Configurations.Users;
using RubiconServer.Enums;
using CommonSettingsConfig = RubiconServer.Configurations.CommonSettings.CommonSettings;
using TimeZone = RubiconServer.Configurations.CalendarAndTimeZones.TimeZone;

namespace RubiconServer.Structs
{
    /// <summary>
    /// The whole configuration of one panel: its connection settings and every config object, as
    /// read from the panel or the project folder and written back as file packs.
    /// </summary>
    public sealed class RubiconConfigInfo
    {
        public PPKSettings RubiconConfig { get; }

        /// <summary>
        /// Computed on every read; if the constructor was given null, reading it throws
        /// NullReferenceException.
        /// </summary>
        public PPKType PPKVersion => RubiconConfig.PPKVersion;

        public CommonSettingsConfig CommonSettings { get; set; }
        public RS485Settings RS485Settings { get; set; }
        public AISettings AISettings { get; set; }
        public RS232Settings RS232Settings { get; set; }
        public SMSCommands SMSCommands { get; set; }
        /// <summary>
        /// Two independent objects of the same type; nothing here says which loop either belongs
        /// to.
        /// </summary>
        public WireSettings WireSettings1 { get; set; }
        public WireSettings WireSettings2 { get; set; }
        /// <summary>
        /// The lists start null, not empty, so readers must check before enumerating or adding.
        /// </summary>
        public List<Area> AreasList { get; set; }
        public List<User> UsersList { get; set; }
        public List<AccessLevel> AccessLevels { get; set; }
        public IPDeviceSettings IPDeviceSettings { get; set; }
        public List<Script> Scripts { get; set; }
        public Calendar Calendar { get; set; }
        public List<TimeZone> TimeZones { get; set; }
        public PeripheryConf PeripheryConf { get; set; }
        public UDPServerSettings UdpSettings { get; set; }
        public List<IpPpk> IpDevices { get; set; }
        public List<NetDevice> NDevices { get; set; }

        /// <summary>
        /// Only the connection settings are required, and they are not checked for null here.
        /// </summary>
        public RubiconConfigInfo(PPKSettings rubiconConfig)
        {
            RubiconConfig = rubiconConfig;
        }
    }
}
