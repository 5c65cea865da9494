/*
 * Holds settings for this module type as a fixed ten-byte block: four relay bytes from ISMBase, a
 * presets byte split into two four-bit fields, a mode byte read flag by flag, then two thresholds
 * and two threshold deltas. The byte-array constructor and GetData use the same ten positions, so
 * a block read from a device and written back keeps every byte. The bit properties only edit the
 * two private bytes in place.
 */
using RubiconServer.Utils;

namespace RubiconServer.AUSettings
{
    public class ISM5 : ISMBase
    {
        public byte Preset1
        {
            get => _presets.GetBits(0, 4);
            set => _presets = _presets.SetBits(0, value, 4);
        }

        public byte Preset2
        {
            get => _presets.GetBits(4, 4);
            set => _presets = _presets.SetBits(4, value, 4);
        }

        /// <summary>
        /// Mode24_24 and Mode24_12 share bit 0, with the second one negated. They therefore always
        /// report opposite values, and setting either one decides both.
        /// </summary>
        public bool Mode24_24
        {
            get => _mode24.GetBit(0);
            set => _mode24 = _mode24.SetBit(0, value);
        }
        public bool Mode24_12
        {
            get => !_mode24.GetBit(0);
            set => _mode24 = _mode24.SetBit(0, !value);
        }
        public bool Mode24_1
        {
            get => _mode24.GetBit(1);
            set => _mode24 = _mode24.SetBit(1, value);
        }
        public bool Mode24_2
        {
            get => _mode24.GetBit(2);
            set => _mode24 = _mode24.SetBit(2, value);
        }
        public bool Mode24_3
        {
            get => _mode24.GetBit(3);
            set => _mode24 = _mode24.SetBit(3, value);
        }
        public bool Mode24_4
        {
            get => _mode24.GetBit(4);
            set => _mode24 = _mode24.SetBit(4, value);
        }
        public bool Mode24_5
        {
            get => _mode24.GetBit(5);
            set => _mode24 = _mode24.SetBit(5, value);
        }
        public bool Mode24_6
        {
            get => _mode24.GetBit(6);
            set => _mode24 = _mode24.SetBit(6, value);
        }
        public bool Mode24_7
        {
            get => _mode24.GetBit(7);
            set => _mode24 = _mode24.SetBit(7, value);
        }

        public byte Threshold0 { get; set; }
        public byte Threshold1 { get; set; }
        public byte ThresholdDelta0 { get; set; }
        public byte ThresholdDelta1 { get; set; }

        private const byte DefaultThreshold = 5;
        private const byte DefaultThresholdDelta = 127;
        private byte _presets, _mode24;

        /// <summary>
        /// New settings start with the same 1000 pattern in both preset halves, thresholds of 5 and
        /// deltas of 127. The mode byte and the relay bytes stay zero.
        /// </summary>
        public ISM5()
        {
            _presets = 0b10001000;
            Threshold0 = DefaultThreshold;
            Threshold1 = DefaultThreshold;
            ThresholdDelta0 = DefaultThresholdDelta;
            ThresholdDelta1 = DefaultThresholdDelta;
        }
        /// <summary>
        /// An array shorter than ten bytes throws IndexOutOfRangeException, and bytes past index 9
        /// are ignored.
        /// </summary>
        public ISM5(byte[] data)
        {
            Relay1On = data[0];
            Relay1Off = data[1];
            Relay2On = data[2];
            Relay2Off = data[3];
            _presets = data[4];
            _mode24 = data[5];
            Threshold0 = data[6];
            Threshold1 = data[7];
            ThresholdDelta0 = data[8];
            ThresholdDelta1 = data[9];
        }

        public override byte[] GetData()
        {
            return new byte[]
            {
                Relay1On,
                Relay1Off,
                Relay2On,
                Relay2Off,
                _presets,
                _mode24,
                Threshold0,
                Threshold1,
                ThresholdDelta0,
                ThresholdDelta1
            };
        }
    }
}
