/*
 * Maps a 100-byte IP configuration record. Bytes 0–3 hold the port number, hardware version, a
 * reserved byte and the enabled flag, and bytes 4–15 hold the IPv4 address, mask and gateway. The
 * rest is reached through three sub-views over the same array, so edits through Server,
 * WebSettings or Client change this object's Data directly. The parameterless constructor starts
 * from a zeroed buffer and writes defaults. The byte-array constructor only builds the sub-views
 * over the data it is given.
 */
using System;
using System.Net;
using RubiconServer.Enums;

namespace RubiconServer.Configurations.Ethernet
{
	public sealed class IPDeviceSettings : ConfigObjectBase
	{
		#region const values

		internal const FileID FILEID = FileID.IP_CONF;

		public const int DATALENGTH = 0x64;

		public const string DEFAULT_IP = "192.168.0.199";
		public const string DEFAULT_MASK = "255.255.255.0";
		public const string DEFAULT_GATE = "0.0.0.0";

		#endregion



		#region ConfigObjectBase

		protected override ConfigType ConfigType { get { return ConfigType.PPK; } }

		#endregion


		public byte PortNum
		{
			get { return Data[0]; }
			set { Data[0] = value; }
		}
		public byte HdVersion
		{
			get { return Data[1]; }
			set { Data[1] = value; }
		}
		private byte Rezerv
		{
			get { return Data[2]; }
			set { Data[2] = value; }
		}
		public byte Enabled
		{
			get { return Data[3]; }
			set { Data[3] = value; }
		}
		/// <summary>
		/// The getter returns a new IPAddress built from bytes 4–7. The setter ignores null and
		/// writes only the first four address bytes, which an IPv4 value fills exactly. Mask and
		/// Gateway follow the same pattern at offsets 8 and 12.
		/// </summary>
		public IPAddress Ip
		{
			get
			{
				var ipBuffer = new byte[4];
				Array.Copy(Data, 4, ipBuffer, 0, ipBuffer.Length);
				return new IPAddress(ipBuffer);
			}
			set
			{
				if (value == null)
				{
					return;
				}
				Array.Copy(value.GetAddressBytes(), 0, Data, 4, 4);
			}
		}

		public IPAddress Mask
		{
			get
			{
				var ipBuffer = new byte[4];
				Array.Copy(Data, 8, ipBuffer, 0, ipBuffer.Length);
				return new IPAddress(ipBuffer);
			}
			set
			{
				if (value == null)
				{
					return;
				}
				Array.Copy(value.GetAddressBytes(), 0, Data, 8, 4);
			}
		}
		public IPAddress Gateway
		{
			get
			{
				var ipBuffer = new byte[4];
				Array.Copy(Data, 12, ipBuffer, 0, ipBuffer.Length);
				return new IPAddress(ipBuffer);
			}
			set
			{
				if (value == null)
				{
					return;
				}
				Array.Copy(value.GetAddressBytes(), 0, Data, 12, 4);
			}
		}

		public WebSettings WebSettings { get; private set; }
		public EthernetSettings Server { get; private set; }
		public RemoteServerSettings Client { get; private set; }

		public IPDeviceSettings() : base(new byte[DATALENGTH]) { SetDefaultProperties(); }

		public IPDeviceSettings(byte[] data) : base(data) { createDeviceSettings(); }

		private void SetDefaultProperties()
		{
			PortNum = 0; //ETH
			HdVersion = 0;
			Rezerv = 0;
			Enabled = 1;
			Ip = IPAddress.Parse(DEFAULT_IP);
			Mask = IPAddress.Parse(DEFAULT_MASK);
			Gateway = IPAddress.Parse(DEFAULT_GATE);

			// Must run before the assignments below, because Server, WebSettings and Client stay
			// null until it creates them.
			createDeviceSettings();

			Server.Port = EthernetSettings.SERVER_DEFAULT_PORT;
			Server.Timeout = EthernetSettings.SERVER_DEFAULT_TIMEOUT;
			Server.Interval = EthernetSettings.SERVER_DEFAULT_INTERVAL;
			Server.MaxSession = EthernetSettings.SERVER_DEFAULT_MAXSESSIONS;
			Server.Transport = TransportProtocol.Tcp;
			Server.Authentication = AuthenticationType.Open;
			Server.Encryption = EncryptionType.None;

			WebSettings.Port = 80;

			Client.Enabled = WorkMode.Disabled;
			Client.Port = 14000;
			Client.Authentication = AuthenticationType.Open;
			Client.Encryption = EncryptionType.None;
			Client.Timeout = 30000;
			Client.Interval = 0;

			Client.DNS1 = IPAddress.Parse("0.0.0.0");
		}

		/// <summary>
		/// Server spans bytes 20–35 because EthernetSettings.DATALENGTH is 16, so Client starts
		/// right after it at 36. WebSettings has bytes 16–19, before Server.
		/// </summary>
		private void createDeviceSettings()
		{
			WebSettings = new WebSettings(Data, 16);
			Server = new EthernetSettings(Data, 20);
			Client = new RemoteServerSettings(Data, 36);
		}
	}
}
