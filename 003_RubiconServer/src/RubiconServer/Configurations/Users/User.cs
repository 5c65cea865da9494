/*
 * Models one access-control user and converts it to and from a variable-length byte record. The
 * record opens with a length byte, the user number and a flags word whose low three bits count the
 * access levels. The level bytes follow, then optional PIN, iButton, Wiegand, phone and name
 * fields, each present only when its flag bit is set. The property setters keep those presence
 * bits in step with the values. As a result, GetData can size the record from the flags, and
 * SetData can tell which fields to read, in the same fixed order.
 */
using RubiconServer.Data;
using RubiconServer.Enums;
using RubiconServer.Utils;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using static RubiconServer.Utils.Utils;

namespace RubiconServer.Configurations.Users
{
	public sealed class User : ConfigObjectBase
	{
		/// <summary>
		/// Fixed header size: one length byte, two bytes of Number and two bytes of flags.
		/// </summary>
		public const int DATALENGTH = 5;

		#region Private
		private ushort _number = 1;
		private uint _pin_Code;
		private ulong _touchMemory;
		private uint _wiegand;
		private string _name;
		private ulong _phoneNumber;
		#endregion Private
		#region Public
		/// <summary>
		/// Номер пользователя
		/// </summary>
		public ushort Number
		{
			get => _number;
			set
			{
				// Zero is ignored, so Number stays at 1 or its last nonzero value.
				if (value == 0)
				{
					return;
				}

				_number = value;
			}
		}

		/// <summary>
		/// Besides the presence and role bits, the low three bits carry the access-level count when
		/// the record is written and read.
		/// </summary>
		public UserFlag UserFlags { get; set; }
		public List<ushort> AccessLevels { get; private set; }

		/// <summary>
		/// Пин код пользователя
		/// </summary>
		public uint PinCode
		{
			get => _pin_Code;
			set
			{
				_pin_Code = value;
				if (value == 0 && UserFlags.HasFlag(UserFlag.AC_FLAG_PIN_PRESENT))
				{
					// Subtracting a flag equals clearing it only while the bit is set. The HasFlag
					// check guarantees that here and in the other setters below.
					UserFlags -= UserFlag.AC_FLAG_PIN_PRESENT;
					return;
				}
				if (value != 0 && !UserFlags.HasFlag(UserFlag.AC_FLAG_PIN_PRESENT))
				{
					UserFlags |= UserFlag.AC_FLAG_PIN_PRESENT;
				}
			}
		}

		/// <summary>
		/// IButton пользователя
		/// </summary>
		public ulong TouchMemory
		{
			get => _touchMemory;
			set
			{
				_touchMemory = value;
				if (value == 0 && (UserFlags & UserFlag.AC_FLAG_IBUTTON_PRESENT) == UserFlag.AC_FLAG_IBUTTON_PRESENT)
				{
					UserFlags -= UserFlag.AC_FLAG_IBUTTON_PRESENT;
					return;
				}
				if (value != 0 && (UserFlags & UserFlag.AC_FLAG_IBUTTON_PRESENT) != UserFlag.AC_FLAG_IBUTTON_PRESENT)
				{
					UserFlags |= UserFlag.AC_FLAG_IBUTTON_PRESENT;
				}
			}
		}

		/// <summary>
		/// Wiegand пользователя
		/// </summary>
		public uint Wiegand
		{
			get => _wiegand;
			set
			{
				_wiegand = value;

				if (value == 0 && (UserFlags & UserFlag.AC_FLAG_WIEGAND_PRESENT) == UserFlag.AC_FLAG_WIEGAND_PRESENT)
				{
					UserFlags -= UserFlag.AC_FLAG_WIEGAND_PRESENT;
					return;
				}
				if (value != 0 && (UserFlags & UserFlag.AC_FLAG_WIEGAND_PRESENT) != UserFlag.AC_FLAG_WIEGAND_PRESENT)
				{
					UserFlags |= UserFlag.AC_FLAG_WIEGAND_PRESENT;
				}
			}
		}

		/// <summary>
		/// Код ключа (Только для 4 байного режима)
		/// </summary>
		public byte WiegandFacilityCode
		{
			// Facility code is bits 16–23. For example, Wiegand 0x123456 gives 0x12.
			get => (byte)(Wiegand >> 16);
			// Bits above 23 are dropped. For example, setting 0xAB on 0x123456 gives 0xAB3456.
			set => Wiegand = (Wiegand & 0xFFFF) | (uint)value << 16;
		}

