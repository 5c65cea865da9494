/*
 * Models a PPK device that keeps its wire settings as objects rather than in Data and sets no
 * payload length of its own. Both constructors end by installing an HID of type PPK with value 0
 * and empty settings for both wires. A device built from bytes therefore gets these defaults too,
 * not values parsed from the bytes.
 */
using RubiconServer.Configurations;
using RubiconServer.Configurations.AddressWires;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Configurations.Periphery;
using RubiconServer.Enums;
using System;

namespace RubiconServer.Devices
{
    public sealed class PPK : NetDevice
    {

        /// <summary>
        /// Какой-то старый PP04D с уникальным типом
        /// </summary>
        public PPKType PPKVersion { get; set; }

      
        public WireSettings WireSetting1 { get; set; }

        public WireSettings WireSetting2 { get; set; }

        public override NetDevType Type
        {
            get
            {
                return NetDevType.PPK;
            }
        }

        public PeripheryConf PeripheryConf { get; set; }


        public PPK(PPKType ppkVersion)
        {
            // Only this constructor records PPKVersion; the byte constructor leaves it at the
            // enum's default value.
            PPKVersion = ppkVersion;
           

            SetDefaultProperties();
        }


        public PPK(byte[] data)
            : base(data)
        {
            SetDefaultProperties();
        }

        private void SetDefaultProperties()
        {
            HID = new HID(NetDevType.PPK, 0);
            WireSetting1 = new WireSettings();
            WireSetting2 = new WireSettings();
        }
    }
}
