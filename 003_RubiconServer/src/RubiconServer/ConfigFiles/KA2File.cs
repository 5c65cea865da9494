/*
 * Packages a KA2 device as a data file with version 2. FileData goes straight through the device
 * object: reading serializes it and writing replaces it with a newly parsed KA2.
 */
using RubiconServer.Configurations;
using RubiconServer.Devices;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    /// <summary>
    /// Класс файла КА2 для Конфигуратора
    /// </summary>
    [Serializable]
    sealed class KA2File : AbstractFile<KA2>
    {
        public override ushort FileVersion => 2;

        public override FileType FileType => FileType.FILE_TYPE_DATA;

        public override ushort FileHID => ConfigObject.HandlerID;

        public override byte[] FileData
        {
            get {
                // Wire settings are saved into the object first so that GetData includes their
                // current values.
                ConfigObject.SaveWireSettings();
                return ConfigObject.GetData();
            }
            set
            {
                // Assigning bytes discards the current object and parses a new KA2 from them.
                ConfigObject = new KA2(value);
            }
        }

        public KA2File(KA2 ka2) : base(ka2)
        {
            FileID = (FileID)ConfigObject.FileID;
        }

        public KA2File(byte[] data) : base(data)
        {
        }
    }
}
