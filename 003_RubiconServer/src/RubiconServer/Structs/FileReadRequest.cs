/*
 * Builds the 8-byte read request: a 2-byte file ID, a reserved byte, the length to read, then the
 * 4-byte read address, each number in BitConverter's machine byte order.
 */
using RubiconServer.Enums;
using System;
using System.Collections.Generic;

namespace RubiconServer.Structs
{
	public struct FileReadRequest
	{
		readonly byte _rzrv;

		public FileID ID { get; set; }
		public byte Length { get; set; }
		public uint AddrRead { get; set; }

		public byte[] Packet
		{
			get
			{
				List<byte> packet = new List<byte>(8);
				packet.AddRange(BitConverter.GetBytes((ushort)ID));
				packet.Add(_rzrv);
				packet.Add(Length);
				packet.AddRange(BitConverter.GetBytes(AddrRead));

				return packet.ToArray();
			}
		}
	}
}
