/*
 * Copies a serial-list reply, keeps its first byte as Count and reads SNID entries in six-byte
 * steps that start at offset 1.
 */
using RubiconServer.SNIDs;
using System.Collections.Generic;

namespace RubiconServer.Structs
{
	public class GetSerialsResponce
	{
		public GetSerialsResponce(byte[] data)
		{
			if (data == null || data.Length < 1) return;
			var length = data.Length;
			Data = new byte[length];
			data.CopyTo(Data, 0);
			Count = Data[0];
			Serials = new List<SNID>();

			// The loop is bounded by the buffer length, not by Count: entries start at offsets 1,
			// 7, 13 and so on.
			for (var i = 1; i < Data.Length; i = i + 6)
			{
				var snid = new SNID(Data, i);
				Serials.Add(snid);
			}
		}

		public byte Count { get; set; }

		public List<SNID> Serials { get; set; }

		public byte[] Data { get; set; }
	}
}
