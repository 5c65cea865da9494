/*
 * Supplies fixed sample objects: wire names, usage statistics with limits for one device type, a
 * device list, a script instruction, a configuration object, dialog buttons and dialog text. Every
 * instance property except Wires builds a new object on each read. Wires is created once per
 * DesignTimeData instance. Statistic is static, so it can be read without an instance.
 */
using ValreVia.Views.ScriptInstructions;
using RubiconServer;
using RubiconServer.Configurations.AccessLevels;
using RubiconServer.Configurations.AddressWires;
using RubiconServer.Devices;
using RubiconServer.Enums;
using RubiconServer.Enums.Script;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ValreVia.Helpers.TestData
{
    public class DesignTimeData
    {
        /// <summary>
        /// Only WireName is set, so WireTypes stays null and WireType stays zero for all four
        /// entries.
        /// </summary>
        public SKSHSWire[] Wires { get; set; } = new SKSHSWire[]
        {
            new SKSHSWire
            {
                WireName = "Шлейф 1",
            },
            new SKSHSWire
            {
                WireName = "Шлейф 2",
            },
            new SKSHSWire
            {
                WireName = "Шлейф 3",
            },
            new SKSHSWire
            {
                WireName = "Шлейф 4",
            },
        };

        public static Statistic Statistic
        {
            get
            {
                // Every Max comes from RubiconManager for this single device type, so changing the
                // type here changes all the limits together.
                var deviceType = PPKType.PPK_E;
                // The Cfg = { ... } form has no new, so it assigns into the objects the
                // constructor already created; they must be non-null. Value is set only for Cfg,
                // Nets, KA2 and Area.
                return new Statistic(deviceType)
                {
                    Cfg =
                    {
                        Max = RubiconManager.GetMaxCfgSize(deviceType),
                        Value = 25
                    },

                    Nets =
                    {
                        Max = RubiconManager.GetMaxNetDeviceCount(deviceType),
                        Value = 16
                    },

                    KA2 =
                    {
                        Max = RubiconManager.GetMaxKa2DeviceCount(deviceType),
                        Value = 260
                    },

                    Area =
                    {
                        Max = RubiconManager.GetMaxAreaCount(deviceType),
                        Value = 13
                    },

                    File =
                    {
                        Max = RubiconManager.GetMaxFileCount(deviceType)
                    },

                    Node =
                    {
                        Max = RubiconManager.GetMaxNodeCount(deviceType)
                    },

                    User =
                    {
                        Max = RubiconManager.GetMaxUserCount(deviceType)
                    }
                };
            }
        }

        public IEnumerable <SNElement> AUDevices => new List<SNElement>
        {
            new SNElement(AUType.ADPI)
            {
                // Address and serial number are zero for all four entries. The Type set here can
                // differ from the type passed to the constructor, for example an MKZ-constructed
                // element with Type ISM2.
                Address = 0,
                Type = AUType.ADPI,
                SerialNumber = 0,
                Description = "Руки"
            },
            new SNElement(AUType.MKZ)
            {
                Address = 0,
                Type = AUType.ISM2,
                SerialNumber = 0,
                Description = "Ноги"
            },
            new SNElement(AUType.MPT)
            {
                Address = 0,
                Type = AUType.MKZ,
                SerialNumber = 0,
                Description = "Голова"
            },
            new SNElement(AUType.AMK)
            {
                Address = 0,
                Type = AUType.AMK,
                SerialNumber = 0,
                Description = "Короновирус"
            },
        };

        /// <summary>
        /// The view is built with three null arguments, and the initializer then sets the
        /// instruction type, the object type and action 0x520.
        /// </summary>
        public InstructionView Instruction => new InstructionView(null, null, null)
        {
            InstructionType = InstructionType.Command,
            ObjectType = ConfigType.TCO,
            Action = 0x520,
        };
        public SKIU06 CFG => new SKIU06();
        public MessageBoxButtons BoxButtons => MessageBoxButtons.YesNo;

        public string Content => "Вы уверены, что уверены в своей уверенной уверенности?";
    }

    /// <summary>
    /// A plain property bag with no change notification, so edits made after binding do not refresh
    /// the view.
    /// </summary>
    public class SKSHSWire
    {
        public string[] WireTypes { get; set; }
        public string WireName { get; set; }
        public byte WireType { get; set; }
    }
}
