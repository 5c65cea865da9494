/*
 * Maps the payload bytes after NetDevice's header for three relay modules onto observable relay,
 * input and voltage objects. LoadRelays copies bytes into those objects. Because they keep their
 * own copies, edits reach Data only when SaveRelays is called. SKIU01 stores four High/Low pairs,
 * SKIU02 adds one state byte per relay, and SKIU06 interleaves six relays, four input types and
 * six 16-bit voltages into 34 bytes.
 */
using System;
using RubiconServer.Enums;
using RubiconServer.Configurations.Devices.Net;

namespace RubiconServer.Devices
{
    public sealed class SKIU01 : NetDevice
    {
		/// <summary>
		/// Four relays times two bytes (High, Low) give the eight payload bytes.
		/// </summary>
		private const int DATALENGTH = 8;
		public const int SKIU_RELAYS_MAX_NUM = 4;
		public SKIU01(byte[] data) : base(data) { setDefaultProperties(); }

        public override NetDevType Type => NetDevType.SKIU01;
		public SKIU01Relay[] SKIURelays { get; private set; }

		/// <summary>
		/// Passes the payload length to NetDevice, then reads relays from the resulting Data.
		/// </summary>
		public SKIU01() : base(DATALENGTH) { setDefaultProperties(); }

		/// <summary>
		/// Order matters: LoadRelays indexes into SKIURelays, so the array must exist first.
		/// </summary>
		private void setDefaultProperties()
		{
			CreateArray();
			LoadRelays();
		}

		public void SaveRelays()
		{
			if (SKIURelays == null) return;
			for (int i = 0; i < SKIURelays.Length; i++)
			{
				// Relay i sits at HeaderSize + 2i (High) and HeaderSize + 2i + 1 (Low); index 2
				// uses offsets +4 and +5.
				Data[HeaderSize + i * 2] = SKIURelays[i].High;
				Data[HeaderSize + i * 2 + 1] = SKIURelays[i].Low;
			}
		}

		private void CreateArray()
		{
			SKIURelays = new SKIU01Relay[SKIU_RELAYS_MAX_NUM];
			for (int i = 0; i < SKIU_RELAYS_MAX_NUM; i++)
			{
				SKIURelays[i] = new SKIU01Relay { Number = i+1 };
			}
		}

		public void LoadRelays()
		{
			// Walks the eight payload bytes two at a time, and (i - HeaderSize) / 2 maps offsets
			// +0, +2, +4 and +6 to relays 0–3.
			for (int i = HeaderSize; i < (HeaderSize + DATALENGTH); i += 2)
			{
				SKIURelays[(i - HeaderSize) / 2].High = Data[i];
				SKIURelays[(i - HeaderSize) / 2].Low = Data[i+1];

			}
		}
	}

	public class SKIU01Relay : ObservableObject
	{
		private int _number;
		private byte _high;
		private byte _low;

		/// <summary>
		/// A fresh relay reads 255/0 until values are loaded from Data.
		/// </summary>
		public SKIU01Relay()
		{
			High = 255;
			Low = 0;
		}
		public int Number { get => _number; set { _number = value; OnPropertyChanged("Number"); } }
		public byte High { get => _high; set { _high = value; OnPropertyChanged("High"); } }
		public byte Low { get => _low; set { _low = value; OnPropertyChanged("Low"); } }

		public override string ToString()
		{
			return High.ToString()+"/"+Low.ToString();
		}
	}

	public sealed class SKIU02 : NetDevice
    {
		/// <summary>
		/// Eight High/Low bytes plus four state bytes, one per relay, make twelve.
		/// </summary>
		private const int DATALENGTH = 12;
		public const int SKIU_RELAYS_MAX_NUM = 4;

        public override NetDevType Type => NetDevType.SKIU02;

        public SKIU02() : base(DATALENGTH) { setDefaultProperties(); }
        public SKIU02(byte[] data) : base(data) { setDefaultProperties(); }

        public SKIU02Relay[] SKIURelays { get; private set; }

        private void setDefaultProperties()
        {
            CreateArray();
			LoadRelays();
        }

