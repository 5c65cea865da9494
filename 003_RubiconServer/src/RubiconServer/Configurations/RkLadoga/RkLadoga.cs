/*
 * Models a network device whose data after HeaderSize holds a net number, a frequency, one Timings
 * byte and 31 four-byte device slots. RkDevice and Timings act as views that read and write that
 * same array. LoadDevices builds an address-to-device dictionary from the non-empty slots, and
 * AddDevice and DeleteDevice change slots and dictionary together, so the dictionary must exist
 * before they run. The bind, remove and erase operations store the caller's callbacks in fields,
 * await a PPKConnection command and report the result through bindCompleted.
 */
#region usings

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RubiconServer.Configurations.Areas;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Enums;
using RubiconServer.Enums.Ladoga;
using RubiconServer.Extensions;

#endregion

namespace RubiconServer.Configurations.RkLadoga
{
	/// <summary>
	/// One 4-byte slot inside the owner's array: serial number at 0–1, type in the low 5 bits of
	/// byte 2 with the bound flag in bit 7, and the Timings byte at 3. Address is the 1-based slot
	/// number, supplied by the owner rather than read from the slot.
	/// </summary>
	public sealed class RkDevice : ObservableObject
	{
		public const int DATALENGTH = 4;
		private readonly int _startIndex;
		private readonly byte[] _data;
		private Timings _timing;

		public ushort SerialNumber
		{
			get { return BitConverter.ToUInt16(_data, _startIndex); }
			set
			{
				Utils.Utils.CopyArray(BitConverter.GetBytes(value), _data, 0, _startIndex);
				OnPropertyChanged("SerialNumber");
			}
		}

		public TalraliaType Type
		{
			get { return (TalraliaType)Utils.Utils.GetBits(_data[_startIndex + 2], 0, 5); }
			set { _data[_startIndex + 2] = Utils.Utils.SetBits(_data[_startIndex + 2], 0, (byte)value, 5); }
		}

		public string TypeString { get { return Type.GetString(); } }

		public bool Binded
		{
			get { return Utils.Utils.GetBit(_data[_startIndex + 2], 7); }
			internal set { _data[_startIndex + 2] = Utils.Utils.SetBit(_data[_startIndex + 2], 7, value); }
		}

		/// <summary>
		/// Created on first use and kept, since it is only a view over byte 3 of the slot.
		/// </summary>
		public Timings Timing { get { return _timing ?? (_timing = new Timings(_data, _startIndex + 3)); } }

		public byte Address { get; }

		/// <summary>
		/// Returns a fresh copy of the four slot bytes, so changing the result does not alter the
		/// configuration.
		/// </summary>
		public byte[] Data
		{
			get
			{
				var buffer = new byte[DATALENGTH];
				Utils.Utils.CopyArray(_data, buffer, _startIndex, 0, DATALENGTH);
				return buffer;
			}
		}

		internal RkDevice(byte[] data, int startIndex, byte address)
		{
			_data = data;
			_startIndex = startIndex;
			Address = address;
		}

