/*
 * Defines two device types, PUO3 and PUO3R, that share one 12-byte payload layout in PUOBase and
 * differ only in the type they report. PUOBase maps byte 0 after the header to six flag bits and
 * reads three 16-bit values at offsets 2, 4 and 6 through the byte-array helpers; these accessors
 * do not touch byte 1 or bytes 8–11. A new instance gets its type from the constructor argument,
 * while the byte-array constructor leaves the type to the subclass getter.
 */
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Enums;
using RubiconServer.Utils;
using System;

namespace RubiconServer.Devices
{
    public sealed class PU03 : PUOBase
    {
        public PU03()
            :base(NetDevType.PUO3)
        {
        }
        public PU03(byte[] data)
            : base(data)
        {
        }
        /// <summary>
        /// Returns a constant, so this getter reports PUO3 whichever constructor was used.
        /// </summary>
        public override NetDevType Type
        {
            get
            {
                return NetDevType.PUO3;
            }
        }
    }

    public sealed class PUO03r : PUOBase
    {
        public PUO03r() : base(NetDevType.PUO3R)
        {
        }
        public PUO03r(byte[] data)
           : base(data)
        {
        }
        public override NetDevType Type
        {
            get
            {
                return NetDevType.PUO3R;
            }
        }
    }

    public abstract class PUOBase : NetDevice
    {
        private const int DATALENGTH = 12;
        /// <summary>
        /// The type-taking constructor sets this; both sealed subclasses override the getter with a
        /// constant.
        /// </summary>
        public override NetDevType Type { get; protected set; }


        protected PUOBase(NetDevType devType)
            : base(DATALENGTH)
        {
            Type = devType;
        }

        protected PUOBase(byte[] data)
            : base(data)
        {
        }

        public bool Backlight
        {
            get
            {
                return Data[HeaderSize].GetBit(0);
            }
            set
            {
                Data[HeaderSize] = Data[HeaderSize].SetBit(0, value);
            }
        }

        public bool Block
        {
            get
            {
                return Data[HeaderSize].GetBit(1);
            }
            set
            {
                Data[HeaderSize] = Data[HeaderSize].SetBit(1, value);
            }
        }

        public bool HomeMode
        {
            get
            {
                return Data[HeaderSize].GetBit(2);
            }
            set
            {
                Data[HeaderSize] = Data[HeaderSize].SetBit(2, value);
            }
        }

        public bool EnableAutoBlocking
        {
            get
            {
                // Stored inverted: bit 3 set means auto-blocking is off, so a zeroed byte reads as
                // enabled.
                return !Data[HeaderSize].GetBit(3);
            }
            set
            {
                Data[HeaderSize] = Data[HeaderSize].SetBit(3, !value);
            }
        }

        public bool DisableBuzzer
        {
            get
            {
                return Data[HeaderSize].GetBit(4);
            }
            set
            {
                Data[HeaderSize] = Data[HeaderSize].SetBit(4, value);
            }
        }

        public bool OnlyPinAndCard
        {
            get
            {
                return Data[HeaderSize].GetBit(5);
            }
            set
            {
                Data[HeaderSize] = Data[HeaderSize].SetBit(5, value);
            }
        }

        public ushort NotifyTime
        {
            get
            {
                // Offsets 2, 4 and 6 each hold a 16-bit value in the byte order that GetUshort and
                // SetUshort use.
                return Data.GetUshort(HeaderSize + 2);
            }
            set
            {
                Data.SetUshort(HeaderSize + 2, value);
            }
        }

        public ushort AccessLevel
        {
            get
            {
                return Data.GetUshort(HeaderSize + 4);
            }
            set
            {
                Data.SetUshort(HeaderSize + 4, value);
            }
        }

        public ushort UserNumber
        {
            get
            {
                return Data.GetUshort(HeaderSize + 6);
            }
            set
            {
                Data.SetUshort(HeaderSize + 6, value);
            }
        }
    }


}
