/*
 * Packages the RS-485 settings as a binary file with version 2. FileData goes straight through the
 * settings object: reading first folds the device list into its data and then serializes it, and
 * writing replaces it with a newly parsed object.
 */
using RubiconServer.Configurations.RS485;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    [Serializable]
    public class RS485SettingsFile : AbstractFile<RS485Settings>
    {
        public override FileType FileType => FileType.FILE_TYPE_BIN;
        public override ushort FileVersion => 2;
        
        public override FileID FileID => FileID.RS485_CONF;
        public override ushort FileHID => 0xFFFF;
        public override string Description => "Настройки устройств RS-485";

        public RS485SettingsFile(RS485Settings rs485Settings) : base(rs485Settings)
        {
        }
        public RS485SettingsFile(byte[] data) : base(data)
        {
        }

        public override byte[] FileData
        {
            get
            {
                // The device list is written into the settings data first; without this, GetData
                // would not reflect device changes.
                ConfigObject.SetDataByDevices();
                return ConfigObject.GetData();
            }
            set
            {
                // Assigning bytes replaces the whole settings object, including its devices, with
                // a newly parsed one.
                ConfigObject = new RS485Settings(value);
            }
        }
    }
}