		/// <summary>
		/// Код памяти (Только для 5ти байного режима)
		/// </summary>
		public ushort WiegandCardCode
		{
			get => (ushort)Wiegand;
			// Keeps only the facility byte. For example, setting 0x0001 on 0x123456 gives
			// 0x120001.
			set => Wiegand = (Wiegand & 0xFF0000) | value;
		}

		/// <summary>
		/// Имя пользователя
		/// </summary>
		public string Name
		{
			get => string.IsNullOrEmpty(_name) ? DefaultName : _name;
			set
			{
				_name = value;
				// The text is stored as given, but a name equal to DefaultName counts as absent
				// for the flag. It is therefore not written to the record.
				if (_name == DefaultName)
				{
					value = null;
				}

				if (string.IsNullOrEmpty(value) && (UserFlags & UserFlag.AC_FLAG_NAME_PRESENT) == UserFlag.AC_FLAG_NAME_PRESENT)
				{
					UserFlags -= UserFlag.AC_FLAG_NAME_PRESENT;
					return;
				}
				if (!string.IsNullOrEmpty(value) && (UserFlags & UserFlag.AC_FLAG_NAME_PRESENT) != UserFlag.AC_FLAG_NAME_PRESENT)
				{
					UserFlags |= UserFlag.AC_FLAG_NAME_PRESENT;
				}
			}
		}

		/// <summary>
		/// Номер телефона, для оповещения
		/// </summary>
		public ulong PhoneNumber
		{
			get => _phoneNumber;
			set
			{
				_phoneNumber = value;

				if (value == 0 && (UserFlags & UserFlag.AC_FLAG_PHONE_PRESENT) == UserFlag.AC_FLAG_PHONE_PRESENT)
				{
					UserFlags -= UserFlag.AC_FLAG_PHONE_PRESENT;
					return;
				}
				if (value != 0 && (UserFlags & UserFlag.AC_FLAG_PHONE_PRESENT) != UserFlag.AC_FLAG_PHONE_PRESENT)
				{
					UserFlags |= UserFlag.AC_FLAG_PHONE_PRESENT;
				}
			}
		}

		/// <summary>
		/// Фильтры уведомлений на телефон
		/// </summary>
		public PhoneFilter PhoneFilters { get; set; }

		/// <summary>
		/// Имя пользователя по умолчанию
		/// </summary>
		public string DefaultName => $"Пользователь {Number}";
		/// <summary>
		/// Является пользователем устройства
		/// </summary>
		public bool IsLocalUser
		{
			get => (UserFlags & UserFlag.AC_FLAG_STORED_LOCALLY) == UserFlag.AC_FLAG_STORED_LOCALLY;
			set
			{
				if (value && (UserFlags & UserFlag.AC_FLAG_STORED_LOCALLY) != UserFlag.AC_FLAG_STORED_LOCALLY)
				{
					UserFlags |= UserFlag.AC_FLAG_STORED_LOCALLY;
					return;
				}
				if (!value && (UserFlags & UserFlag.AC_FLAG_STORED_LOCALLY) == UserFlag.AC_FLAG_STORED_LOCALLY)
				{
					UserFlags -= UserFlag.AC_FLAG_STORED_LOCALLY;
				}
			}
		}
		/// <summary>
		/// Вошел в консоль
		/// </summary>
		public bool IsLoginAllow
		{
			get => (UserFlags & UserFlag.AC_FLAG_LOG_IN_CONSOLE) == UserFlag.AC_FLAG_LOG_IN_CONSOLE;
			set
			{
				if (value && (UserFlags & UserFlag.AC_FLAG_LOG_IN_CONSOLE) != UserFlag.AC_FLAG_LOG_IN_CONSOLE)
				{
					UserFlags |= UserFlag.AC_FLAG_LOG_IN_CONSOLE;
					return;
				}
				if (!value && (UserFlags & UserFlag.AC_FLAG_LOG_IN_CONSOLE) == UserFlag.AC_FLAG_LOG_IN_CONSOLE)
				{
					UserFlags -= UserFlag.AC_FLAG_LOG_IN_CONSOLE;
				}
			}
		}
		/// <summary>
		/// Контролер обхода КЗУ
		/// </summary>
		public bool IsGuardCheck
		{
			get => (UserFlags & UserFlag.AC_FLAG_GUARD_CHECK) == UserFlag.AC_FLAG_GUARD_CHECK;
			set
			{
				if (value && (UserFlags & UserFlag.AC_FLAG_GUARD_CHECK) != UserFlag.AC_FLAG_GUARD_CHECK)
				{
					UserFlags |= UserFlag.AC_FLAG_GUARD_CHECK;
					return;
				}
				if (!value && (UserFlags & UserFlag.AC_FLAG_GUARD_CHECK) == UserFlag.AC_FLAG_GUARD_CHECK)
				{
					UserFlags -= UserFlag.AC_FLAG_GUARD_CHECK;
				}
			}
		}

