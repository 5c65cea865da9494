/*
 * Treats one 12-byte record inside a larger byte array as typed properties that raise change
 * notifications, reading and writing that array in place instead of keeping copies. Several
 * instances can view different records of the same array by passing different start indexes, so
 * every setter edits the caller's buffer directly.
 */
using RubiconServer.Enums;
using System;

namespace RubiconServer.Configurations.RS232
{
    public sealed class ArcherConfig : ObservableObject
    {
        /// <summary>
        /// Layout from startIndex: bytes 0-3 Code, 4 Routing, 5 GlobalSections, 6-7 RropsMask, 8-9
        /// LocalSectionsMask, 10-11 DevicesMask, so 4 + 1 + 1 + 2 + 2 + 2 = 12.
        /// </summary>
        public const int DATALENGTH = 12;

        /// <summary>
        /// Caller's array, kept by reference; it must hold at least startIndex + 12 bytes or the
        /// getters throw.
        /// </summary>
        private readonly byte[] _data;

        private readonly int _startIndex;

        public ArcherConfig(byte[] data, int startIndex)
        {
            _data = data;
            _startIndex = startIndex;
        }

        public UInt32 Code
        {
            // Multi-byte fields go through BitConverter, so their byte order follows the host's
            // endianness.
            get { return BitConverter.ToUInt32(_data, _startIndex); }
            set
            {
                Utils.Utils.CopyArray(BitConverter.GetBytes(value), _data, 0, _startIndex);
                OnPropertyChanged("Code");
            }
        }

        public Routing Routing
        {
            get { return (Routing)_data[_startIndex + 4]; }
            set
            {
                _data[_startIndex + 4] = (byte)value;
                OnPropertyChanged("Routing");
            }
        }

        internal GLOBALSECTIONS GlobalSections
        {
            get { return (GLOBALSECTIONS)_data[_startIndex + 5]; }
            set
            {
                _data[_startIndex + 5] = (byte)value;
                OnPropertyChanged("GlobalSections");
            }
        }

        internal UInt16 RropsMask
        {
            get { return BitConverter.ToUInt16(_data, _startIndex + 6); }
            set
            {
                Utils.Utils.CopyArray(BitConverter.GetBytes(value), _data, 0, _startIndex + 6);
                OnPropertyChanged("RropsMask");
            }
        }

        internal UInt16 LocalSectionsMask
        {
            get { return BitConverter.ToUInt16(_data, _startIndex + 8); }
            set
            {
                Utils.Utils.CopyArray(BitConverter.GetBytes(value), _data, 0, _startIndex + 8);
                OnPropertyChanged("LocalSectionsMask");
            }
        }

        internal UInt16 DevicesMask
        {
            get { return BitConverter.ToUInt16(_data, _startIndex + 10); }
            set
            {
                Utils.Utils.CopyArray(BitConverter.GetBytes(value), _data, 0, _startIndex + 10);
                OnPropertyChanged("DevicesMask");
            }
        }
    }
}
