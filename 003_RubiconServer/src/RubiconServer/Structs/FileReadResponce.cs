/*
 * Parses a file read reply that has the same 8-byte header as the request, then copies Length
 * payload bytes from offset 8. A reply shorter than 8 plus Length makes Array.Copy throw.
 */
using RubiconServer.Enums;
using System;

namespace RubiconServer.Structs
{
	internal struct FileReadResponce
	{
		private byte _rzrv;

		public FileID ID { get; }
		public byte Length { get; }
		public uint AddrNextRead { get; }
		public byte[] Data { get; }

		public FileReadResponce(byte[] data) : this()
		{
			ID = (FileID)BitConverter.ToUInt16(data, 0);
			_rzrv = data[2];
			Length = data[3];
			AddrNextRead = BitConverter.ToUInt32(data, 4);
			Data = new byte[Length];
			Array.Copy(data, 8, Data, 0, Length);
		}
	}
}
