/*
 * Maps SMS command settings onto raw configuration bytes. SMSCommands keeps a 4-byte header, with
 * the command count in bytes 0–1 and a default setting in byte 2. Records of 28 bytes each follow
 * the header; LoadData splits them into SMSCommand objects and SaveData joins them back. Each
 * SMSCommand reads and writes its fields in its own 28-byte buffer: a 16-byte pattern text, two
 * NDID values at offsets 16 and 20, and a command code at offset 24. Edits to the Commands list
 * reach Data only after SaveData runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RubiconServer.Data;
using RubiconServer.SNIDs;

namespace RubiconServer.Configurations.SMS
{
    public sealed class SMSCommand : ConfigObjectBase
    {
        public const int DATALENGTH = 28;

        public string Pattern
        {

            get
            {
                string result = string.Empty;
                try
                {
                    // The text ends at the first zero byte. If there is none, all 16 bytes are
                    // used.
                    int i = 0;
                    for (; i < 16; i++)
                    {
                        if (Data[i] == 0x00)
                        {
                            break;
                        }
                    }
                    // Code page 1251 is a single-byte encoding, so i bytes give i characters. Any
                    // failure here leaves the result empty.
                    result = CodePagesEncodingProvider.Instance.GetEncoding(1251).GetString(Data, 0, i);
                }
                catch
                {
                    //ignore
                }

                return result;

            }
            set
            {
                // Truncating to 16 characters also keeps the text within 16 bytes, because the
                // encoding is single-byte.
                if (value.Length > 16)
                {
                    value = value.Substring(0, 16);
                }

                byte[] strToWrite = new byte[16];
                byte[] buffer = CodePagesEncodingProvider.Instance.GetEncoding(1251).GetBytes(value);

                // The rest of the 16-byte field stays zero, which gives the getter its terminator
                // when the text is shorter than 16.
                Array.Copy(buffer, 0, strToWrite, 0, buffer.Length);
                strToWrite.CopyTo(Data, 0);
            }
        }
        public NDID Area { get; private set; }
        public NDID TC { get; private set; }

        /// <summary>
        /// Stored as a ushort at offset 24, in the byte order used by BitConverter.
        /// </summary>
        public CMDCODE EvCode
        {
            get { return (CMDCODE)BitConverter.ToUInt16(Data, 24); }
            set { BitConverter.GetBytes((ushort)value).CopyTo(Data, 24); }
        }

        public SMSCommand() : base(new byte[DATALENGTH])
        {
            setDefaultProperties();
        }

        public SMSCommand(byte[] data) : base(data)
        {
            createNdids();
        }

        /// <summary>
        /// createNdids must run first: Area stays null until then.
        /// </summary>
        private void setDefaultProperties()
        {
            createNdids();
            Area.ID = 0x4000;
        }

        private void createNdids()
        {
            Area = new NDID(Data, 16);
            TC = new NDID(Data, 20);
        }
    }
    public sealed class SMSCommands : ConfigObjectBase
    {
        private const int DATALENGTH = 4;

        public byte DefaultsSMS
        {
            get
            {
                return Data[2];
            }
            set
            {
                Data[2] = value;
            }
        }

        public List<SMSCommand> Commands
        {
            get; private set;
        }

        public SMSCommands() : base(new byte[DATALENGTH])
        {
            setDefaultProperties();
        }
        public SMSCommands(byte[] data) : base(data)
        {
            LoadData();
        }

        public void LoadData()
        {
            // createCommands starts a new list, so repeated calls do not duplicate commands.
            createCommands();
            // For example, a count of 3 reads records at offsets 4, 32 and 60. If Data is shorter
            // than the count implies, Array.Copy throws.
            int commandCount = BitConverter.ToUInt16(Data, 0);
            for (int i = 4; i < 4 + commandCount * SMSCommand.DATALENGTH; i += SMSCommand.DATALENGTH)
            {
                byte[] buffer = new byte[SMSCommand.DATALENGTH];
                Array.Copy(Data, i, buffer, 0, buffer.Length);
                Commands.Add(new SMSCommand(buffer));
            }
        }

        public void SaveData()
        {
            byte[] data = new byte[4 + SMSCommand.DATALENGTH * Commands.Count];
            // Copying the old header keeps bytes 2 and 3, including DefaultsSMS. Only the count is
            // then overwritten.
            Array.Copy(Data, 0, data, 0, 4);
            BitConverter.GetBytes((ushort)Commands.Count).CopyTo(data, 0);

            int offset = 4;
            foreach (SMSCommand command in Commands)
            {
                Array.Copy(command.GetData(), 0, data, offset, SMSCommand.DATALENGTH);
                offset += SMSCommand.DATALENGTH;
            }

            // Data is replaced by a buffer sized for the current list, for example 4 + 2 × 28 = 60
            // bytes for two commands.
            Data = data;
        }

        private void createCommands()
        {
            Commands = new List<SMSCommand>();
        }

        private void setDefaultProperties()
        {
            createCommands();
            DefaultsSMS = 0x01;
        }
    }
}
