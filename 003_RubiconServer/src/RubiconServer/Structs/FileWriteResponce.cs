/*
 * Parses a file-write reply with BitConverter: a file ID in bytes 0–1, a reserved word in bytes
 * 2–3 and the next write address in bytes 4–7.
 */
using System;
using RubiconServer.Enums;
using RubiconServer.Utils;

namespace RubiconServer.Structs
{
	internal class FileWriteResponce
	{
		public FileID ID { get; }

		private ushort Rzrv { get; }

		public bool IsEOF { get; }

		public uint AddrNextWrite { get; }

		public FileWriteResponce(byte[] data)
		{
			Rzrv = 0;
			ID = 0;
			AddrNextWrite = 0;
			IsEOF = false;

			if (data == null) return;

			// A field is read only when the buffer is long enough to hold it, so a 6-byte reply
			// sets ID and Rzrv but leaves AddrNextWrite at zero.
			if (data.Length >= 2) ID = (FileID)BitConverter.ToUInt16(data, 0);
			if (data.Length >= 4) Rzrv = BitConverter.ToUInt16(data, 2);
			if (data.Length >= 8) AddrNextWrite = BitConverter.ToUInt32(data, 4);
		}

	}
}
