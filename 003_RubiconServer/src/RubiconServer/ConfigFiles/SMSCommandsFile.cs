/*
 * Describes SMS command configuration as a binary file with the fixed SMS_FILE ID, version 1 and
 * handler ID 0xffff; converting between the object and bytes is left to the base class.
 */
using RubiconServer.Configurations.SMS;
using RubiconServer.Enums;

namespace RubiconServer.ConfigFiles
{
    public class SMSCommandsFile: AbstractFile<SMSCommands> 
    {
        public override FileType FileType => FileType.FILE_TYPE_BIN;

        public override ushort FileHID => 0xffff;

        public override ushort FileVersion => 1;

        public override string Description => "СМС команды";

        public override FileID FileID => FileID.SMS_FILE;

        public SMSCommandsFile(SMSCommands sms) : base(sms)
        {}

        public SMSCommandsFile(byte[] data) : base(data)
        {

        }
    }
}