		/// <summary>
		/// Наличие телефонного номера
		/// </summary>
		public bool HasPhoneNumber => PhoneNumber != 0;

		#endregion Public
		/// <summary>
		/// Создаёт экземпляр нового пользователя
		/// </summary>
		public User() : base(new byte[DATALENGTH])
		{
			SetDefaultProperties();
		}

		/// <summary>
		/// Создаёт экземпляр нового пользователя с заданным номером
		/// </summary>
		/// <param name="number">Номер пользователя</param>
		public User(ushort number) : this() { Number = number; }

		/// <summary>
		/// Создаёт экземпляр пользователя с заданными данными
		/// </summary>
		/// <param name="data">Состояние пользователя</param>
		public User(byte[] data) : base(data) { SetData(data); }

		/// <summary>
		/// Возвращает состояние пользователя
		/// </summary>
		/// <returns>Состояние</returns>
		public override byte[] GetData()
		{
			// Only three flag bits hold the count, so at most seven level bytes are written. Each
			// level is truncated to one byte.
			int accessLevels = Math.Min(AccessLevels.Count, 7);
			// For example, two levels with a PIN and a Wiegand key give 5 + 4 + 3 + 2 = 14 bytes.
			int dataCount = DATALENGTH + getAttributeSizes() + accessLevels;

			byte[] data = new byte[dataCount];
			int offset = 0;

			// The first byte holds the total length. It wraps past 255, since it is cast to byte.
			data[offset] = (byte)dataCount;
			offset++;

			BitConverter.GetBytes(Number).CopyTo(data, offset);
			offset += 2;

			BitConverter.GetBytes((ushort)getFlags()).CopyTo(data, offset);
			offset += 2;

			for (int i = 0; i < accessLevels; i++)
			{
				data[offset] = (byte)AccessLevels[i];
				offset++;
			}

			// The fields are written in the order SetData reads them: PIN, iButton, Wiegand,
			// phone, then name.
			if (PinCode > 0)
			{
				BitConverter.GetBytes(PinCode).CopyTo(data, offset);
				offset += 4;
			}
			if (TouchMemory > 0)
			{
				offset = getTouchMemory(data, offset);
			}
			if (Wiegand > 0)
			{
				offset = getWiegand(data, offset);
			}
			if (PhoneNumber > 0)
			{
				// The phone field is 10 bytes: a two-byte filter mask, then the number as 8 BCD
				// bytes produced by ToBcd.
				BitConverter.GetBytes((ushort)PhoneFilters).CopyTo(data, offset);
				offset += 2;
				Utils.Utils.ToBcd(PhoneNumber).CopyTo(data, offset);
				offset += 8;
			}
			// The name goes last, because SetData takes everything after the phone field as the
			// name.
			if (!string.IsNullOrEmpty(Name) && Name != DefaultName)
			{
				SetName(Name).CopyTo(data, offset);
			}

			return data;
		}

