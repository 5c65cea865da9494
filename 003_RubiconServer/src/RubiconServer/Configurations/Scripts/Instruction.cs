/*
 * Represents one 12-byte script instruction and exposes its bytes through properties and through
 * NDID, AreaStatus and TCOStatus views built over the same array. Bytes 4 and 5 hold Type and
 * ArgType, 6-7 hold Evcode, and the argument starts at byte 8. Argument, Time, Label, Usecase,
 * NdidOper, AreaStatus and TcoStatus each read that argument in their own way, so writing through
 * one changes what the others return.
 */
using System;
using RubiconServer.Enums;
using RubiconServer.Enums.Script;
using RubiconServer.SNIDs;

namespace RubiconServer.Configurations.Scripts
{
    public sealed class Instruction : ConfigObjectBase
    {
        public const int DATALENGTH = 12;

        public NDID Ndid { get; private set; }

        /// <summary>
        /// ObjectName, ArgumentName and OperatorName live only in memory and are not part of the 12
        /// bytes.
        /// </summary>
        public string ObjectName { get; set; }

        public InstructionType Type
        {
            get { return (InstructionType)Data[4]; }
            set { Data[4] = (byte)value; }
        }

        public ArgumentType ArgType
        {
            get { return (ArgumentType)Data[5]; }
            set { Data[5] = (byte)value; }
        }

        public ushort Evcode
        {
            get { return BitConverter.ToUInt16(Data, 6); }
            set { BitConverter.GetBytes(value).CopyTo(Data, 6); }
        }

        public uint Argument
        {
            get { return BitConverter.ToUInt32(Data, 8); }
            set { BitConverter.GetBytes(value).CopyTo(Data, 8); }
        }

        public NDID NdidOper { get; private set; }

        public TimeSpan Time
        {
            // Whole seconds in bytes 8-11; fractions are cut off, so 90.7 s is stored as 90.
            get { return TimeSpan.FromSeconds(BitConverter.ToUInt32(Data, 8)); }
            set { BitConverter.GetBytes((uint)value.TotalSeconds).CopyTo(Data, 8); }
        }

        public uint Label
        {
            get { return BitConverter.ToUInt32(Data, 8); }
            set { BitConverter.GetBytes(value).CopyTo(Data, 8); }
        }

        public TCUsecase Usecase
        {
            // Uses only bytes 8-9 and leaves bytes 10-11 as they were.
            get { return (TCUsecase)BitConverter.ToUInt16(Data, 8); }
            set { BitConverter.GetBytes((ushort)value).CopyTo(Data, 8); }
        }

        public AreaStatus AreaStatus { get; private set; }

        public TCOStatus TcoStatus { get; private set; }

        public string ArgumentName { get; set; }

        public string OperatorName { get; set; }

        public Instruction() : this(new byte[DATALENGTH])
        {
        }

        public Instruction(byte[] data) : base(data)
        {
            setDefaultProperties();
        }

        private void setDefaultProperties()
        {
            // The views share Data, so they stay in step with the properties above.
            Ndid = new NDID(Data, 0);
            NdidOper = new NDID(Data, 8);
            AreaStatus = new AreaStatus(Data, 8);
            TcoStatus = new TCOStatus(Data, 8);
        }
    }
}
