using Prism.Mvvm;
using RubiconServer.Utils;
using System;

namespace ValreVia.Helpers
{
    /// <summary>
    /// Класс представления варианта применения
    /// </summary>
    public class UsecaseView : BindableBase
    {
        bool _value;
        int _index;
        int _byteNumber;
        string _name;

        /// <summary>
        /// Наименование
        /// </summary>
        public string Name { get => _name; set => SetProperty(ref _name, value); }

        /// <summary>
        /// Значение
        /// </summary>
        public bool Value { get => _value; set => SetProperty(ref _value, value); }

        /// <summary>
        /// Номер байта
        /// </summary>
        public int ByteNumber { get => _byteNumber; set => SetProperty(ref _byteNumber, value); }

        /// <summary>
        /// Номер бита
        /// </summary>
        public int Index { get => _index; set => SetProperty(ref _index, value); }

        /// <summary>
        /// Инциализация UsecaseView
        /// </summary>
        /// <param name="data">Ссылка на массив данных</param>
        /// <param name="source">Номер байта</param>
        /// <param name="index">Номер бита</param>
        public UsecaseView(byte[] data, int source, int index, string name)
        {
            // Reads bit index of data[source] once; the source must be a valid index into data.
            // Later changes to data are not reflected in Value.
            Value = data[source].GetBit(index);
            ByteNumber = source;
            Index = index;
            Name = name;
        }

        /// <summary>
        /// Writes Value back into bit Index of byte ByteNumber, leaving the other bits unchanged.
        /// For example, ByteNumber 2 and Index 3 change only bit 3 of data[2].
        /// </summary>
        public void SetValue(byte[] data)
        {
            data[ByteNumber] = data[ByteNumber].SetBit(Index, Value);
        }
    }
}