		/// <summary>
		/// Returns one TCO per input: three for KTC_RK, two for MK1_RK, one for each other listed
		/// type, and an empty list for any type not listed, such as NONE.
		/// </summary>
		internal List<TCO> GetWirelessTCOs()
		{
			var result = new List<TCO>();
			var sample = getFullIdSample();
			switch (Type)
			{
				case TalraliaType.PD_RK:
					result.Add(new TCO(TCOType.TALRALIA_INPUT) { ID = getFullId(sample, 0) });
					break;
				case TalraliaType.MK_RK:
					result.Add(new TCO(TCOType.TALRALIA_INPUT) { ID = getFullId(sample, 0) });
					break;
				case TalraliaType.MK1_RK:
					result.Add(new TCO(TCOType.TALRALIA_INPUT) { ID = getFullId(sample, 0) });
					result.Add(new TCO(TCOType.TALRALIA_INPUT) { ID = getFullId(sample, 1) });
					break;
				case TalraliaType.IPR_RK:
					result.Add(new TCO(TCOType.TALRALIA_INPUT) { ID = getFullId(sample, 0) });
					break;
				case TalraliaType.FOTON12_RK:
					result.Add(new TCO(TCOType.TALRALIA_INPUT) { ID = getFullId(sample, 0) });
					break;
				case TalraliaType.FOTON19_RK:
					result.Add(new TCO(TCOType.TALRALIA_INPUT) { ID = getFullId(sample, 0) });
					break;
				case TalraliaType.FOTON_SH2_RK:
					result.Add(new TCO(TCOType.TALRALIA_INPUT) { ID = getFullId(sample, 0) });
					break;
				case TalraliaType.FOTON12B_RK:
					result.Add(new TCO(TCOType.TALRALIA_INPUT) { ID = getFullId(sample, 0) });
					break;
				case TalraliaType.GLASS_3_RK:
					result.Add(new TCO(TCOType.TALRALIA_INPUT) { ID = getFullId(sample, 0) });
					break;
				case TalraliaType.KTC_RK:
					result.Add(new TCO(TCOType.TALRALIA_INPUT) { ID = getFullId(sample, 0) });
					result.Add(new TCO(TCOType.TALRALIA_INPUT) { ID = getFullId(sample, 1) });
					result.Add(new TCO(TCOType.TALRALIA_INPUT) { ID = getFullId(sample, 2) });
					break;
				case TalraliaType.STZ_RK:
					result.Add(new TCO(TCOType.TALRALIA_INPUT) { ID = getFullId(sample, 0) });
					break;
			}
			return result;
		}

		/// <summary>
		/// Builds the ID shared by all inputs of this slot: type in bits 0–4, Address − 1 in bits
		/// 7–11 and 0xF in bits 12–15. For example, Address 3 with a type value of 5 gives 5 | (2
		/// &lt;&lt; 7) | 0xF000 = 0xF105.
		/// </summary>
		private UInt16 getFullIdSample()
		{
			return (UInt16)(
				((ushort)Type & 0x1FUL) |
				((ushort)((Address - 1) << 7) & 0xF80UL) |
				0xF000UL
				);
		}

		/// <summary>
		/// Clears bits 5–6 and puts the input number there; from 0xF105, input 1 gives 0xF125.
		/// </summary>
		private UInt16 getFullId(UInt16 sample, byte subDeviceId)
		{
			return (UInt16)((sample
				& ~0x60UL)
				| (ushort)(subDeviceId << 5)
				);
		}
		
		/// <summary>
		/// Tests for the 0xF top nibble that getFullIdSample always sets.
		/// </summary>
		public static bool IsRiletaId(ushort id) { return ((id >> 12) == 0x0F); }

		/// <summary>
		/// Zeroes all four slot bytes in place; DeleteDevice also removes the slot from its
		/// dictionary.
		/// </summary>
		public void Erase()
		{
			for (var i = _startIndex; i < _startIndex + DATALENGTH; i++)
			{
				_data[i] = 0;
			}
		}

