/*
 * Converts between an area with its linked items (TCOs) and a data file. Parsing runs only when
 * raw bytes were stored through the FileData setter. The layout is a header, a TCO count, a table
 * of absolute record offsets, and then one record per link. Each record is a name followed by item
 * bytes. Links are sorted by their SNID ID into area links, script links or plain TCOs. Reading
 * FileData always re-serializes ConfigObject through getDataByFields, so the same layout is
 * rebuilt from the current object state.
 */
using RubiconServer.Configurations.Areas;
using RubiconServer.Configurations.Scripts;
using RubiconServer.Enums;
using RubiconServer.SNIDs;
using RubiconServer.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RubiconServer.ConfigFiles
{
    [Serializable]
    public sealed class AreaFile : AbstractFile<Area>
    {
        private static List<Area> _areas = new List<Area>();

        public override FileType FileType => FileType.FILE_TYPE_DATA;
        public override ushort FileHID => 0x4000;
        public override ushort FileVersion => 0x0003;

        public override string Description => "Область: " + ConfigObject.Name;

        /// <summary>
        /// The file id is the area's own id; the TCO collection argument is not read here.
        /// </summary>
        public AreaFile(Area area, IEnumerable<TCO> tcos) : base(area)
        {
            FileID = (FileID)area.AreaID;
        }

        public AreaFile(byte[] data) : base(data)
        {
            // parse reads _fileData, so it only produces an object if FileData was assigned before
            // this point; otherwise it returns at once.
            parse();
        }

        /// <summary>
        /// Getting and setting are not symmetric. A set only stores raw bytes for parse, while a
        /// get rebuilds bytes from ConfigObject, so a later get does not return the assigned array.
        /// </summary>
        public override byte[] FileData
        {
            get => getDataByFields();
            set { _fileData = value; }
        }

        private byte[] _fileData;

        private void parse()
        {
            if (_fileData == null)
                return;

            var dataIn = _fileData;

            // The first ushort is the end offset of the header block, the byte at offset 2 is the
            // name length, and object data starts after those three bytes plus the name. For
            // example, name length 5 gives indObjectData 8, and sizeObjectData 20 then gives 12
            // object bytes copied from offset 8.
            UInt16 sizeObjectData = BitConverter.ToUInt16(dataIn, 0);
            byte sizeObjectName = dataIn[2];
            UInt16 indObjectData = (UInt16)(2 + sizeObjectName + 1);
            byte[] objData = new byte[sizeObjectData - indObjectData];
            Array.Copy(dataIn, indObjectData, objData, 0, objData.Length);
            ConfigObject = new Area(objData)
            {
                ObjSNID = new SNID(0, (UInt16)FileID),
                Name = Utils.Utils.GetName(dataIn, 2)
            };

            // The TCO count sits right after the header block, and the offset table begins two
            // bytes later.
            var tcoCount = BitConverter.ToUInt16(dataIn, sizeObjectData);
            sizeObjectData += 2;

            for (var i = 0; i < tcoCount; i++)
            {
                // Each table entry is an absolute offset into the whole file that points at a
                // length-prefixed name followed by the item's bytes.
                ushort offset = BitConverter.ToUInt16(dataIn, sizeObjectData + (i * 2));

                var size = dataIn[offset];
                offset++;
                string s = string.Empty;
                if (size > 0)
                {
                    s = Utils.Utils.GetName(dataIn, offset, size);
                }
                offset += size;

                // The SNID at the start of the item bytes decides the record kind. Area-range ids
                // are checked before script-range ids, and 0x1700 is checked before the general
                // fallback.
                var snid = new SNID(dataIn, offset);

                if (snid.ID >= Area.FIRST_AREA_ID && snid.ID <= Area.LAST_AREA_ID)
                {
                    var mb = new byte[AreaLink.DATALENGTH];
                    Array.Clear(mb, 0, AreaLink.DATALENGTH);
                    // Only DATALENGTH minus 4 bytes are read from the file, and the last four
                    // bytes of the link buffer stay zero.
                    Array.Copy(dataIn, offset, mb, 0, mb.Length - 4);

                    ConfigObject.AddTCO(new AreaLink(new Area(mb), mb));
                }
                else
                if (snid.ID >= Script.FIRST_FILE_ID && snid.ID <= Script.LAST_FILE_ID)
                {
                    var mb = new byte[12];
                    Array.Copy(dataIn, offset, mb, 0, mb.Length);

                    // Script links are built from the 12 item bytes with an empty name; the parsed
                    // name is discarded.
                    ConfigObject.AddTCO(new ScriptLink(mb, ""));
                }
                else
                if (snid.ID == (ushort)0x1700)
                {
                    var mb = new byte[12];
                    Array.Copy(dataIn, offset, mb, 0, mb.Length);
                    // Items with ID 0x1700 are also built without the parsed name, unlike the
                    // fallback branch below.
                    ConfigObject.AddTCO(new TCO(mb));
                }
                else
                {
                    var mb = new byte[12];
                    Array.Copy(dataIn, offset, mb, 0, mb.Length);
                    ConfigObject.AddTCO(new TCO(mb, s));
                }
            }

        }

        private byte[] getDataByFields()
        {
            List<byte> b = new List<byte>();

            var nameData = Utils.Utils.SetName(ConfigObject.Name, true);

            b.AddRange(nameData);

            byte[] objData = new byte[ConfigObject.GetData().Length];
            Array.Copy(ConfigObject.GetData(), 0, objData, 0, objData.Length);

            b.AddRange(objData);

            // The leading size counts itself, matching what parse reads as the header end. For
            // example, a 7-byte name plus 11 object bytes gives 18, and 20 is written.
            b.InsertRange(0, BitConverter.GetBytes((ushort)(b.Count + 2)));
            b.AddRange(BitConverter.GetBytes((ushort)ConfigObject.TcoCount));

            var tcoOffsets = new byte[ConfigObject.TcoCount * 2];
            // The offset table is inserted at this position after all records are appended, so
            // each record offset is pushed forward by the table length.
            int offsetIndex = b.Count;

            int n1 = 0;
            foreach (var item in ConfigObject.TCOs)
            {
                // Example: with a 20-byte header, the count ends at 22. With two TCOs the table is
                // 4 bytes, so the first record is written as offset 26.
                BitConverter.GetBytes((ushort)(b.Count + tcoOffsets.Length)).CopyTo(tcoOffsets, n1 * 2);
                n1++;
                b.AddRange(Utils.Utils.SetName(item.Name, true));
                b.AddRange(item.GetData());
            }

            b.InsertRange(offsetIndex, tcoOffsets);


            return b.ToArray();
        }

    }
}
