/*
 * Decodes a 16-byte firmware descriptor into four 4-byte BitConverter values: version, build, a
 * build time counted in seconds from the epoch set in the constructor, and a serial wrapped in
 * HID.
 */
using RubiconServer.Configurations;
using RubiconServer.Enums;
using RubiconServer.Utils;
using System;
using RubiconServer.Extensions;

namespace RubiconServer.Structs
{
	public struct FirmwareVersion
	{
		public string Name => BaseVersion.GetString();

		public uint Version { get; internal set; }
		/// <summary>
		/// BaseVersion takes the upper four bits of the low byte of Version, e.g. 0x00000123 gives
		/// low byte 0x23 and then 0x2.
		/// </summary>
		public PPKType BaseVersion => (PPKType)((byte)Version >> 4);

		public uint Build { get; internal set; }
		public DateTime Time { get; internal set; }
		public HID Serial { get; internal set; }

		public override string ToString() => $"{BaseVersion.GetString()}; с/н {Serial?.SerialNumber}; сборка {Build}";

		public FirmwareVersion(byte[] data)
		{
			Version = BitConverter.ToUInt32(data, 0);
			Build = BitConverter.ToUInt32(data, 4);
			Time = new DateTime(2000, 1, 1).AddSeconds(BitConverter.ToUInt32(data, 8));
			Serial = new HID(BitConverter.ToUInt32(data, 12));
		}

	}
}
