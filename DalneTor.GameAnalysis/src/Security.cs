using System;
using System.Text;

namespace DalneTor.GameAnalysis
{
	/// <summary>
	/// Reversibly scrambles stored data: times, millisecond timestamps, text and trace coordinates.
	/// Millisecond values are offset so they are never negative, shifted left by 4 bits,
	/// and the freed low 4 bits are filled from the id and the raw value.
	/// </summary>
	public static class Security
	{
		#region constants to manage use of integer bits
		/// <summary>
		/// Millisecond layout: 27 value bits shifted left by 4 bits fit in a 31-bit positive int,
		/// since 2^27 × 16 = 2^31.
		/// </summary>
		private const int _MILLISECS_V1_SHIFT_BITS_SECS = 4;
		private const int _MILLISECS_V1_SECS_RANGE_BITS = 27;
		private const int _MILLISECS_V1_SECS_RANGE = 134217728;  // 1 << 27 ie 2^27
		/// <summary>
		/// Adding 2^25 lets raw values from −33554432 upward map to 0 or more.
		/// </summary>
		private const int _MILLISECS_V1_NEGATIVE_ADD_FACTOR = 33554432; // so will be treated as positive // 1 << 25 ie 2^25
		/// <summary>
		/// The low-4-bit mask, 15. Text encoding also uses it as a nibble mask.
		/// </summary>
		private const int _MILLISECS_V1_MUNGED_MASK = (1 << _MILLISECS_V1_SHIFT_BITS_SECS) - 1;
		private const int _MILLISECS_V1_SECS_MIN_RAW_VALUE = -_MILLISECS_V1_NEGATIVE_ADD_FACTOR;
		/// <summary>
		/// 2^27 − 1 − 2^25 = 100663295. This is the largest raw value that still fits in 27 bits
		/// after the offset.
		/// </summary>
		private const int _MILLISECS_V1_SECS_MAX_RAW_VALUE = 100663295; // _MILLISECS_V1_SECS_RANGE - 1 - _MILLISECS_V1_NEGATIVE_ADD_FACTOR
		#endregion

		#region methods : times (secs are per db agent = per match so match scale secures in timesys_id)
		/// <summary>
		/// Scales the raw time by a factor depending on the period and adds the id.
		/// </summary>
		public static int SecureTime(int id, int periodId, int rawTime)
		{
			if (rawTime == 0) return 0;
			if (periodId == 0) return rawTime; // e.g. IOC no 0th period TOD but possibly video time
			// Odd periods use a factor of 7 and even periods use 11. Example: id 5, period 2, time
			// 100 gives 11·2·100 + 5 = 2205. checked throws OverflowException when the result is
			// too large for an int.
			return checked(((periodId & 0x1) == 1 ? 7 : 11) * periodId * rawTime + id);
		}

		public static int ClearTime(int id, int periodId, int secureTime)
		{
			if (secureTime == 0) return 0;
			if (periodId == 0) return secureTime; // e.g. IOC no 0th period TOD but possibly video time
			// Reverses SecureTime with the same id and period. Example: (2205 − 5) / 22 = 100.
			// Integer division truncates any value that SecureTime did not produce.
			return checked((secureTime - id) / (((periodId & 0x1) == 1 ? 7 : 11) * periodId));
		}
		#endregion

