/*
 * Packages the calendar as a binary file with a fixed id and handler id. The version is settable
 * and starts at 1.
 */
using RubiconServer.Configurations.CalendarAndTimeZones;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    [Serializable]
    public sealed class CalendarFile : AbstractFile<Calendar>
    {
        public override FileType FileType => FileType.FILE_TYPE_BIN;

        public override ushort FileVersion { get; set; } = 1;
        public override FileID FileID => FileID.CALENDAR_FILE;
        public override ushort FileHID => 0xFFFF;
        public override string Description => "Календарь";

        public CalendarFile(byte[] data) : base(data)
        {
        }

        public CalendarFile(Calendar cal) : base(cal)
        {
            // When built from an object, the data size is taken from the calendar's serialized
            // bytes at construction time; a later change to the calendar does not update it here.
            FileDataSize = (ushort)ConfigObject.GetData().Length;
        }
    }
}
