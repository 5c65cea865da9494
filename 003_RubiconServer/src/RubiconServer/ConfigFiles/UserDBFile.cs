/*
 * Serializes a list of users into one binary file and parses it back. Writing puts the bytes of
 * the last user's Number at offset 0 when any user exists, and then each user's GetData bytes back
 * to back from offset 4. Reading skips a four-byte header of two ushorts and splits the rest into
 * length-prefixed records.
 */
using RubiconServer.Configurations.Users;
using RubiconServer.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RubiconServer.ConfigFiles
{
    public sealed class UserDBFile : AbstractFile<User>
    {
        public override FileType FileType => FileType.FILE_TYPE_BIN;

        public override string Description => "Список пользователей";
        public List<User> Users { get; private set; }
        public override ushort FileVersion { get; set; } = 3;
        public override ushort FileHID => 0xffff;

        public override FileID FileID => FileID.USERDB_FILE;

        public override byte[] FileData
        {
            get
            {
                // The buffer length is FileDataSize, which the list constructor sets to 4 plus
                // every user's GetData length; with an empty list the result is four zero bytes.
                byte[] dt = new byte[FileDataSize];
                if (Users.Count > 0)
                    BitConverter.GetBytes(Users[Users.Count - 1].Number).CopyTo(dt, 0);
                // User records start after the four-byte header.
                var pos = 0x04;
                foreach (var data in Users.Select(us => us.GetData()))
                {
                    data.CopyTo(dt, pos);
                    pos += data.Length;
                }
                return dt;
            }
            set => parseUsers(value);
        }

        /// <summary>
        /// Passes a null User to the base because this file wraps a list rather than a single
        /// object; FileDataSize is computed here for the FileData getter.
        /// </summary>
        public UserDBFile(IEnumerable<User> users): base((User)null)
        {
            Users = new List<User>(users);
            FileDataSize = 4;
            foreach (var us in Users)
                FileDataSize += (ushort)us.GetData().Length;
        }
        public UserDBFile(byte[] data) : base(data)
        {
            
        }

        void parseUsers(byte[] data)
        {
            Users = new List<User>();
            // An array shorter than four bytes leaves an empty user list.
            if (data.Length < 4)
                return;
            var i = 0;
            var version = BitConverter.ToUInt16(data, i);
            i += 2;
            var amount = BitConverter.ToUInt16(data, i);
            i += 2;
            while (i < data.Length)
            {
                // The first byte of each record is its full length, including that byte, since the
                // whole span from i is copied. With records of sizes 10 and 12, i goes 4, 14, 26.
                // A zero size stops parsing, and a size that runs past the end of data makes
                // Array.Copy throw.
                var size = data[i];
                if (size == 0)
                    break;
                var urBytes = new byte[size];
                Array.Copy(data, i, urBytes, 0, urBytes.Length);
                var urS = new User(urBytes);
                Users.Add(urS);
                i += size;
            }
        }
    }
}