		public void SaveRelays()
		{
			if (SKIURelays == null) return;

			//High+Low
			int offs = HeaderSize;
			
			for (int i = 0; i < SKIURelays.Length; i++)
			{
				Data[offs + i * 2] = SKIURelays[i].High;
				Data[offs + i * 2 + 1] = SKIURelays[i].Low;
			}

			// Byte offs + 8 + i holds relay i's state: bits 0–1 StateConnLost, bit 2 ShortControl
			// and bit 3 BreakControl, with both control flags written negated.
			for (int i = 0; i < SKIURelays.Length; i++)
			{
				//StateConnLost
				Data[offs + 8 + i] = Utils.Utils.SetBits(Data[offs + 8 + i], 0,  SKIURelays[i].StateConnLost, 2);
				
				//ShortControl
				Data[offs + 8 + i] = Utils.Utils.SetBit(Data[offs + 8 + i], 2, !SKIURelays[i].ShortControl);
				
				//BreakControl
				Data[offs + 8 + i] = Utils.Utils.SetBit(Data[offs + 8 + i], 3, !SKIURelays[i].BreakControl);

			}
		}
		private void CreateArray()
        {
            SKIURelays = new SKIU02Relay[SKIU_RELAYS_MAX_NUM];
            for (int i = 0; i < SKIU_RELAYS_MAX_NUM; i++)
            {
                SKIURelays[i] = new SKIU02Relay { Number = i+1 };
            }
        }

        public void LoadRelays()
        {
			//High+Low
			for (int i = HeaderSize; i < (HeaderSize + DATALENGTH - 4); i += 2)
            {
                // The loop bound HeaderSize + DATALENGTH - 4 stops after the eight High/Low bytes
                // and leaves the four state bytes to the next loop.
                SKIURelays[(i - HeaderSize)/2].High = Data[i];
				SKIURelays[(i - HeaderSize) / 2].Low = Data[i + 1];
			}

			// num is the relay index while i walks the state bytes at offsets +8 to +11.
			int num = 0;
			//StateConnLost, ShortControl, BreakControl
			for (int i = HeaderSize + 8; i < (HeaderSize + DATALENGTH); i++)
			{
				//StateConnLost
				SKIURelays[num].StateConnLost = Utils.Utils.GetBits(Data[i], 0, 2);

				//ShortControl
				SKIURelays[num].ShortControl = !Utils.Utils.GetBit(Data[i], 2);

				//BreakControl
				SKIURelays[num].BreakControl = !Utils.Utils.GetBit(Data[i], 3);

				num++;
			}
		}
	}

	public class SKIU02Relay : SKIU01Relay
	{
		private byte _stateConnLost;
		private bool _shortControl;
		private bool _breakControl;

		public byte StateConnLost { get => _stateConnLost; set { _stateConnLost = value; OnPropertyChanged("StateConnLost"); } }
		public bool ShortControl { get => _shortControl; set { _shortControl = value; OnPropertyChanged("ShortControl"); } }
		public bool BreakControl { get => _breakControl; set { _breakControl = value; OnPropertyChanged("BreakControl"); } }

		public override string ToString()
		{
			return StateConnLost.ToString() + "/" + ShortControl.ToString() + "/" + BreakControl.ToString();
		}
	}

	public sealed class SKIU06 : NetDevice
	{
		/// <summary>
		/// Layout after the header: four High/Low pairs (8), six state bytes (6), four input types
		/// (4), two more High/Low pairs (4) and six two-byte voltages (12), totalling 34.
		/// </summary>
		private const int DATALENGTH = 34;
		public const int SKIU_RELAYS_MAX_NUM = 6;
		public const int SKIU_INPUTS_MAX_NUM = 4;
		public const int SKIU_VOLTAGES_MAX_NUM = 6;
		
		public override NetDevType Type => NetDevType.SKIU06;

		public SKIU06VoltageConfig[] SKIU06Voltage { get; private set; }

		public SKIURelayConfig[] SKIURelays { get; private set; }

		public SKIU06InputConfig[] SKIU06InputsType { get; private set; }

		/// <summary>
		/// A new device keeps the object defaults, and only the buffer constructor loads values
		/// from Data.
		/// </summary>
		public SKIU06() : base(DATALENGTH) { createArray(); }
		public SKIU06(byte[] data) : base(data) { createArray(); LoadRelays(); }

		private void createArray()
		{
			SKIURelays = new SKIURelayConfig[SKIU_RELAYS_MAX_NUM];
			SKIU06Voltage = new SKIU06VoltageConfig[SKIU_VOLTAGES_MAX_NUM];
			// This single loop fills both arrays, which relies on SKIU_VOLTAGES_MAX_NUM equalling
			// SKIU_RELAYS_MAX_NUM (both six).
			for (int i = 0; i < SKIU_RELAYS_MAX_NUM; i++)
			{
				SKIURelays[i] = new SKIURelayConfig();
				SKIU06Voltage[i] = new SKIU06VoltageConfig();
			}
			SKIU06InputsType = new SKIU06InputConfig[SKIU_INPUTS_MAX_NUM];
			for (int i = 0; i < SKIU_INPUTS_MAX_NUM; i++)
			{
				SKIU06InputsType[i] = new SKIU06InputConfig();
			}
		}