		/// <summary>
		/// Reverses the layout of getFullIdSample and getFullId, adding 1 back to the slot and
		/// input numbers, so 0xF125 decodes to slot 3, input 2. Only MK1_RK and KTC_RK, the
		/// multi-input types, show the input number. An unlisted type yields a fallback text with
		/// its numeric code.
		/// </summary>
		internal static string GetTCOName(UInt16 ID)
		{
			var type = (TalraliaType)((byte)ID & 0x1F);
			var adr = (byte)((ID >> 7) & 0x1F);
			adr++;
			var sub = (byte)((ID >> 5) & 0x03);
			sub++;
			switch (type)
			{
				case TalraliaType.PD_RK:
					return string.Format("{0} {1}", "ПД", adr);
				case TalraliaType.MK_RK:
					return string.Format("{0} {1}", "МК", adr);
				case TalraliaType.MK1_RK:
					return string.Format("{0} {1}.{2}", "МК", adr, sub);
				case TalraliaType.IPR_RK:
					return string.Format("{0} {1}", "ИПР", adr);
				case TalraliaType.FOTON12_RK:
					return string.Format("{0} {1}", "Фотон12", adr);
				case TalraliaType.FOTON19_RK:
					return string.Format("{0} {1}", "Фотон19", adr);
				case TalraliaType.FOTON_SH2_RK:
					return string.Format("{0} {1}", "ФотонШ", adr);
				case TalraliaType.FOTON12B_RK:
					return string.Format("{0} {1}", "Фотон12Б", adr);
				case TalraliaType.GLASS_3_RK:
					return string.Format("{0} {1}", "Стекло3", adr);
				case TalraliaType.KTC_RK:
					return string.Format("{0} {1}.{2}", "КТС", adr, sub);
				case TalraliaType.STZ_RK:
					return string.Format("{0} {1}", "СТЗ - затопления", adr);
			}
			return string.Format("Неизвестно [{0}] {1}", (byte)type, adr);
		}

		internal static TalraliaType GetTalraliaType(UInt16 ID) { return (TalraliaType)((byte)ID & 0x1F); }
	}

	public sealed class RkLadoga : NetDevice
	{
		private Timings _timings;
		private Dictionary<byte, RkDevice> _addressDevices;
		private const int RK_MAX_DEVICES = 31;
		private const byte RK_PARAMS_LENGTH = 2;
		private const int DATALENGTH = 127;
		private Action<bool, string> _bindCompletedDelegate;
		private Action<int, string> _bindProgressDelegate;

		#region NetDevice

		public override NetDevType Type { get { return NetDevType.RK; } }

		#endregion

		public byte NetNumber
		{
			get
			{
				return Data[HeaderSize];
			}
			set
			{
				if (value < 1 || value > 126)
				{
					throw new ArgumentOutOfRangeException("Значение должно быть в диапазоне 1..126");
				}
				Data[HeaderSize] = value;
			}
		}


		public byte Freq
		{
			get
			{
				return Data[HeaderSize + 1];
			}
			set
			{
				if (value < 1 || value > 4)
				{
					throw new ArgumentOutOfRangeException(string.Format("{0}", value), "Значение должно быть в диапазоне 1..4");
				}
				Data[HeaderSize + 1] = value;
			}
		}


		public Timings Timing
		{
			get
			{
				return _timings ?? (_timings = new Timings(Data, HeaderSize + RK_PARAMS_LENGTH));
			}
		}

		/// <summary>
		/// Null until LoadDevices has run; holds only slots whose type is not NONE.
		/// </summary>
		public IEnumerable<RkDevice> Devices { get { return _addressDevices?.Values; } }

		public RkLadoga() : base(DATALENGTH) { SetDefaultProperties(); }

		public RkLadoga(byte[] data) : base(data) { LoadDevices(); }

		private void SetDefaultProperties()
		{
			NetNumber = 0x01;
			Freq = 0x01;
			Timing.Interval = TimingInterval.INTERVAL_1MIN;
			Timing.Retry = 0x05;
			// Creates the dictionary; without it, AddDevice would fail on a null _addressDevices.
			LoadDevices();
		}

		private void InitDevices()
		{
			_addressDevices = new Dictionary<byte, RkDevice>();
		}

		/// <summary>
		/// Discards and rebuilds the dictionary from the array, so it can resync after Data
		/// changes. Slot i (address i + 1) starts at HeaderSize + 3 + 4·i, so address 1 is at
		/// HeaderSize + 3 and address 31 at HeaderSize + 123.
		/// </summary>
		public void LoadDevices()
		{
			InitDevices();
			for (var i = 0; i < RK_MAX_DEVICES; i++)
			{
				var address = i + 1;
				var device = new RkDevice(Data, HeaderSize + RK_PARAMS_LENGTH + 1 + (i * RkDevice.DATALENGTH), (byte)address);
				if (device.Type != TalraliaType.NONE)
				{
					_addressDevices.Add((byte)address, device);
				}
			}
		}

