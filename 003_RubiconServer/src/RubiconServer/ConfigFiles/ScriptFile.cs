/*
 * Packages a script as a binary file with version 1. Reading FileData saves the script into its
 * byte form first, and writing it rebuilds the script from bytes and loads it using the current
 * file id.
 */
using RubiconServer.Configurations.Scripts;
using RubiconServer.Enums;
using System;

namespace RubiconServer.ConfigFiles
{
    [Serializable]
    public sealed class ScriptFile : AbstractFile<Script>
    {
        public override ushort FileHID => 0xFFFF;
        public override FileType FileType => FileType.FILE_TYPE_BIN;
        public override ushort FileVersion => 1;
        
        public override byte[] FileData
        {
            get
            {
                // Saving first makes GetData return the script's current state rather than older
                // bytes.
                ConfigObject.SaveData();
                return ConfigObject.GetData();
            }
            set
            {
                // Only the low 12 bits of the file id are kept, for example 0x5123 gives 0x123.
                // FileID must therefore already hold the file's id when bytes are assigned.
                var id = (ushort)((ushort)FileID & 0x0FFF);
                ConfigObject = new Script(id, value);
                ConfigObject.LoadData();
            }
        }

        public ScriptFile(Script script) : base(script)
        {
            // The file id is copied from the script so that the file and the script share the same
            // id.
            FileID = (FileID)ConfigObject.FileID;
        }

        public ScriptFile(byte[] data) : base(data)
        {

        }
    }
}
