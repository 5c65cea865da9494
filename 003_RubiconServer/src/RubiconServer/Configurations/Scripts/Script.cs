/*
 * Holds one script as a byte image: an 8-byte header, then 12-byte instructions, then the name
 * bytes. LoadData parses Data into Name and Instructions and must be called after the data
 * constructor, which only starts an empty list. SaveData rebuilds Data from the current Name and
 * Instructions and must run before Data is written out. The flag and Evcode properties edit the
 * header in place.
 */
using System;
using System.Collections.ObjectModel;
using RubiconServer.Utils;

namespace RubiconServer.Configurations.Scripts
{
    public class Script : ConfigObjectBase
    {

        public const ushort FIRST_FILE_ID = 12289;
        public const ushort LAST_FILE_ID = 14335;
        /// <summary>
        /// Header layout: byte 0 flags (Manual bit 0, Restart 1, LogCommand 2, LogStarted 3), byte
        /// 1 name length, 2-3 Evcode, 6-7 instruction count.
        /// </summary>
        public const int DATALENGTH = 8;
        private string _name;

        /// <summary>
        /// A new script starts with an 8-byte header whose only set flags are LogCommand and
        /// LogStarted.
        /// </summary>
        public Script(ushort id) : base(new byte[8])
        {
            ID = id;
            setDefaultProperties();
        }

        public Script(ushort id, byte[] data) : base(data)
        {
            ID = id;
            Instructions = new ObservableCollection<Instruction>();
        }

        private void setDefaultProperties()
        {
            Instructions = new ObservableCollection<Instruction>();
            LogCommand = true;
            LogStarted = true;
        }

        /// <summary>
        /// Name never comes back empty because it falls back to DefaultName, so the name length is
        /// always counted. Example: 2 instructions and the name "Скрипт 5" give 8 + 8 + 24 = 40
        /// bytes.
        /// </summary>
        private int getDataLength()
        { return 8 + (!string.IsNullOrEmpty(Name) ? Name.Length : 0) + (Instructions?.Count * 12 ?? 0); }

        public ushort ID { get; set; }

        public string Name
        {
            get
            {
                if (!string.IsNullOrEmpty(_name)) return _name;
                return DefaultName;
            }
            set { _name = value; }
        }

        /// <summary>
        /// Only the low 12 bits of ID are shown, so ID 0x3005 gives "Скрипт 5".
        /// </summary>
        public string DefaultName
        { get { return $"Скрипт {ID & 0x0FFF}"; } }

        public ObservableCollection<Instruction> Instructions { get; set; }

        public bool Manual
        {
            get { return Utils.Utils.GetBit(Data[0], 0); }
            set { Data[0] = Utils.Utils.SetBit(Data[0], 0, value); }
        }

        public bool Restart
        {
            get { return Utils.Utils.GetBit(Data[0], 1); }
            set { Data[0] = Utils.Utils.SetBit(Data[0], 1, value); }
        }

        public bool LogCommand
        {
            get { return Utils.Utils.GetBit(Data[0], 2); }
            set { Data[0] = Utils.Utils.SetBit(Data[0], 2, value); }
        }

        public bool LogStarted
        {
            get { return Utils.Utils.GetBit(Data[0], 3); }
            set { Data[0] = Utils.Utils.SetBit(Data[0], 3, value); }
        }

        public ushort Evcode
        {
            get { return BitConverter.ToUInt16(Data, 2); }
            set { BitConverter.GetBytes(value).CopyTo(Data, 2); }
        }

        /// <summary>
        /// Sets the 0x3000 bits on ID, so ID 5 and ID 0x3005 both map to file 0x3005.
        /// </summary>
        public ushort FileID=> (ushort)(0x3000 | ID);

        public void SaveData()
        {
            byte[] dataForSave = new byte[getDataLength()];

            Array.Copy(Data, 0, dataForSave, 0, 8);

            // Because of the DefaultName fallback, this check sees the default text, and an
            // unnamed script is saved with its default name.
            if (string.IsNullOrEmpty(Name))
            {
                dataForSave[1] = 0;
            }
            else
            {
                dataForSave[1] = (byte)Name.Length;
            }

            if ((Instructions != null) && (Instructions.Count > 0))
                BitConverter.GetBytes((ushort)Instructions.Count).CopyTo(dataForSave, 6);
            else
                BitConverter.GetBytes((ushort)0).CopyTo(dataForSave, 6);

            var ptr = 8;
            if (Instructions != null)
                foreach (var instruction in Instructions)
                {
                    Array.Copy(instruction.GetData(), 0, dataForSave, ptr, Instruction.DATALENGTH);
                    ptr += Instruction.DATALENGTH;
                }

            // The name follows the last instruction, at 8 + count * 12, which is where LoadData
            // looks for it.
            Utils.Utils.SetName(Name, false).CopyTo(dataForSave, ptr);

            Data = dataForSave;
        }

        public void LoadData()
        {
            var nameLength = Data[1];

            var instrCount = BitConverter.ToUInt16(Data, 6);

            // The name's offset depends only on the count, so it can be read before the
            // instructions; a zero length leaves Name to fall back to DefaultName.
            if (nameLength > 0)
                Name = Utils.Utils.GetName(Data, 8 + instrCount * Instruction.DATALENGTH, nameLength);

            Instructions = new ObservableCollection<Instruction>();
            if (instrCount > 0)
            {
                for (int i = 8; i < 8 + instrCount * Instruction.DATALENGTH; i += Instruction.DATALENGTH)
                {
                    var instructionData = new byte[Instruction.DATALENGTH];
                    Array.Copy(Data, i, instructionData, 0, Instruction.DATALENGTH);

                    // Each instruction gets its own copy of the 12 bytes, so editing it leaves
                    // Data unchanged until SaveData runs.
                    Instructions.Add(new Instruction(instructionData));
                }
            }
        }

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Name)) return Name;
            return DefaultName;
        }
    }
}
