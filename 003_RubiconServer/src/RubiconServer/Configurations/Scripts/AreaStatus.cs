/*
 * Reads and writes a two-byte area status bit field in place, at a given index of a byte array,
 * and turns a status into a comma-separated Russian description. The static GetDescription visits
 * the flags in a fixed order, appends the label of each set flag followed by ", ", and then strips
 * the final separator.
 */
namespace RubiconServer.Configurations.Scripts
{
    public class AreaStatus
    {
        /// <summary>
        /// Caller's array, kept by reference; Instruction passes its own 12-byte data with index 8,
        /// so flag writes land in that instruction's argument bytes.
        /// </summary>
        private readonly byte[] _data;
        /// <summary>
        /// Index of the first of the two bytes; the buffer needs _index + 2 bytes for the byte 1
        /// flags.
        /// </summary>
        private readonly int _index;

        public AreaStatus(byte[] data, int index)
        {
            _data = data;
            _index = index;
        }

        /// <summary>
        /// Labels follow bit order: byte 0 bits 0-7, then byte 1 bits 0-5. Example: with only Alarm
        /// and Armed set the result is "Тревога, На охране". status must not be null.
        /// </summary>
        public static string GetDescription(AreaStatus status)
        {
            string text = "";
            if (status.Fire2)
            {
                text += "Пожар 2";
                text += ", ";
            }
            if (status.Fire1)
            {
                text += "Пожар 1";
                text += ", ";
            }
            if (status.Alarm)
            {
                text += "Тревога";
                text += ", ";
            }
            if (status.SilentAlarm)
            {
                text += "Тихая тревога";
                text += ", ";
            }
            if (status.Fault)
            {
                text += "Неисправность";
                text += ", ";
            }
            if (status.NotReady)
            {
                text += "Не готов";
                text += ", ";
            }
            if (status.Armed)
            {
                text += "На охране";
                text += ", ";
            }
            if (status.AutomaticsOn)
            {
                text += "Автоматика включена";
                text += ", ";
            }
            if (status.Evacuation)
            {
                text += "Эвакуация";
                text += ", ";
            }
            if (status.Start)
            {
                text += "Пуск пожаротушения";
                text += ", ";
            }
            if (status.StartPassed)
            {
                text += "Пуск пожаротушения прошел";
                text += ", ";
            }
            if (status.Bypassed)
            {
                text += "Пропуск";
                text += ", ";
            }
            if (status.Burglary)
            {
                text += "Проникновение";
                text += ", ";
            }
            if (status.Tech)
            {
                text += "Техн. сигнал";
                text += ", ";
            }
            // With no flag set the text stays empty, and skipping this step avoids calling Remove
            // with a length of -2.
            if (text != "")
            {
                // Drops the trailing ", " left by the last label.
                text = text.Remove(text.Length - 2);
            }
            return text;
        }

        /// <summary>
        /// Byte 0 holds eight flags: Fire2 bit 0, Fire1 1, Alarm 2, SilentAlarm 3, Fault 4,
        /// NotReady 5, Armed 6, AutomaticsOn 7.
        /// </summary>
        public bool Fire2
        {
            get { return Utils.Utils.GetBit(_data[_index], 0); }
            set { _data[_index] = Utils.Utils.SetBit(_data[_index], 0, value); }
        }

        public bool Fire1
        {
            get { return Utils.Utils.GetBit(_data[_index], 1); }
            set { _data[_index] = Utils.Utils.SetBit(_data[_index], 1, value); }
        }

        public bool Alarm
        {
            get { return Utils.Utils.GetBit(_data[_index], 2); }
            set { _data[_index] = Utils.Utils.SetBit(_data[_index], 2, value); }
        }

        public bool SilentAlarm
        {
            get { return Utils.Utils.GetBit(_data[_index], 3); }
            set { _data[_index] = Utils.Utils.SetBit(_data[_index], 3, value); }
        }

        public bool Fault
        {
            get { return Utils.Utils.GetBit(_data[_index], 4); }
            set { _data[_index] = Utils.Utils.SetBit(_data[_index], 4, value); }
        }

        public bool NotReady
        {
            get { return Utils.Utils.GetBit(_data[_index], 5); }
            set { _data[_index] = Utils.Utils.SetBit(_data[_index], 5, value); }
        }

        public bool Armed
        {
            get { return Utils.Utils.GetBit(_data[_index], 6); }
            set { _data[_index] = Utils.Utils.SetBit(_data[_index], 6, value); }
        }

        public bool AutomaticsOn
        {
            get { return Utils.Utils.GetBit(_data[_index], 7); }
            set { _data[_index] = Utils.Utils.SetBit(_data[_index], 7, value); }
        }

        /// <summary>
        /// Byte 1 holds the rest: Evacuation bit 0, Start 1, StartPassed 2, Bypassed 3, Burglary 4,
        /// Tech 5; bits 6 and 7 have no property.
        /// </summary>
        public bool Evacuation
        {
            get { return Utils.Utils.GetBit(_data[_index + 1], 0); }
            set { _data[_index + 1] = Utils.Utils.SetBit(_data[_index + 1], 0, value); }
        }

        public bool Start
        {
            get { return Utils.Utils.GetBit(_data[_index + 1], 1); }
            set { _data[_index + 1] = Utils.Utils.SetBit(_data[_index + 1], 1, value); }
        }

        public bool StartPassed
        {
            get { return Utils.Utils.GetBit(_data[_index + 1], 2); }
            set { _data[_index + 1] = Utils.Utils.SetBit(_data[_index + 1], 2, value); }
        }

        public bool Bypassed
        {
            get { return Utils.Utils.GetBit(_data[_index + 1], 3); }
            set { _data[_index + 1] = Utils.Utils.SetBit(_data[_index + 1], 3, value); }
        }

        public bool Burglary
        {
            get { return Utils.Utils.GetBit(_data[_index + 1], 4); }
            set { _data[_index + 1] = Utils.Utils.SetBit(_data[_index + 1], 4, value); }
        }

        public bool Tech
        {
            get { return Utils.Utils.GetBit(_data[_index + 1], 5); }
            set { _data[_index + 1] = Utils.Utils.SetBit(_data[_index + 1], 5, value); }
        }
    }
}
