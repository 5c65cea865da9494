using System;
using System.Linq;
using RubiconServer.AUSettings;
using RubiconServer.Enums;
using RubiconServer.Extensions;

namespace RubiconServer.Configurations.AddressWires
{
    /// <summary>
    /// Record of one addressable device in a wire table: 4-byte serial number (type in the top
    /// byte) followed by the type's settings (Extensions.GetSize bytes). AUDeviceConfig is the
    /// settings object of the type; types without a settings class keep their settings bytes as read.
    /// </summary>
    internal sealed class AW2DeviceConfig
    {
        private readonly byte[] _settings;

        public uint SerialNumber { get; set; }

        public object AUDeviceConfig { get; }

        public AW2DeviceConfig(AUType type, uint serialNumber)
        {
            SerialNumber = serialNumber;
            _settings = new byte[type.GetSize()];
            AUDeviceConfig = create(type, null);
        }

        public AW2DeviceConfig(AUType type, byte[] data)
        {
            SerialNumber = BitConverter.ToUInt32(data, 0);
            _settings = data.Skip(4).ToArray();
            AUDeviceConfig = create(type, _settings);
        }

        public byte[] GetData()
        {
            var settings = (AUDeviceConfig as AUDeviceBase)?.GetData() ?? _settings;
            return BitConverter.GetBytes(SerialNumber).Concat(settings).ToArray();
        }

        /// <summary>
        /// Default settings when data is null, otherwise the settings read from data.
        /// </summary>
        private static AUDeviceBase create(AUType type, byte[] data)
        {
            switch (type)
            {
                case AUType.MKZ: return data == null ? new MKZ() : new MKZ(data);
                case AUType.AR1: return data == null ? new AR1() : new AR1(data[0]);
                case AUType.AMK: return data == null ? new AMK() : new AMK(data[0]);
                case AUType.ATI: return data == null ? new ATI() : new ATI(data[0]);
                case AUType.A2DPI: return data == null ? new A2DPI() : new A2DPI(data[0]);
                case AUType.ARMINI: return data == null ? new ARMINI() : new ARMINI(data[0]);
                case AUType.OSZ: return data == null ? new OSZ() : new OSZ(data);
                case AUType.AOPI: return data == null ? new AOPI() : new AOPI(data);
                case AUType.MPT: return data == null ? new MPT() : new MPT(data);
                case AUType.AR5: return data == null ? new AR5() : new AR5(data);
                case AUType.ISM1: return data == null ? new ISM1() : new ISM1(data);
                case AUType.ISM2: return data == null ? new ISM2() : new ISM2(data);
                case AUType.ISM4: return data == null ? new ISM4() : new ISM4(data);
                case AUType.ISM5: return data == null ? new ISM5() : new ISM5(data);
            }
            return null;
        }
    }
}
