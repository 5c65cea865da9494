/*
 * Packs two four-bit presets into one byte next to a threshold byte, and serializes them as a
 * two-byte payload with the presets first.
 */
namespace RubiconServer.AUSettings
{
    public class AOPI: AUDeviceBase
    {
        byte _presets;
        public byte Preset1 { get => (byte)(_presets & 0b0000_1111); set => _presets = (byte)((_presets & 0b1111_0000) | value); }
        public byte Preset2 { get => (byte)(_presets >> 4); set => _presets = (byte)((_presets & 0b0000_1111) | (value << 4)); }
        public byte Threshold { get; set; }
        public AOPI()
        {
            // The default 0b1000_1000 sets both presets to 8.
            _presets = 0b1000_1000;
            Threshold = 10;
        }

        /// <summary>
        /// Expects at least two bytes, with data[0] as the packed presets and data[1] as the
        /// threshold; a shorter array throws IndexOutOfRangeException.
        /// </summary>
        public AOPI(byte[] data)
        {
            _presets = data[0];
            Threshold = data[1];
        }

        public override byte[] GetData()
        {
            return new[] { _presets, Threshold };
        }
    }
}