		/// <summary>
		/// Устанавливает состояние пользователя
		/// </summary>
		/// <param name="data">Состояние пользователя</param>
		public override void SetData(byte[] data)
		{
			// Shorter input leaves every field as it was. For User(byte[]), that means
			// AccessLevels is still null.
			if (data == null || data.Length < 5)
			{
				return;
			}

			int offset = 0;

			// Skips the length byte. SetData does not use it.
			offset++;
			Number = BitConverter.ToUInt16(data, offset);
			offset += 2;

			UserFlags = (UserFlag)BitConverter.ToUInt16(data, offset);
			offset += 2;

			// GetBits reads the count from the low flag byte, matching the three bits that
			// getFlags fills.
			int accessCount = Utils.Utils.GetBits((byte)UserFlags, 0, 3);

			// Reuses the list when present, so references held elsewhere see the reloaded levels.
			if (AccessLevels == null)
			{
				AccessLevels = new List<ushort>();
			}
			else
			{
				AccessLevels.Clear();
			}

			for (int i = 0; i < accessCount; i++)
			{
				AccessLevels.Add((ushort)data[offset]);
				offset++;
			}


			if ((UserFlags & UserFlag.AC_FLAG_PIN_PRESENT) == UserFlag.AC_FLAG_PIN_PRESENT)
			{
				// Each property setter below re-syncs its presence flag from the value read. For
				// example, a stored PIN of 0 clears AC_FLAG_PIN_PRESENT.
				PinCode = BitConverter.ToUInt32(data, offset);
				offset += 4;
			}
			else
			{
				PinCode = 0;
			}

			if ((UserFlags & UserFlag.AC_FLAG_IBUTTON_PRESENT) == UserFlag.AC_FLAG_IBUTTON_PRESENT)
			{
				TouchMemory = 0;
				// Reads the key most significant byte first. For example, bytes 01 02 … 08 give
				// 0x0102030405060708.
				for (int i = 56; i >= 0; i -= 8)
				{
					TouchMemory |= (ulong)data[offset] << i;
					offset++;
				}

			}
			else
			{
				TouchMemory = 0;
			}
			if ((UserFlags & UserFlag.AC_FLAG_WIEGAND_PRESENT) == UserFlag.AC_FLAG_WIEGAND_PRESENT)
			{
				Wiegand = 0;
				// Reads three bytes, low byte first. For example, bytes 56 34 12 give 0x123456.
				Wiegand |= data[offset];
				offset++;
				Wiegand |= (uint)data[offset] << 8;
				offset++;
				Wiegand |= (uint)data[offset] << 16;
				offset++;
			}
			else
			{
				Wiegand = 0;
			}
			if ((UserFlags & UserFlag.AC_FLAG_PHONE_PRESENT) == UserFlag.AC_FLAG_PHONE_PRESENT)
			{
				PhoneFilters = (PhoneFilter)BitConverter.ToUInt16(data, offset);
				offset += 2;

				byte[] bytes = new byte[8];
				Array.Copy(data, offset, bytes, 0, bytes.Length);
				PhoneNumber = Utils.Utils.FromBcd(bytes);
				offset += 8;
			}
			else
			{
				// Without a phone field, the filters fall back to Fires, Alarms and Faults.
				defaultFilter();
				PhoneNumber = 0;
			}
			if ((UserFlags & UserFlag.AC_FLAG_NAME_PRESENT) == UserFlag.AC_FLAG_NAME_PRESENT)
			{
				// The name spans all bytes left after the fixed fields.
				Name = GetName(data, offset, (data.Length - offset));
			}
			else
			{
				// An empty name clears the name flag, and the getter then returns DefaultName.
				Name = "";
			}
		}

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Установить имя пользователя по умолчанию
		/// </summary>
		public void SetDefaultName()
		{
			// Assigning DefaultName clears the name flag, so the name is not stored in the record.
			Name = DefaultName;
		}

		/// <summary>
		/// Установка свойств пользователя по умолчанию
		/// </summary>
		private void SetDefaultProperties()
		{
			// New users start as local users with no access levels and the default phone filters.
			IsLocalUser = true;
			AccessLevels = new List<ushort>();
			defaultFilter();
		}

		#region Attributes

		/// <summary>
		/// Each of these properties maps to one PhoneFilter bit through setPhilter.
		/// </summary>
		public bool Fires
		{
			get => PhoneFilters.HasFlag(PhoneFilter.Fires);
			set => setPhilter(value, PhoneFilter.Fires);
		}

		public bool Alarms
		{
			get => PhoneFilters.HasFlag(PhoneFilter.Alarms);
			set => setPhilter(value, PhoneFilter.Alarms);
		}

		public bool Faults
		{
			get => PhoneFilters.HasFlag(PhoneFilter.Faults);
			set => setPhilter(value, PhoneFilter.Faults);
		}
		public bool Denied
		{
			get => PhoneFilters.HasFlag(PhoneFilter.Denied);
			set => setPhilter(value, PhoneFilter.Denied);
		}
		public bool Access
		{
			get => PhoneFilters.HasFlag(PhoneFilter.Access);
			set => setPhilter(value, PhoneFilter.Access);
		}
		public bool Arm
		{
			get => PhoneFilters.HasFlag(PhoneFilter.Arm);
			set => setPhilter(value, PhoneFilter.Arm);
		}
		public bool Disarm
		{
			get => PhoneFilters.HasFlag(PhoneFilter.Disarm);
			set => setPhilter(value, PhoneFilter.Disarm);
		}
		public bool APMode
		{
			get => PhoneFilters.HasFlag(PhoneFilter.APMode);
			set => setPhilter(value, PhoneFilter.APMode);
		}
		public bool Bypass
		{
			get => PhoneFilters.HasFlag(PhoneFilter.Bypass);
			set => setPhilter(value, PhoneFilter.Bypass);
		}
		#endregion


