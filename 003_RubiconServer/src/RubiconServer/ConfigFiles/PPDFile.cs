/*
 * Packages a PPD device as a data file with version 1. The file id and handler id are not stored
 * here; they are recomputed from the wrapped device whenever they are read.
 */
using RubiconServer.Configurations;
using RubiconServer.Devices;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    [Serializable]
    class PPDFile : AbstractFile<PPD>
    {
        public override ushort FileVersion => 1;

        public override FileType FileType => FileType.FILE_TYPE_DATA;

        /// <summary>
        /// Derived from the object on every read, so replacing ConfigObject changes the reported
        /// file id.
        /// </summary>
        public override FileID FileID => (FileID)ConfigObject.FileID;

        public override ushort FileHID => ConfigObject.HandlerID;

        /// <summary>
        /// Файл ППД
        /// </summary>
        /// <param name="hw"></param>
        public PPDFile(PPD hw) : base(hw)
        {
        }

        /// <summary>
        /// Файл ППД
        /// </summary>
        /// <param name="data"></param>
        public PPDFile(byte[] data) : base(data)
        {
        }
    }
}