		/// <summary>
		/// Returns null for an address outside 1..31, a bound slot or an occupied slot. Otherwise
		/// it writes type and timing into the array, leaves the stored serial number unchanged and
		/// registers the slot.
		/// </summary>
		public RkDevice AddDevice(byte address, TalraliaType type, TimingInterval interval, byte retry)
		{
			if (address <= 0 || address >= RK_MAX_DEVICES + 1)
			{
				return null;
			}
			var rkDevice = new RkDevice(Data, HeaderSize + RK_PARAMS_LENGTH + 1 + ((address - 1) * RkDevice.DATALENGTH), address);
			if (rkDevice.Binded)
			{
				return null;
			}
			if (rkDevice.Type != TalraliaType.NONE)
			{
				return null;
			}

			rkDevice.Type = type;
			rkDevice.Timing.Interval = interval;
			rkDevice.Timing.Retry = retry;

			_addressDevices.Add(address, rkDevice);
			return rkDevice;
		}

		/// <summary>
		/// Silently skips bound slots and addresses not in the dictionary; every other listed slot
		/// is zeroed and unregistered.
		/// </summary>
		public void DeleteDevice(params byte[] addresss)
		{
			foreach (var address in addresss)
			{
				RkDevice rkDevice;
				if ((address > 0 && address <= RK_MAX_DEVICES + 1) && _addressDevices.TryGetValue(address, out rkDevice))
				{
					if (rkDevice.Binded)
					{
						continue;
					}
					rkDevice.Erase();
					_addressDevices.Remove(address);
				}
			}
		}

		public static List<TCO> GetWirelessTCOs(RkDevice rkDevice)
		{
			return rkDevice.GetWirelessTCOs();
		}

		/// <summary>
		/// The callbacks are stored before the connection check, so even the not-connected failure
		/// reaches the caller. The cast runs first and throws InvalidCastException for a connection
		/// that is not a PPKConnection.
		/// </summary>
		public async Task StartBindDeviceAsync(byte address, TalraliaType type, IDeviceConnection link, Action<int, string> bindProgressDelegate, Action<bool, string> bindCompletedDelegate)
		{
			_bindProgressDelegate = bindProgressDelegate;
			_bindCompletedDelegate = bindCompletedDelegate;

			var ppkConnection = (PPKConnection)link;

			if (!link.IsConnected)
			{
				bindCompleted(false, "Связь с прибором не установлена. Перед началом процесса связывания подключитесь к ППК.");
				return;
			}

			talraliaBindingCompleted(await ppkConnection.DoTalraliaStartBind(HID.ComplexID, address, type, bindProgress));
		}

		/// <summary>
		/// Maps OK to success with an empty message, and any other code to failure with that code's
		/// text.
		/// </summary>
		private void talraliaBindingCompleted(RunModule.Protocol.ReturnCodes rc)
		{
			if (rc != RunModule.Protocol.ReturnCodes.OK)
			{
				bindCompleted(false, rc.GetString());
				return;
			}
			bindCompleted(true, string.Empty);
		}

		/// <summary>
		/// A successful stop is reported as a failed bind with a cancellation message. The
		/// callbacks are then cleared, so any later report, such as the result of the awaited start
		/// call, is dropped. A failed stop keeps the callbacks.
		/// </summary>
		public async void AsyncStopBindDevice(IDeviceConnection link)
		{
			var result = await ((PPKConnection)link).DoTalraliaStopBind(HID.ComplexID);
			if (result != RunModule.Protocol.ReturnCodes.OK)
			{
				bindCompleted(false, result.GetString());
				return;
			}
			bindCompleted(false, "Отменено пользователем");
			_bindProgressDelegate = null;
			_bindCompletedDelegate = null;
		}

