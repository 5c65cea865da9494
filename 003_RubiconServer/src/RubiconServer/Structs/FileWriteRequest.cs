/*
 * Serialises a file write as an 8-byte header followed by the payload. The header carries the file
 * ID, an end-of-file marker byte, the length and the write address.
 */
using RubiconServer.Enums;
using System;
using System.Collections.Generic;
using System.Text;

namespace RubiconServer.Structs
{
	struct FileWriteRequest
	{

		public FileID ID { get; set; }
		public bool IsEOF { get; set; }
		public byte Length 
		{ 
			get 
			{
				// Null Data counts as length 0, and CommonData then holds only the header.
				return Data != null ? (byte)Data.Length : (byte)0;
			}
		}
		public uint AddrWrite { get; set; }
		public byte[] Data { get; set; }

		public byte[] CommonData 
		{ 
			get
			{
				byte[] CommonData = new byte[8 + (Data?.Length ?? 0)];
				BitConverter.GetBytes((ushort)ID).CopyTo(CommonData, 0);
				CommonData[2] = IsEOF ? (byte)0x5B : (byte)0;
				BitConverter.GetBytes((short)Length).CopyTo(CommonData, 3);
				BitConverter.GetBytes(AddrWrite).CopyTo(CommonData, 4);
				if (Data != null)
					Array.Copy(Data, 0, CommonData, 8, Data.Length);
				return CommonData;
			}
		}
	}
}
