/*
 * Wraps a TimeZone as a version 1 binary file described by the zone's name. The constructor copies
 * the zone's FileID, and each FileData assignment also refreshes the zone's Number from FileID.
 */
using RubiconServer.Configurations.CalendarAndTimeZones;
using RubiconServer.Enums;


namespace RubiconServer.ConfigFiles
{
    public class TimeZoneFile : AbstractFile<TimeZone>
    {
        public override ushort FileVersion => 1;
        public override FileType FileType => FileType.FILE_TYPE_BIN;
        public override ushort FileHID => 0xffff;
        public override string Description => ConfigObject.Name;

        public override byte[] FileData 
        {
            get => base.FileData; 
            set 
            {
                base.FileData = value;
                // The byte cast keeps only the low byte of the OR, so Number equals FileID's low
                // byte: a FileID of 0x0105 gives a Number of 0x05.
                ConfigObject.Number = (byte)((ushort)FileID | 0x6200);
            }
        }
        public TimeZoneFile(TimeZone tz) : base(tz)
        {
            FileID = (FileID)ConfigObject.FileID;
        }

        public TimeZoneFile(byte[] data) : base(data)
        {
            
        }
    }
}