		/// <summary>
		/// Получить размер данных о атрибутах для пользователя
		/// </summary>
		/// <returns>Размер данных об атрибутах</returns>
		private int getAttributeSizes()
		{
			// Must match what GetData writes: 4 bytes for the PIN, 8 for the iButton, 3 for
			// Wiegand and 10 for the phone. The name size comes from the byte form returned by
			// SetName.
			int attributeSize = 0;
			if ((UserFlags & UserFlag.AC_FLAG_PIN_PRESENT) == UserFlag.AC_FLAG_PIN_PRESENT)
			{
				attributeSize += 4;
			}
			if ((UserFlags & UserFlag.AC_FLAG_IBUTTON_PRESENT) == UserFlag.AC_FLAG_IBUTTON_PRESENT)
			{
				attributeSize += 8;
			}
			if ((UserFlags & UserFlag.AC_FLAG_WIEGAND_PRESENT) == UserFlag.AC_FLAG_WIEGAND_PRESENT)
			{
				attributeSize += 3;
			}
			if ((UserFlags & UserFlag.AC_FLAG_NAME_PRESENT) == UserFlag.AC_FLAG_NAME_PRESENT)
			{
				attributeSize += SetName(Name).Length;
			}
			if ((UserFlags & UserFlag.AC_FLAG_PHONE_PRESENT) == UserFlag.AC_FLAG_PHONE_PRESENT)
			{
				attributeSize += 10;
			}
			return attributeSize;
		}

		/// <summary>
		/// Получить флаги о наличии данных пользователя
		/// </summary>
		/// <returns>Флаги об атрибутах</returns>
		private UserFlag getFlags()
		{
			UserFlag flags = UserFlags;
			byte accessLevelCount = (byte)AccessLevels.Count;
			// Only three bits are available for the count, so eight or more levels are recorded as
			// 7 and only the first seven levels are written.
			if (accessLevelCount >= 8)
			{
				accessLevelCount = 7;
			}
			// The mask 0xFFF8 clears the low three bits before the count is added. For example,
			// flags 0x0105 with two levels give 0x0102.
			return (UserFlag)((ushort)flags & 0xFFF8 | accessLevelCount);
		}

		/// <summary>
		/// Получить данные электронного ключа
		/// </summary>
		/// <param name="buffer">Буфер</param>
		/// <param name="offset">Смещение</param>
		/// <returns>Новое смещение</returns>
		private int getTouchMemory(byte[] buffer, int offset)
		{
			return getTouchMemory(buffer, offset, TouchMemory);
		}

		private static int getTouchMemory(byte[] buffer, int offset, ulong tm)
		{
			// Writes all eight bytes, most significant first, and returns the offset moved on by
			// 8.
			for (int i = 56; i >= 0; i -= 8)
			{
				buffer[offset] = (byte)(tm >> i);
				offset++;
			}
			return offset;
		}

		/// <summary>
		/// Получить данные Wiegand ключа пользователя
		/// </summary>
		/// <param name="buffer">Буфер</param>
		/// <param name="offset">Смещение</param>
		/// <returns>Новое смещение</returns>
		private int getWiegand(byte[] buffer, int offset)
		{
			// Writes only bits 0–23, low byte first, and returns the offset moved on by 3.
			buffer[offset] = (byte)Wiegand;
			offset++;
			buffer[offset] = (byte)(Wiegand >> 8);
			offset++;
			buffer[offset] = (byte)(Wiegand >> 16);
			offset++;

			return offset;
		}

		private void defaultFilter()
		{
			// Starting from zero drops every other filter bit before the defaults are set.
			PhoneFilters = 0;
			PhoneFilters |= PhoneFilter.Fires;
			PhoneFilters |= PhoneFilter.Alarms;
			PhoneFilters |= PhoneFilter.Faults;
		}

		private void setPhilter(bool value, PhoneFilter philter)
		{
			if (value)
			{
				PhoneFilters |= philter;
				return;
			}
			// Uses AND NOT rather than subtraction, so clearing a bit that is not set changes
			// nothing.
			PhoneFilters &= ~philter;
		}
	}
}
