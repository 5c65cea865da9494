/*
 * Presents a 16-byte block of server settings, lying at _startIndex inside a shared configuration
 * array, as typed properties that read and write that array in place with no cached copy. Offsets
 * from _startIndex are: port 0–1, authentication 2, encryption 3, transport 4, max sessions 5,
 * timeout 8–11 and interval 12–15; offsets 6–7 have no property. Multi-byte fields go through
 * BitConverter, so they use the platform's byte order.
 */
using System;
using RubiconServer.Enums;

namespace RubiconServer.Configurations.Ethernet
{
	public sealed class EthernetSettings : ConfigObjectBase
	{
		/// <summary>
		/// Offset of this block within Data; IPDeviceSettings passes 20.
		/// </summary>
		private readonly int _startIndex;

		private readonly UInt16 Rezerv;

		#region const values

		internal const int DATALENGTH = 16;

		public const UInt16 SERVER_DEFAULT_PORT = 2000;
		public const UInt32 SERVER_DEFAULT_TIMEOUT = 10000;
		public const UInt32 SERVER_DEFAULT_INTERVAL = 100;
		public const byte SERVER_DEFAULT_MAXSESSIONS = 4;

		#endregion



		public EthernetSettings(byte[] data, int startIndex) : base(data) { _startIndex = startIndex; }

		public UInt16 Port
		{
			get { return BitConverter.ToUInt16(Data, _startIndex); }
			set { BitConverter.GetBytes(value).CopyTo(Data, _startIndex); }
		}
		public AuthenticationType Authentication
		{
			get { return (AuthenticationType)Data[_startIndex + 2]; }
			set { Data[_startIndex + 2] = (byte)value; }
		}
		public EncryptionType Encryption
		{
			get { return (EncryptionType)Data[_startIndex + 3]; }
			set { Data[_startIndex + 3] = (byte)value; }
		}
		public TransportProtocol Transport
		{
			get { return (TransportProtocol)Data[_startIndex + 4]; }
			set { Data[_startIndex + 4] = (byte)value; }
		}
		public byte MaxSession
		{
			get { return Data[_startIndex + 5]; }
			set { Data[_startIndex + 5] = value; }
		}
		public UInt32 Timeout
		{
			get { return BitConverter.ToUInt32(Data, _startIndex + 8); }
			set { BitConverter.GetBytes(value).CopyTo(Data, _startIndex + 8); }
		}

		public UInt32 Interval
		{
			get { return BitConverter.ToUInt32(Data, _startIndex + 12); }
			set { BitConverter.GetBytes(value).CopyTo(Data, _startIndex + 12); }
		}
	}
}
