/*
 * Keeps two four-bit presets packed in one byte, Preset1 in the low nibble and Preset2 in the high
 * one, and serializes that byte alone.
 */
namespace RubiconServer.AUSettings
{
    public class ARMINI: AUDeviceBase
    {
        byte _presets;

        public byte Preset2 { get => (byte)(_presets >> 4); set => _presets = (byte)((_presets & 0b0000_1111) | (value << 4)); }
        public byte Preset1 { get => (byte)(_presets & 0b0000_1111); set => _presets = (byte)((_presets & 0b1111_0000) | value); }

        public ARMINI()
        {
            // The default 0b1001_1000 gives Preset1 = 8 and Preset2 = 9.
            _presets = 0b1001_1000;
        }
        public ARMINI(byte preset)
        {
            _presets = preset;
        }

        public override byte[] GetData()
        {
            return new byte[] { _presets };
        }
    }
}
