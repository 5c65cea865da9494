/*
 * Keeps the state-server port in the first two bytes of a 12-byte configuration buffer, and treats
 * port zero as switched off.
 */
using RubiconServer.Utils;
using System;

namespace RubiconServer.Configurations.UDP
{
	public sealed class UDPServerSettings : ConfigObjectBase
	{
		private const int DATALENGTH = 12;
		private const ushort DEFAULT_PORT = 2001;
		private const string DESCRIPTION = "Сервер Состояний позволяет другим устройствам узнавать статусы областей этого прибора через Ethernet/Internet";

		public bool IsUdpEnabled
		{
			get => Port != 0;
			// Enabling always writes port 2001, replacing any port already stored. Disabling
			// writes 0.
			set => Port = value ? DEFAULT_PORT : (ushort)0;
		}
		public ushort Port
		{
			get => BitConverter.ToUInt16(Data, 0);
			set => Utils.Utils.CopyArray(BitConverter.GetBytes(value), Data, 0);
		}

		public string Description => DESCRIPTION;

		public UDPServerSettings() : base(new byte[DATALENGTH])
		{
			IsUdpEnabled = false;
		}

		public UDPServerSettings(byte[] data) : base(data) { }
	}
}
