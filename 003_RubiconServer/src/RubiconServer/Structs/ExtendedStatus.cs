/*
 * Wraps a status byte array and reads and writes its fields in place. Byte 0 holds four two-bit
 * states, byte 1 holds a two-bit bypass state and single-bit flags, and an optional 16-bit code
 * may follow from byte 2. Setters change the array given to the constructor, so anyone holding
 * that array sees the edits.
 */
using RubiconServer.Data;
using RubiconServer.Enums;
using System;
using static RubiconServer.Utils.Utils;

namespace RubiconServer.Structs
{
	public class ExtendedStatus
	{
		/// <summary>
		/// Two bytes: the state byte and the flag byte. StatusCode reads past them only when the
		/// array is longer.
		/// </summary>
		public static readonly int STATUSLENGTH = 2;

		private readonly byte rzrv;

		public ExtendedStatus(byte[] data)
		{
			// The array is kept as passed in and its length is not checked, so reading byte 0 or 1
			// of a shorter array throws.
			Data = data;
		}

		public FireState FireState
		{
			// Bits 0-1 of byte 0.
			get => (FireState)Data[0].GetBits(0, 2);
            set => Data[0] = Data[0].SetBits(0, (byte)value, 2);
		}

		public ExtinguishingState ExtinguichingState
		{
			// Bits 6-7, the same bits as APState.
			get => (ExtinguishingState)Data[0].GetBits(6, 2);
			set => Data[0] = Data[0].SetBits(6, (byte)value, 2);
		}

		public AlarmState AlarmState
		{
			get => (AlarmState)Data[0].GetBits(2, 2);
			set => Data[0] = Data[0].SetBits(2, (byte)value, 2);
		}

		public TroubleState TroubleState
		{
			get => (TroubleState)Data[0].GetBits(4, 2);
			set => Data[0] = Data[0].SetBits(4, (byte)value, 2);
		}

		public AccessPointState APState
		{
			get => (AccessPointState)Data[0].GetBits(6, 2);
			set => Data[0] = Data[0].SetBits(6, (byte)value, 2);
		}

		public BypassState Bypass
		{
			get => (BypassState)Data[1].GetBits(0, 2);
			set => Data[1] = Data[1].SetBits(0, (byte)value, 2);
		}

		public bool Wait
		{
			get => Data[1].GetBit(2);
			set => Data[1] = Data[1].SetBit(2, value);
		}

		public bool NotReady
		{
			get => Data[1].GetBit(3);
			set => Data[1] = Data[1].SetBit(3, value);
		}

		public bool Tampered
		{
			get => Data[1].GetBit(4);
			set => Data[1] = Data[1].SetBit(4, value);
		}

		public bool AlarmEnabled
		{
			get => Data[1].GetBit(5);
			set => Data[1] = Data[1].SetBit(5, value);
		}

		public bool AutomaticsOn
		{
			// Bit 6 of byte 1, the same bit that OnOff reads and writes.
			get => Data[1].GetBit(6);
			set => Data[1] = Data[1].SetBit(6, value);
		}

		public bool OnOff
		{
			get => Data[1].GetBit(6);
			set => Data[1] = Data[1].SetBit(6, value);
		}

		public bool ErrorStatus
		{
			get => Data[1].GetBit(7);
			set => Data[1] = Data[1].SetBit(7, value);
		}

		public ERRORCODE StatusCode
		{
			get
			{
				// A 3-byte array passes this test but has only one byte from offset 2, so ToUInt16
				// throws and the catch returns CODE_NOT_USED. With 4 or more bytes, bytes 2 and 3
				// give the code.
				if (Data.Length > 2)
				{
					ERRORCODE code = ERRORCODE.CODE_NOT_USED;
					try
					{
						code = (ERRORCODE)BitConverter.ToUInt16(Data, 2);
	                }
					catch (Exception)
					{
						code = ERRORCODE.CODE_NOT_USED;
                    }
					return code;
				}

				return ERRORCODE.CODE_NOT_USED;
			}
		}


		public byte[] Data { get; }
	}
}
