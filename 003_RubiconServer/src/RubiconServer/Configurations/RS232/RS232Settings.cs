/*
 * Maps a 182-byte serial-port record: port number at byte 0, hardware version at 1, port type at
 * 2, and speed as a 32-bit value at 4–7. From byte 8 on is a shared area that Modem and Archer
 * both view, so the two layouts overlay each other and only the one matching Type is meaningful.
 * Setting Type is what fills in speed and other defaults for the chosen use.
 */
using System;
using RubiconServer.Enums;

namespace RubiconServer.Configurations.RS232
{
	public sealed class RS232Settings : ConfigObjectBase
	{
		#region setConstsValues

		private const int DATALENGTH = 182;
		private const uint DEFAULTCODE = 572657937;

		#endregion

		#region ObjectProperty

		public RS232TYPE Type
		{
			get { return (RS232TYPE)Data[2]; }
			set
			{
				Data[2] = (byte)value;
				// An unlisted type throws, but only after byte 2 has already been written.
				switch (value)
				{
					case RS232TYPE.DISABLED:
						Speed = 0;
						break;
					case RS232TYPE.PRINTER:
						Speed = 1200;
						break;
					case RS232TYPE.MODEM:
						Speed = 115200;
						// Zeroing bytes 8 onward first stops fields left by the other overlaid
						// layout from surviving the switch. DISABLED and PRINTER leave that area
						// untouched.
						clearConfigData();
						Modem.EnableSendSMS = true;
						Modem.EnableReceiveSMS = true;
						Modem.EnabledGPRS = 0;
						Modem.Timeout = 300000;//5 минут
						Modem.Interval = 0;
						Modem.Port = 14000;
						break;
					case RS232TYPE.ARCHER:
						Speed = 57600;
						clearConfigData();
						Archer.Code = DEFAULTCODE;
						Archer.Routing = Routing.DYNAMIC;
						Archer.GlobalSections = GLOBALSECTIONS.SHOW;
						Archer.LocalSectionsMask = 0x01;
						Archer.DevicesMask = 0x01;
						break;
					default:
						throw new ArgumentOutOfRangeException("value", value, null);
				}
			}
		}

		private byte PortNum
		{
			get { return Data[0]; }
			set { Data[0] = value; }
		}

		private byte HdVersion
		{
			get { return Data[1]; }
			set { Data[1] = value; }
		}

		#endregion

		#region ConfigObjectBase

		protected override ConfigType ConfigType { get { return ConfigType.PPK; } }

		#endregion

		public uint Speed
		{
			get { return BitConverter.ToUInt32(Data, 4); }
			set { BitConverter.GetBytes(value).CopyTo(Data, 4); }
		}

		public ModemConfig Modem { get; private set; }

		public ArcherConfig Archer { get; private set; }

		public RS232Settings() : base(new byte[DATALENGTH]) { setDefaultProperties(); }

		public RS232Settings(byte[] data) : base(data)
		{
			createModem();
			createArcher();
		}

		private void setDefaultProperties()
		{
			PortNum = 2; //COM2
			HdVersion = 0;
			createModem();
			createArcher();
		}

		private void createModem()
		{
			Modem = new ModemConfig(Data, 8);
		}

		private void createArcher()
		{
			Archer = new ArcherConfig(Data, 8);
		}

		/// <summary>
		/// Port number, hardware version, type and speed in bytes 0–7 are kept; only the shared
		/// area from byte 8 to the end is cleared.
		/// </summary>
		private void clearConfigData()
		{
			for (var i = 8; i < Data.Length; i++)
			{
				Data[i] = 0;
			}
		}
	}
}
