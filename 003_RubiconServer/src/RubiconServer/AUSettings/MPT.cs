/*
 * Keeps all settings in one 32-bit field, which is read and written as four bytes through
 * BitConverter in machine byte order.
 */
using RubiconServer.Utils;
using System;
using System.Text;

namespace RubiconServer.AUSettings
{
    public class MPT : AUDeviceBase
    {
        public byte this[int index] 
        {
            // Slot i takes bits 3i to 3i+2. For example, index 2 shifts by 6, so a field of 0x1C0
            // yields 7.
            get => (byte)((_field >> 3 * index) & 7);
            set => _field = (_field & ~(7U << 3 * index)) | ((uint)value << 3 * index);
        }
        public byte PowerMode 
        {
            // Shifting left 30 and then right 30 on a uint keeps only the low two bits.
            get => (byte)(_field << 30 >> 30);
            set
            {
                if(value > 3)
                    throw new ArgumentOutOfRangeException("Power_Mode must 0-3");
                _field = (_field & (~3U)) | value;
            }
        }
        public MPT()
        {
            _field = 0;
        }
        public MPT(byte[] data)
        {
            _field = BitConverter.ToUInt32(data, 0);
        }

        public override byte[] GetData()
        {
            return BitConverter.GetBytes(_field);
        }
        private uint _field;
    }
}
