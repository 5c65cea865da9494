using RubiconServer.Enums;
using RubiconServer.Extensions;
using System;

namespace RubiconServer.Configurations
{
	/// <summary>
	/// Описывает идентификатор устройства (серийный номер) любого типа
	/// </summary>
	public sealed class HID : ConfigObjectBase, IEquatable<HID>
	{
		/// <summary>
		/// Offset of the four identifier bytes inside Data; zero unless the offset constructor is
		/// used, so several HIDs can view one shared buffer.
		/// </summary>
		private readonly int dataOffset;

		/// <summary>
		/// Размер объекта в конфигурации
		/// </summary>
		public const int DATALENGTH = 4;
		/// <summary>
		/// Тип устройства
		/// </summary>
		public NetDevType DeviceType
		{
			get
			{
				// The device type lives in the top byte of ComplexID; for example 0x05123400 gives
				// type 5 and serial 0x1234.
				return (NetDevType)(ComplexID >> 24);
			}
			set
			{
				// Only the top byte is replaced; the lower three bytes keep the serial number and
				// the low byte.
				ComplexID = ((uint)(byte)value << 24) | (ComplexID & 0x00FFFFFF);
			}
		}

		/// <summary>
		/// Серийный номер устройства
		/// </summary>
		public ushort SerialNumber
		{
			get
			{
				// The serial number is bits 8..23; the low byte is not part of it.
				return (ushort)((ComplexID >> 8) & 0xFFFF);
			}
			set
			{
				// The mask 0xFF0000FF keeps the type byte and the low byte while the serial number
				// is replaced.
				ComplexID = ((uint)value << 8) | (ComplexID & 0xFF0000FF);
			}
		}

		/// <summary>
		/// Возвращает и задаёт состояние объекта в виде структуры <see cref="HID"/>
		/// </summary>
		public uint ComplexID
		{
			get
			{
				// Read from Data at dataOffset, so changes made through this object go straight
				// into the shared configuration buffer.
				return BitConverter.ToUInt32(Data, dataOffset);
			}
			set
			{
				BitConverter.GetBytes(value).CopyTo(Data, dataOffset);
			}
		}

		/// <summary>
		/// Использует данные в качестве идентификатора
		/// </summary>
		/// <param name="data">Данные</param>
		public HID(byte[] data) : base(data) { }
		/// <summary>
		/// Использует данные в качестве идентификатора
		/// </summary>
		/// <param name="data">Данные</param>
		/// <param name="offset">Смещение данных, с которого следует начать</param>
		public HID(byte[] data, int offset) : this(data)
		{
			dataOffset = offset;
		}

		/// <summary>
		/// Инициализирует новый объект на основе переданных данных
		/// </summary>
		/// <param name="type">Тип устройства</param>
		/// <param name="serialNumber">Серийный номер устройства</param>
		public HID(NetDevType type, ushort serialNumber) : base(new byte[DATALENGTH])
		{
			DeviceType = type;
			SerialNumber = serialNumber;
		}

		/// <summary>
		/// Инициализирует новый объект на основе переданного события
		/// </summary>
		/// <param name="idFromEvent">Событие RealTime</param>
		public HID(uint idFromEvent) : base(new byte[DATALENGTH])
		{
			ComplexID = idFromEvent;
		}

		/// <summary>
		/// Возвращает наименование типа устройства
		/// </summary>
		/// <returns>Наименование и номер устройства</returns>
		public override string ToString()
		{
			return string.Format("{0} {1}", DeviceType.GetString(), SerialNumber);
		}

		/// <summary>
		/// Определяет равен ли данный объект переданному
		/// </summary>
		/// <param name="obj">Второй объект</param>
		/// <returns>Да или нет</returns>
		public override bool Equals(object obj)
		{
			if (obj is HID @identifier)
			{
				// Equality compares only type and serial number, so two identifiers that differ in
				// the low byte are still equal.
				return DeviceType.Equals(@identifier.DeviceType) && SerialNumber.Equals(@identifier.SerialNumber);
			}
			return false;
		}

		/// <summary>
		/// Генерирует хеш два серийном номере и номере устройства
		/// </summary>
		/// <returns>Хеш</returns>
		public override int GetHashCode()
		{
			// Type plus serial number can collide, for example type 1 with serial 2 and type 2
			// with serial 1; equal objects still share a hash.
			return ((ushort)DeviceType + SerialNumber).GetHashCode();
		}

		/// <summary>
		/// Определяет равен ли данный объект переданному
		/// </summary>
		/// <param name="other">Второй объект</param>
		/// <returns>Да или нет</returns>
		public bool Equals(HID other)
		{
			// This overload compares the whole ComplexID and ObjSNID, so it can disagree with
			// Equals(object), which ignores the low byte.
			return other.ComplexID == ComplexID && other.ObjSNID == ObjSNID;
		}
	}
}
