/*
 * Models an IBP12 device whose first payload byte after the header carries two fault bits, exposed
 * as inverted flags where a clear bit means no fault. A new device starts with both bits cleared;
 * one built from bytes keeps the bits it was given.
 */
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Enums;

namespace RubiconServer.Devices
{

    public sealed class IBP : NetDevice
    {
        private const int DATALENGTH = 4;

        public IBP()
            : base(DATALENGTH)
        {
            setDefaultProperties();
        }

        public IBP(byte[] data)
            : base(data)
        {

        }

        public override NetDevType Type
        {
            get
            {
                return NetDevType.IBP12;
            }
        }

        public bool NoBatteryFault
        {
            get
            {
                return (Data[HeaderSize] & 0b1) == 0;
            }
            set
            {
                // A false value (fault present) sets bit 0 and true clears it; bit 1 and the rest
                // of the byte are left unchanged.
                if (!value) 
                    Data[HeaderSize] |= 0b1;
                else
                    Data[HeaderSize] &= 0b11111110;

            }
        }


        public bool No220Fault
        {
            get
            {
                // Bit 1 follows the same rule as bit 0: set means the 220 fault is present.
                return (Data[HeaderSize] & 0b10) == 0;
            }
            set
            {
                if (!value) 
                    Data[HeaderSize] |= 0b10;
                else
                    Data[HeaderSize] &= 0b11111101;

            }
        }

        private void setDefaultProperties()
        {
            NoBatteryFault = true;
            No220Fault = true;
        }
    }
}