		#region methods : ms (ms per db agent = match scale ms secured by id for all periods with a mode indicator)
		/// <summary>
		/// matchId and periodId are not used by V1. Only the id affects the low bits.
		/// </summary>
		public static int SecureMillisecs(SecureMillisecsMode mode, int matchId, int id, int periodId, int rawMillisecs)
		{
			switch (mode)
			{
				case SecureMillisecsMode.None:
					return rawMillisecs;
				case SecureMillisecsMode.V1:
					// 1. clamp to the allowed range and offset so the value is never negative
					int raw;
					// Values below the minimum clamp to 0, which clears back to −33554432. Values
					// above the maximum clamp to 2^27 − 1, so they clear to the maximum.
					if (rawMillisecs < _MILLISECS_V1_SECS_MIN_RAW_VALUE)
					{
						raw = 0;
					}
					else if (rawMillisecs > _MILLISECS_V1_SECS_MAX_RAW_VALUE)
					{
						raw = _MILLISECS_V1_SECS_RANGE - 1;
					}
					else
					{
						raw = rawMillisecs + _MILLISECS_V1_NEGATIVE_ADD_FACTOR;
					}
					// 2. shift left 4, freeing the low bits
					raw <<= _MILLISECS_V1_SHIFT_BITS_SECS;

					// 3. fill the 4 free low bits from the id and the raw value
					int secured = (id ^ (rawMillisecs >> _MILLISECS_V1_SHIFT_BITS_SECS)) & _MILLISECS_V1_MUNGED_MASK;
					return raw | secured;
				default:
					throw new ArgumentOutOfRangeException("mode", "Unexpected mode = " + mode.ToString());
			}
		}
		public static int ClearMillisecs(SecureMillisecsMode mode, int matchId, int id, int periodId, int secureMilliSecs)
		{
			switch (mode)
			{
				case SecureMillisecsMode.None:
					return secureMilliSecs;
				case SecureMillisecsMode.V1:
					// drop the 4 munged low bits and remove the offset
					int raw = ((secureMilliSecs >>
											/* 4 shift = unmunge */_MILLISECS_V1_SHIFT_BITS_SECS)
					   - _MILLISECS_V1_NEGATIVE_ADD_FACTOR);
					return raw;

				default:
					throw new ArgumentOutOfRangeException("mode", "Unexpected mode = " + mode.ToString());
			}
		}
		#endregion

		#region methods : text id names and text annotations
		/// <summary>
		/// Illustrative scrambling: the same text always gives the same secured value.
		/// </summary>
		public static string SecureText(SecureTextMode mode, string value)
		{
			switch (mode)
			{
				case SecureTextMode.None:
					return value;
				case SecureTextMode.V1:
					// Each UTF-8 byte becomes two upper-case hex chars, so the output length is
					// twice the byte count. Empty text gives an empty string.
					byte[] bytes = new UTF8Encoding(false).GetBytes(value);
					StringBuilder sb = new StringBuilder(bytes.Length * 2);

					byte munge = 82;
					for (int raw = 0; raw < bytes.Length; ++raw)
					{
						byte byteValue = bytes[raw];
						// XOR with the previous clear byte; the first byte uses the fixed seed.
						// Equal texts therefore always give equal output.
						int mungedByte = munge ^ byteValue;
						sb.Append("0123456789ABCDEF"[mungedByte >> 4]);
						sb.Append("0123456789ABCDEF"[mungedByte & _MILLISECS_V1_MUNGED_MASK]);

						// only change secure byte pattern dependent on its raw byte pattern
						munge = byteValue;
					}
					return sb.ToString();
				default:
					throw new ArgumentOutOfRangeException("mode", "Unexpected mode = " + mode.ToString());
			}
		}

		/// <summary>
		/// Expects hex text made by SecureText. The seed must match the one in SecureText.
		/// </summary>
		public static string ClearText(SecureTextMode mode, string value)
		{
			switch (mode)
			{
				case SecureTextMode.None:
					return value;
				case SecureTextMode.V1:
					int chars = value.Length;
					IFormatProvider ifp = System.Globalization.CultureInfo.InvariantCulture;
					// A trailing odd char is ignored because the length is halved and the loops
					// need whole pairs.
					byte[] bytes = new byte[chars / 2];

					int charIx = 0;
					int byteAt = 0;
					byte unmunge = 82;

					// fast code first processes 8 chars at a time:
					while (charIx <= chars - 8)
					{
						// 8 input chars -->  4 output bytes
						int value32 = int.Parse(value.Substring(charIx, 8), System.Globalization.NumberStyles.HexNumber, ifp);
						charIx += 8;

						byte byteOutput = (byte)(((value32 >> (3 * 8)) & 0xff) ^ unmunge);
						// The next byte is unmasked with this recovered clear byte, mirroring the
						// chaining in SecureText.
						unmunge = byteOutput;
						bytes[byteAt++] = byteOutput;

						byteOutput = (byte)(((value32 >> (2 * 8)) & 0xff) ^ unmunge);
						unmunge = byteOutput;
						bytes[byteAt++] = byteOutput;

						byteOutput = (byte)(((value32 >> (1 * 8)) & 0xff) ^ unmunge);
						unmunge = byteOutput;
						bytes[byteAt++] = byteOutput;

						byteOutput = (byte)(((value32) & 0xff) ^ unmunge);
						unmunge = byteOutput;
						bytes[byteAt++] = byteOutput;
					}

					// now convert any remaining part 2 chars at a time:
					while (charIx <= chars - 2)
					{
						// 2 input chars -->  1 output byte
						int valueByte32 = byte.Parse(value.Substring(charIx, 2), System.Globalization.NumberStyles.HexNumber, ifp);
						charIx += 2;

						byte byteOutput = (byte)(((valueByte32) & 0xff) ^ unmunge);
						unmunge = byteOutput;
						bytes[byteAt++] = byteOutput;
					}

					// Returns the bytes decoded as UTF-8 text.
					return new UTF8Encoding(false).GetString(bytes, 0, bytes.Length);
				default:
					throw new ArgumentOutOfRangeException("mode", "Unexpected mode = " + mode.ToString());
			}
		}
		#endregion

