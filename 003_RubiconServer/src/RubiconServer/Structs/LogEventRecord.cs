/*
 * Splits a record into a leading 4-byte event index and a LogEvent parsed from the remaining
 * bytes; a buffer shorter than four bytes leaves EventIndex at zero and Event null.
 */
using System;

namespace RubiconServer.Structs
{
	public class LogEventRecord
	{
		public int EventIndex { get; }

		public LogEvent Event { get; }

		public LogEventRecord(byte[] data)
		{
			if (data == null || data.Length < sizeof(int))
				return;

			EventIndex = BitConverter.ToInt32(data, 0);
			var eventdata = new byte[data.Length - sizeof(int)];
			Array.Copy(data, sizeof(int), eventdata, 0, eventdata.Length);
			Event = new LogEvent(eventdata);
		}
	}
}
