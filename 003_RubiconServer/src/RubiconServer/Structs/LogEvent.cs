/*
 * Decodes one event-log record field by field: a packed 4-byte time, then either two 4-byte NDIDs
 * or two 6-byte SNIDs, a 2-byte command, a status block and a 2-byte error code. Parsing stops at
 * the first field that does not fit, and every later property keeps its default. The static helper
 * reads a Wiegand or iButton identifier from the bytes kept after the command.
 */
using System;
using RubiconServer.Configurations.CalendarAndTimeZones;
using RubiconServer.Data;
using RubiconServer.Enums;
using RubiconServer.SNIDs;
using RubiconServer.Utils;

namespace RubiconServer.Structs
{
	public class LogEvent
	{
		public ulong DeviceID { get; set; }

		public bool WithoutSnid { get; }

		public DateTime EventTime { get; set; }

		public SNID SnidDest { get; set; }

		public SNID SnidSrc { get; set; }

		public NDID Area { get; set; }

		public NDID Node { get; set; }

		public CMDCODE Command { get; set; }

		public ExtendedStatus Status { get; set; }

		public ushort UserNum { get; set; }

		public ERRORCODE ErrorCode { get; set; }

		public byte[] AdditionParams { get; set; }


		public LogEvent(byte[] data)
		{
			GetFieldsByData(data);
		}


		private void GetFieldsByData(byte[] data)
		{
			if (data == null || data.Length == 0) return;

			var offset = 0;

			if (data.Length >= offset + 4)
				EventTime = Clock.UnpackTime(BitConverter.ToUInt32(data, offset));
			else return;

			offset += 4;

			if (WithoutSnid)
			{
				if (data.Length >= offset + 4)
					Area = new NDID(data, offset);
				else return;

				offset += 4;

				if (data.Length >= offset + 4)
					Node = new NDID(data, offset);
				else return;

				offset += 4;
			}
			else
			{
				if (data.Length >= offset + 6)
					SnidDest = new SNID(data, offset);
				else return;

				offset += 6;

				if (data.Length >= offset + 6)
					SnidSrc = new SNID(data, offset);
				else return;

				offset += 6;
			}

			if (data.Length >= offset + 2)
				Command = (CMDCODE)BitConverter.ToUInt16(data, offset);
			else return;

			offset += 2;

			// AdditionParams keeps every byte after the command, including the bytes decoded below
			// as status and error code; in the SNID layout 18 bytes come first, so a 26-byte
			// record leaves 8 bytes here.
			if (data.Length - offset > 0)
			{
				AdditionParams = new byte[data.Length - offset];
				Array.Copy(data, offset, AdditionParams, 0, AdditionParams.Length);
			}

			if (data.Length >= offset + ExtendedStatus.STATUSLENGTH)
			{
				var statusarray = new byte[ExtendedStatus.STATUSLENGTH];
				Array.Copy(data, offset, statusarray, 0, statusarray.Length);

				// The same status-sized bytes form a full ExtendedStatus only for command 0; for
				// any other command only their first two bytes become UserNum, and Status stays
				// unset.
				if ((ushort)Command == 0)
					Status = new ExtendedStatus(statusarray);
				else UserNum = BitConverter.ToUInt16(statusarray, 0);
			}
			else return;

			offset += ExtendedStatus.STATUSLENGTH;


			if (data.Length >= offset + 2)
				ErrorCode = (ERRORCODE)BitConverter.ToUInt16(data, offset);
		}



		public ulong GetWiegandFromAdditional(out string result)
		{
			return GetIdentifierFromAdditional(AdditionParams, ReaderType.Wiegand, out result);
		}

		public ulong GetIButtonFromAdditional(out string result)
		{
			return GetIdentifierFromAdditional(AdditionParams, ReaderType.IButton, out result);
		}

		internal static ulong GetIdentifierFromAdditional(byte[] AdditionParams, ReaderType idType, out string result)
		{
			result = string.Empty;
			if (AdditionParams == null || AdditionParams.Length == 0) return 0;
			// The first two bytes are skipped, so at least three bytes are needed; one or two
			// bytes return 0 with an empty result string.
			if (AdditionParams.Length <= 2) return 0;

			var data = new byte[AdditionParams.Length - 2];
			AdditionParams.CopyArray(data, 0 + 2, 0);

			return data.GetUserIdentifier(idType, out result);
		}
	}
}