		/// <summary>
		/// Same flow as StartBindDeviceAsync, but runs DoTalraliaRemove for the given address.
		/// </summary>
		public async Task RemoveDeviceAsync(byte address, IDeviceConnection link, Action<int, string> bindProgressDelegate, Action<bool, string> bindCompletedDelegate)
		{
			_bindProgressDelegate = bindProgressDelegate;
			_bindCompletedDelegate = bindCompletedDelegate;

			var ppkConnection = (PPKConnection)link;

			if (!link.IsConnected)
			{
				bindCompleted(false, "Связь с прибором не установлена. Перед началом процесса удаления подключитесь к ППК.");
				return;
			}

			talraliaBindingCompleted(await ppkConnection.DoTalraliaRemove(HID.ComplexID, address, bindProgress));
		}

		/// <summary>
		/// Same flow again, running DoTalraliaErase with no address.
		/// </summary>
		public async Task AsyncErase(IDeviceConnection link, Action<int, string> bindProgressDelegate, Action<bool, string> bindCompletedDelegate)
		{
			_bindProgressDelegate = bindProgressDelegate;
			_bindCompletedDelegate = bindCompletedDelegate;

			var ppkConnection = (PPKConnection)link;

			if (!link.IsConnected)
			{
				bindCompleted(false, "Связь с прибором не установлена. Перед началом процесса очищения конфигурации подключитесь к ППК.");
				return;
			}

			talraliaBindingCompleted(await ppkConnection.DoTalraliaErase(HID.ComplexID, bindProgress));
		}

		/// <summary>
		/// All operations share the callback fields, so starting one replaces the callbacks of any
		/// earlier one; with none set, reports are ignored.
		/// </summary>
		private void bindCompleted(bool isCompleted, string error)
		{
			if (_bindCompletedDelegate != null)
			{
				_bindCompletedDelegate(isCompleted, error);
			}
		}

		private void bindProgress(int percentage, string msg)
		{
			if (_bindProgressDelegate != null)
			{
				_bindProgressDelegate(percentage, msg);
			}
		}
	}

	/// <summary>
	/// One byte viewed in place, with Interval in the low 4 bits and Retry in the high 4 bits.
	/// RkLadoga uses one at HeaderSize + 2, and each RkDevice uses one at slot byte 3.
	/// </summary>
	public sealed class Timings
	{
		public const int DATALENGTH = 1;

		private readonly int _startIndex;
		private readonly byte[] _data;

		internal Timings(byte[] data, int startIndex)
		{
			_data = data;
			_startIndex = startIndex;
		}

		/// <summary>
		/// Any value outside the listed intervals maps to an unknown-interval text.
		/// </summary>
		public static string TimingIntervalToString(TimingInterval interval)
		{
			string result;
			switch (interval)
			{
				case TimingInterval.INTERVAL_NOT:
					result = "Не задано";
					break;
				case TimingInterval.INTERVAL_10S:
					result = "10 сек.";
					break;
				case TimingInterval.INTERVAL_15S:
					result = "15 сек.";
					break;
				case TimingInterval.INTERVAL_30S:
					result = "30 сек.";
					break;
				case TimingInterval.INTERVAL_1MIN:
					result = "1 мин.";
					break;
				case TimingInterval.INTERVAL_5MIN:
					result = "5 мин.";
					break;
				case TimingInterval.INTERVAL_10MIN:
					result = "10 мин.";
					break;
				default:
					result = "Неизвестный интервал";
					break;
			}
			return result;
		}

		public TimingInterval Interval
		{
			get { return (TimingInterval)Utils.Utils.GetBits(_data[_startIndex], 0, 4); }
			set { _data[_startIndex] = Utils.Utils.SetBits(_data[_startIndex], 0, (byte)value, 4); }
		}

		public byte Retry
		{
			get { return Utils.Utils.GetBits(_data[_startIndex], 4, 4); }
			set
			{
				// Retry has only 4 bits, so 15 is the largest value that fits.
				if (value > 15)
				{
					throw new ArgumentOutOfRangeException("Значение должно быть в диапазоне 0..15");
				}
				_data[_startIndex] = Utils.Utils.SetBits(_data[_startIndex], 4, value, 4);
			}
		}
	}
}
