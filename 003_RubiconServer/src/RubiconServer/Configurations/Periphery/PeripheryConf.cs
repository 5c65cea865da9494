/*
 * Holds a 4-byte periphery record, and every setter raises a change notification with its property
 * name. Byte 0 packs the hold indicator in bit 0, the break indicator in bit 1 and the mode in the
 * 3-bit field starting at bit 2. Bytes 1 and 2 are the open and hold times, and byte 3 selects the
 * reader interface. The byte-array constructor takes the data as given, without defaults.
 */
using RubiconServer.Enums;

namespace RubiconServer.Configurations.Periphery
{
	public sealed class PeripheryConf : ConfigObjectBase
	{
		#region private const

		private const int DATALENGTH = 4;

		#endregion

		#region Object Property

		public PeripheryMode PeripheryMode
		{
			get { return (PeripheryMode)Utils.Utils.GetBits(Data[0], 2, 3); }
			set
			{
				Data[0] = Utils.Utils.SetBits(Data[0], 2, (byte)value, 3);
				OnPropertyChanged("PeripheryMode");
			}
		}

		public bool HoldInd
		{
			get { return Utils.Utils.GetBit(Data[0], 0); }
			set
			{
				Data[0] = Utils.Utils.SetBit(Data[0], 0, value);
				OnPropertyChanged("HoldInd");
			}
		}

		public bool BreakInd
		{
			get { return Utils.Utils.GetBit(Data[0], 1); }
			set
			{
				Data[0] = Utils.Utils.SetBit(Data[0], 1, value);
				OnPropertyChanged("BreakInd");
			}
		}

		public byte OpenTime
		{
			get { return Data[1]; }
			set
			{
				Data[1] = value;
				OnPropertyChanged("OpenTime");
			}
		}

		public byte HoldTime
		{
			get { return Data[2]; }
			set
			{
				Data[2] = value;
				OnPropertyChanged("HoldTime");
			}
		}

		public ReaderInterface ReaderInterface
		{
			get
			{
				// The stored byte is unsigned, so only 0 maps to TouchMemory_IButton; every other
				// value, including unknown codes, reads back as Wiegand26.
				if (Data[3] <= 0)
				{
					return ReaderInterface.TouchMemory_IButton;
				}
				return ReaderInterface.Wiegand26;
			}
			set
			{
				Data[3] = (byte)value;
				OnPropertyChanged("ReaderInterface");
			}
		}

		#endregion

		public PeripheryConf() : base(new byte[DATALENGTH]) { setDefaultProperties(); }

		public PeripheryConf(byte[] data) : base(data) { }

		private void setDefaultProperties()
		{
			HoldInd = true;
			BreakInd = true;
			PeripheryMode = PeripheryMode.Mode1;
			OpenTime = 5;
			HoldTime = 30;
			ReaderInterface = ReaderInterface.Wiegand26;
		}
	}
}