		public void SaveRelays()
		{
			if (SKIURelays == null) return;

			//High+Low
			int offs = HeaderSize;
			// i is shared by the two High/Low loops. The first covers relays 0–3, and after the
			// state and type bytes the second resumes at i = 4 for relays 4 and 5.
			int i = 0;
			for (; i < SKIURelays.Length - 2; i++)
			{
				Data[offs] = SKIURelays[i].High;
				offs++;
				Data[offs] = SKIURelays[i].Low;
				offs++;
			}

			//StateConnLost, ShortControl, BreakControl
			foreach (SKIURelayConfig sk in SKIURelays)
			{
				//StateConnLost
				var sst = sk.StateConnLost;
				// Keeps the upper four bits and adds the low fields. With upper bits 0x50,
				// StateConnLost 2, ShortControl false and BreakControl true, the result is 0x50 +
				// 0x02 + 0x04 = 0x56.
				byte val = Data[offs];
				val &= 0xF0;
				val += sst;

				//ShortControl
				sst = (byte)(sk.ShortControl ? 0 : 0x04);
				val += sst;

				//BreakControl
				sst = (byte)(sk.BreakControl ? 0 : 0x08);
				val += sst;

				Data[offs] = val;
				offs++;
			}

			//type
			foreach (SKIU06InputConfig type in SKIU06InputsType)
			{
				Data[offs] = type.Type;
				offs++;
			}
			
			for (; i < SKIURelays.Length; i++)
			{
				Data[offs] = SKIURelays[i].High;
				offs++;
				Data[offs] = SKIURelays[i].Low;
				offs++;
			}

			//operative voltages
			foreach (SKIU06VoltageConfig oper in SKIU06Voltage)
			{
				if (oper.Value > 0xFFFF) oper.Value = 0xFFFF;
				// Voltages go low byte first, so the default 10 is written as 0x0A, 0x00.
				Data[offs] = (byte)oper.Value;
				offs++;
				Data[offs] = (byte)(oper.Value>>8);
				offs++;
			}
		}

		public void LoadRelays()
		{
			//High+Low
			int offs = HeaderSize;
			int i = 0;
			for (; i < SKIURelays.Length - 2; i++)
			{
				SKIURelays[i].High = Data[offs];
				offs++;
				SKIURelays[i].Low = Data[offs];
				offs++;
			}

			//StateConnLost, ShortControl, BreakControl
			foreach (SKIURelayConfig sk in SKIURelays)
			{
				// Mirrors SaveRelays: a cleared bit 2 or 3 reads as an enabled control.
				sk.StateConnLost = (byte)(Data[offs] & 0x03);
				sk.ShortControl = ((Data[offs] >> 2) & 0x01) == 0;
				sk.BreakControl = ((Data[offs] >> 3) & 0x01) == 0;

				offs++;
			}

			//type
			foreach (SKIU06InputConfig type in SKIU06InputsType)
			{
				type.Type = Data[offs];
				offs++;
			}

			for (; i < SKIURelays.Length; i++)
			{
				SKIURelays[i].High = Data[offs];
				offs++;
				SKIURelays[i].Low = Data[offs];
				offs++;
			}

			//operative voltages
			foreach (SKIU06VoltageConfig oper in SKIU06Voltage)
			{
				// Rebuilds the value from the high byte at offs + 1 and the low byte at offs;
				// bytes 0x2C, 0x01 give 0x012C = 300.
				byte ld = Data[offs + 1];
				ushort val = ld;
				val <<= 8;
				val += Data[offs];
				oper.Value = val;
				offs += 2;
			}
		}

	}

	public class SKIURelayConfig : SKIU02Relay
	{
		public SKIURelayConfig()
		{
			High = 255;
			Low = 0;
		}

		public override string ToString()
		{
			return StateConnLost.ToString() + "/" + ShortControl.ToString() + "/" + BreakControl.ToString();
		}
	}

	public class SKIU06VoltageConfig : ObservableObject
	{
		private ushort _value = 10;
		public SKIU06VoltageConfig() { Value = 10; }
		public ushort Value { get => _value; set { _value = value; OnPropertyChanged("Value"); } }

		public override string ToString()
		{
			return Value.ToString();
		}
	}

	public class SKIU06InputConfig : ObservableObject
	{
		public byte Type { get => _type; set { _type = value; OnPropertyChanged("Type"); } }
		/// <summary>
		/// Input types start at 7 until loaded from Data.
		/// </summary>
		private byte _type = 7;

	}
}
