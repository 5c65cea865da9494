/*
 * Wraps an ArcherConfig record view as a network device that reports type PPK and takes its
 * SerialNumber from ppkSerial; ToString returns a fixed display label.
 */
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Enums;

namespace RubiconServer.Configurations.RS232
{
    public sealed class ArcherRrop : NetDevice
    {
        public const byte RROP_ID = 0xE0;

        public ArcherConfig ArcherConfig { get; private set; }

        public override NetDevType Type => NetDevType.PPK;

        public ArcherRrop(ArcherConfig config, ushort ppkSerial)
        {
            ArcherConfig = config;
            SerialNumber = ppkSerial;
        }

        public override string ToString()
        {
            return "РРОП (RS-232)";
        }
    }
}