		#region methods : periods traces, rallies and coordinates (trace X,Y are per match but depend on period parity so not local easily)
		/// <summary>
		/// Gets the scale and shift applied to trace coordinates, depending on the match,
		/// the parity of the period and the time.
		/// </summary>
		private static void GetTraceSecureParamsV1(int matchId, int periodId, int millisecs, out double scaleX, out double shiftX, out double scaleY, out double shiftY)
		{
			// Despite the name, this is whole seconds. The seconds and matchId both vary the
			// scales.
			int milliSeconds = millisecs / 1000;
			if ((periodId & 0x1) == 0)
			{
				// Every scale is at least 347, so it is never zero and ClearTraceXY can always
				// divide by it.
				scaleX = 347;
				// The shift grows with time, so clearing needs the same millisecs that were used
				// to secure.
				shiftX = 19+ (millisecs / 29000.0);
			}
			else
			{
				scaleX = 509;
				shiftX = 13 + (millisecs / 19000.0);
			}
			scaleX += (milliSeconds & 127) + (matchId & 31);
			if ((periodId & 0x1) == 0)
			{
				scaleY = 941;
				shiftY = 11 + (millisecs / 43000.0);
			}
			else
			{
				scaleY = 727;
				shiftY = 17 + (millisecs / 53000.0);
			}
			scaleY += (milliSeconds & 31) + (matchId & 127);
		}

		/// <summary>
		/// V1 is a linear map per axis: secure = clear × scale + shift, with the parameters taken
		/// from the match, period and time.
		/// </summary>
		public static void SecureTraceXY(SecureTraceMode mode, int matchId, int periodId, int millisecs, double clearX, double clearY, out double secureX, out double secureY)
		{
			switch (mode)
			{
				case SecureTraceMode.None:
					secureX = clearX;
					secureY = clearY;
					break;
				case SecureTraceMode.V1:
					double scaleX;
					double shiftX;
					double scaleY;
					double shiftY;
					GetTraceSecureParamsV1(matchId, periodId, millisecs, out scaleX, out shiftX, out scaleY, out shiftY);
					secureX = (clearX * scaleX) + shiftX;
					secureY = (clearY * scaleY) + shiftY;
					break;
				default:
					throw new ArgumentOutOfRangeException("mode", string.Format("Unexpected mode = {0}", mode));
			}
		}

		/// <summary>
		/// Must receive the same matchId, periodId and millisecs that SecureTraceXY used. Any
		/// difference gives wrong coordinates, not an error.
		/// </summary>
		public static void ClearTraceXY(SecureTraceMode mode, int matchId, int periodId, int millisecs, double secureX, double secureY, out double clearX, out double clearY)
		{
			switch (mode)
			{
				case SecureTraceMode.None:
					clearX = secureX;
					clearY = secureY;
					break;
				case SecureTraceMode.V1:
					double scaleX;
					double shiftX;
					double scaleY;
					double shiftY;
					GetTraceSecureParamsV1(matchId, periodId, millisecs, out scaleX, out shiftX, out scaleY, out shiftY);
					clearX = (secureX - shiftX) / scaleX;
					clearY = (secureY - shiftY) / scaleY;
					break;
				default:
					throw new ArgumentOutOfRangeException("mode", string.Format("Unexpected mode = {0}", mode));
			}
		}
		#endregion
	}
}
