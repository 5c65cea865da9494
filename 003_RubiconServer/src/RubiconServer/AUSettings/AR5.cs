/*
 * Packs five four-bit presets and a three-bit mode into one 32-bit word, and serializes it as four
 * bytes through BitConverter, so the byte order follows the platform's endianness. Each setter
 * first clears its own field with a mask, then ORs in the value cut to the field width, so the
 * other fields stay as they were.
 */
using System;

namespace RubiconServer.AUSettings
{
    public class AR5: AUDeviceBase
    {
        public const byte IBUTTONPRESET = 9;
        uint _presets;
        /// <summary>
        /// Preset1 through Preset5 take bits 0-3, 4-7, 8-11, 12-15 and 16-19; bit 20 and bits 24-31
        /// belong to no property.
        /// </summary>
        public byte Preset1 { get => (byte)(_presets & 0b0000_1111U); set { _presets &= 0b1111_1111_1111_1111_1111_1111_1111_0000U; _presets |= value & 0b1111U; } }
        public byte Preset2 { get => (byte)((_presets >> 4) & 0b0000_1111U); set { _presets &= 0b1111_1111_1111_1111_1111_1111_0000_1111U; _presets |= (value & 0b1111U) << 4; } }
        public byte Preset3 { get => (byte)((_presets >> 8) & 0b0000_1111U); set { _presets &= 0b1111_1111_1111_1111_1111_0000_1111_1111U; _presets |= (value & 0b1111U) << 8; } }
        public byte Preset4 { get => (byte)((_presets >> 12) & 0b0000_1111U); set { _presets &= 0b1111_1111_1111_1111_0000_1111_1111_1111U; _presets |= (value & 0b1111U) << 12; } }
        public byte Preset5 { get => (byte)((_presets >> 16) & 0b0000_1111U); set { _presets &= 0b1111_1111_1111_0000_1111_1111_1111_1111U; _presets |= (value & 0b1111U) << 16; } }
        /// <summary>
        /// MkzMode takes bits 21-23, so a value above 7 keeps only its low three bits: 9 is stored
        /// as 1.
        /// </summary>
        public byte MkzMode { get => (byte)((_presets >> 21) & 0b0000_0111); set { _presets &= 0b1111_1111_0001_1111_1111_1111_1111_1111U; _presets |= (value & 0b0000_0111U) << 21; } }
        public AR5()
        {
            // The default sets Preset1, Preset2, Preset4 and Preset5 to 8 and Preset3 to 0.
            _presets = 0b1000_1000_0000_1000_1000U;
        }

        public AR5(byte[] data)
        {
            // Reads the first four bytes; an array shorter than four bytes makes BitConverter
            // throw.
            _presets = BitConverter.ToUInt32(data, 0);
        }

        public override byte[] GetData()
        {
            return BitConverter.GetBytes(_presets);
        }
    }
}
