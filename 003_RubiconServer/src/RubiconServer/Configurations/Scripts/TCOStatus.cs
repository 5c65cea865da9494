/*
 * Reads and writes a two-byte device status bit field in place, in a byte array, and builds a
 * comma-separated Russian description from the set flags. GetDescription appends each set label
 * with ", " in bit order and then strips the final separator.
 */
using RubiconServer.Utils;

namespace RubiconServer.Configurations.Scripts
{
    public sealed class TCOStatus
    {
        /// <summary>
        /// Caller's array, kept by reference; Instruction builds its TcoStatus over its own data at
        /// index 8, the same bytes its other argument views use.
        /// </summary>
        private readonly byte[] _data;
        private readonly int _index;

        public TCOStatus(byte[] data, int index)
        {
            _data = data;
            _index = index;
        }

        /// <summary>
        /// Example: with Fault and On set the result is "Неисправность, Включено". With no flag set
        /// the text stays empty and is not trimmed, since Remove with -2 would throw. status must
        /// not be null.
        /// </summary>
        public static string GetDescription(TCOStatus status)
        {
            var text = "";
            if (status.Alarm)
            {
                text += "Тревога";
                text += ", ";
            }
            if (status.Fault)
            {
                text += "Неисправность";
                text += ", ";
            }
            if (status.NoConnection)
            {
                text += "Нет связи";
                text += ", ";
            }
            if (status.Tamper)
            {
                text += "Вскрытие корпуса";
                text += ", ";
            }
            if (status.On)
            {
                text += "Включено";
                text += ", ";
            }
            if (status.Wait)
            {
                text += "Ожидание";
                text += ", ";
            }
            if (status.Blocked)
            {
                text += "Заблокированно";
                text += ", ";
            }
            if (status.Released)
            {
                text += "Разблокированно";
                text += ", ";
            }
            if (status.Holding)
            {
                text += "Удержание";
                text += ", ";
            }
            if (text != "")
            {
                text = text.Remove(text.Length - 2);
            }
            return text;
        }

        /// <summary>
        /// Byte 0: Alarm bit 0, Fault 1, NoConnection 2, Tamper 3, On 4, Wait 5, Blocked 6,
        /// Released 7.
        /// </summary>
        public bool Alarm
        {
            get { return Utils.Utils.GetBit(_data[_index], 0); }
            set { _data[_index] = Utils.Utils.SetBit(_data[_index], 0, value); }
        }

        

        public bool Fault
        {
            get { return Utils.Utils.GetBit(_data[_index], 1); }
            set { _data[_index] = Utils.Utils.SetBit(_data[_index], 1, value); }
        }

        public bool NoConnection
        {
            get { return Utils.Utils.GetBit(_data[_index], 2); }
            set { _data[_index] = Utils.Utils.SetBit(_data[_index], 2, value); }
        }

        public bool Tamper
        {
            get { return Utils.Utils.GetBit(_data[_index], 3); }
            set { _data[_index] = Utils.Utils.SetBit(_data[_index], 3, value); }
        }

        public bool On
        {
            get { return Utils.Utils.GetBit(_data[_index], 4); }
            set { _data[_index] = Utils.Utils.SetBit(_data[_index], 4, value); }
        }

        public bool Wait
        {
            get { return Utils.Utils.GetBit(_data[_index], 5); }
            set { _data[_index] = Utils.Utils.SetBit(_data[_index], 5, value); }
        }

        public bool Blocked
        {
            get { return Utils.Utils.GetBit(_data[_index], 6); }
            set { _data[_index] = Utils.Utils.SetBit(_data[_index], 6, value); }
        }

        public bool Released
        {
            get { return Utils.Utils.GetBit(_data[_index], 7); }
            set { _data[_index] = Utils.Utils.SetBit(_data[_index], 7, value); }
        }

        /// <summary>
        /// The only flag in the second byte. GetDescription reads it, so describing a status needs
        /// _index + 1 to lie inside the buffer.
        /// </summary>
        public bool Holding
        {
            get { return Utils.Utils.GetBit(_data[_index + 1], 0); }
            set { _data[_index + 1] = Utils.Utils.SetBit(_data[_index + 1], 0, value); }
        }
    }
}
