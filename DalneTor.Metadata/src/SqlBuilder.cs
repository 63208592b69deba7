using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DalneTor.Metadata
{
	/// <summary>
	/// Appends SQL fragments to one internal buffer. Every method returns this, so calls can be
	/// chained. Literal formats come from the dialect settings fixed in the constructor.
	/// </summary>
	public sealed class SqlBuilder
	{
		/// <summary>
		/// All literal formatting is fixed here for the lifetime of the builder. The date
		/// delimiter, the string prefix and the binary prefix, suffix and empty form are written
		/// into every later literal as given.
		/// </summary>
		public SqlBuilder(char dateLiteralDelimiter, string stringLiteralPrefix, string binaryLiteralPrefix, string binaryLiteralSuffix, string emptyBinaryLiteral, bool booleansAsStrings)
		{
			_dateLiteralDelimiter = dateLiteralDelimiter;
			_stringLiteralPrefix = stringLiteralPrefix;
			_binaryLiteralPrefix = binaryLiteralPrefix;
			_binaryLiteralSuffix = binaryLiteralSuffix;
			_emptyBinaryLiteral = emptyBinaryLiteral;
			_booleansAsStrings = booleansAsStrings;
		}

		public SqlBuilder Append(string value)
		{
			if (value == null)
				throw new ArgumentNullException(nameof(value));
			_buffer.Append(value);
			return this;
		}

		public SqlBuilder Append(char value)
		{
			_buffer.Append(value);
			return this;
		}

		/// <summary>
		/// Inserts at the given buffer index. The StringBuilder rejects an index outside 0 through
		/// Length.
		/// </summary>
		public SqlBuilder Insert(int index, string value)
		{
			if (value == null)
				throw new ArgumentNullException(nameof(value));
			_buffer.Insert(index, value);
			return this;
		}

		public SqlBuilder Insert(int index, char value)
		{
			_buffer.Insert(index, value.ToString());
			return this;
		}

		/// <summary>
		/// Dispatches an untyped value to the matching typed overload. The type argument decides
		/// which branch is taken, not the runtime type of value. A null value with a value type
		/// such as int fails when it is unboxed.
		/// </summary>
		public SqlBuilder AppendValue(object value, Type type)
		{
			if (type == null)
				throw new ArgumentNullException(nameof(type));

			if (type == typeof(int))
				return AppendValue((int) value);
			if (type == typeof(string))
				return AppendValue((string) value);
			if (type == typeof(double))
				return AppendValue((double) value);
			if (type == typeof(bool))
				return AppendValue((bool) value);
			if (type == typeof(DateTime))
				return AppendValue((DateTime) value);
			// A char is written as a one-character string literal, so it is escaped and gets the
			// string prefix.
			if (type == typeof(char))
				return AppendValue(value.ToString());
			// short and byte are widened to int, and float is widened to double. They therefore
			// share the integer and floating formats.
			if (type == typeof(short))
				return AppendValue((short) value);
			if (type == typeof(byte))
				return AppendValue((byte) value);
			if (type == typeof(float))
				return AppendValue((double) (float) value);
			// byte[] is matched by exact type before the enum check. Other byte sequences are
			// caught only by the runtime test further down.
			if (type == typeof(byte[]))
				return AppendValue((byte[]) value);
			// The enum check comes after the exact primitive checks. An enum value is written as
			// its int value, and Convert.ToInt32 throws OverflowException if the value does not
			// fit in an int.
			if (TypeIsEnum(type))
				return AppendValue(Convert.ToInt32(value));

			// This is the last resort and tests the runtime value rather than the type. Any other
			// type whose value is not a byte sequence ends in ArgumentOutOfRangeException.
			var sequenceOfBytes = value as IEnumerable<byte>;
			if (sequenceOfBytes != null)
				return AppendValue(sequenceOfBytes);

			throw new ArgumentOutOfRangeException(nameof(type), "Unexpected type = " + type.Name);
		}

		static bool TypeIsEnum(Type type)
		{
			return type.IsEnum;
		}

		/// <summary>
		/// The boolean form depends on the dialect. With _booleansAsStrings it is an escaped string
		/// literal, 'Y' or 'N', carrying the string prefix. Otherwise it is the bare number 1 or 0.
		/// </summary>
		public SqlBuilder AppendValue(bool value)
		{
			if (_booleansAsStrings)
				return AppendValue(value ? "Y" : "N");
			else
				return AppendValue(value ? 1 : 0);
		}

		public SqlBuilder AppendValue(char value)
		{
			return AppendValue(value.ToString());
		}

		/// <summary>
		/// Each single quote in the value is doubled, and the result is wrapped in quotes after
		/// _stringLiteralPrefix. For example, with prefix N the value O'Hara becomes N'O''Hara'.
		/// Null is rejected, so SQL NULL cannot be written this way.
		/// </summary>
		public SqlBuilder AppendValue(string value)
		{
			if (value == null)
				throw new ArgumentNullException(nameof(value));
			_buffer.Append(_stringLiteralPrefix).Append('\'').Append(value.Replace("'", "''")).Append('\'');
			return this;
		}

		/// <summary>
		/// Enums are written as their int value, not their name. Convert.ToInt32 throws
		/// OverflowException for values outside the int range.
		/// </summary>
		public SqlBuilder AppendValue(Enum value)
		{
			return AppendValue(Convert.ToInt32(value));
		}

		SqlBuilder AppendValue<T>(T value) where T : Enum
		{
			return AppendValue(Convert.ToInt32(value));
		}

		/// <summary>
		/// The invariant culture keeps negative signs and digits independent of the current thread
		/// culture.
		/// </summary>
		public SqlBuilder AppendValue(int value)
		{
			_buffer.Append(value.ToString(CultureInfo.InvariantCulture));
			return this;
		}

		public SqlBuilder AppendValue(double value)
		{
			// The invariant culture always uses '.' as the decimal separator. For example, 1.5 is
			// written as 1.5 even under a culture that would write 1,5.
			_buffer.Append(value.ToString(CultureInfo.InvariantCulture));
			return this;
		}

		public SqlBuilder AppendValue(DateTime value)
		{
			return AppendValue(value, true);
		}

		/// <summary>
		/// Formats a date literal between _dateLiteralDelimiter characters, always using the
		/// invariant culture. Milliseconds are written only when they are non-zero and time is
		/// included. When includeTime is false, the time part is dropped and only the date is
		/// written.
		/// </summary>
		public SqlBuilder AppendValue(DateTime value, bool includeTime)
		{
			string format;
			if (includeTime)
			{
				// A whole-second value uses the shorter format without fractions. For example,
				// 2020-01-02 03:04:05 with delimiter '#' gives #2020-01-02 03:04:05#.
				if (value.Millisecond == 0)
				{
					format = "yyyy-MM-dd HH:mm:ss";
				}
				else
				{
					// With the '#' delimiter, a value that has milliseconds is not written as a
					// delimited literal. It is written as CDate applied to a fractional day count
					// instead.
					if (_dateLiteralDelimiter == '#')
					{
						// days since 1899-12-30T00:00:00
						double days = (value - new DateTime(1899, 12, 30)).TotalDays;
						// For example, 1900-01-01 12:00:00.500 is 2 days plus 0.5 day plus
						// 0.5/86400 day, which gives CDate(2.500005787037037). A negative number
						// results for dates before the base date.
						_buffer.Append("CDate(").Append(days.ToString(CultureInfo.InvariantCulture)).Append(')');
						return this;
					}
					// Other delimiters keep the millisecond fraction in the text, for example
					// '2020-01-02 03:04:05.250'.
					format = "yyyy-MM-dd HH:mm:ss.fff";
				}
			}
			else
			{
				format = "yyyy-MM-dd";
			}
			_buffer.Append(_dateLiteralDelimiter).Append(value.ToString(format, CultureInfo.InvariantCulture)).Append(_dateLiteralDelimiter);
			return this;
		}

		/// <summary>
		/// Writes bytes as two-digit uppercase hex between the binary prefix and suffix. For
		/// example, with prefix 0x and an empty suffix, bytes 171, 0 and 1 give 0xAB0001.
		/// </summary>
		public SqlBuilder AppendValue(IEnumerable<byte> value)
		{
			if (value == null)
				throw new ArgumentNullException(nameof(value));

			// The prefix is written only once the first byte is seen. That way an empty sequence
			// can write _emptyBinaryLiteral instead of a bare prefix and suffix.
			var any = false;
			// The sequence is enumerated once, and the bytes are appended as they arrive.
			foreach (var b in value)
			{
				if (!any)
				{
					_buffer.Append(_binaryLiteralPrefix);
					any = true;
				}
				_buffer.Append(b.ToString("X2", CultureInfo.InvariantCulture));
			}
			if (any)
				_buffer.Append(_binaryLiteralSuffix);
			else
				_buffer.Append(_emptyBinaryLiteral);

			return this;
		}

		/// <summary>
		/// The enum member name from ToString is used as the column name, not its numeric value.
		/// </summary>
		public SqlBuilder AppendName(Enum name)
		{
			return AppendName(name.ToString());
		}

		/// <summary>
		/// Wraps the name in square brackets and doubles every "]" inside it. For example, a]b
		/// becomes [a]]b]. A null or empty name is rejected with ArgumentNullException.
		/// </summary>
		public SqlBuilder AppendName(string name)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException(nameof(name));
			_buffer.Append('[').Append(name.Replace("]", "]]")).Append(']');
			return this;
		}

		public SqlBuilder AppendName(string parentName, Enum name)
		{
			return AppendName(parentName, name.ToString());
		}

		/// <summary>
		/// Writes a two-part name as "[parent].[name]". Each part is bracketed and escaped on its
		/// own.
		/// </summary>
		public SqlBuilder AppendName(string parentName, string name)
		{
			AppendName(parentName);
			_buffer.Append('.');
			return AppendName(name);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(Enum name, bool value)
		{
			return AppendNameEqualsValue(name.ToString(), value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string name, bool value)
		{
			return AppendNameOpValue(name, '=', value);
		}

		/// <remarks>example: "t.foo = 'string'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string parentName, Enum name, bool value)
		{
			return AppendNameEqualsValue(parentName, name.ToString(), value);
		}

		/// <remarks>example: "baz.foo = 'string'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string parentName, string name, bool value)
		{
			return AppendNameOpValue(parentName, name, '=', value);
		}

		/// <remarks>example: "foo = 'str'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(Enum name, char value)
		{
			return AppendNameEqualsValue(name.ToString(), value);
		}

		/// <remarks>example: "foo = 'str'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string name, char value)
		{
			return AppendNameOpValue(name, '=', value);
		}

		/// <remarks>example: "t.foo = 'str'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string parentName, Enum name, char value)
		{
			return AppendNameEqualsValue(parentName, name.ToString(), value);
		}

		/// <remarks>example: "baz.foo = 'str'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string parentName, string name, char value)
		{
			return AppendNameOpValue(parentName, name, '=', value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(Enum name, string value)
		{
			return AppendNameEqualsValue(name.ToString(), value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string name, string value)
		{
			return AppendNameOpValue(name, '=', value);
		}

		/// <remarks>example: "t.foo = 'string'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string parentName, Enum name, string value)
		{
			return AppendNameEqualsValue(parentName, name.ToString(), value);
		}

		/// <remarks>example: "baz.foo = 'string'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string parentName, string name, string value)
		{
			return AppendNameOpValue(parentName, name, '=', value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(Enum name, Enum value)
		{
			return AppendNameEqualsValue(name.ToString(), value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string name, Enum value)
		{
			return AppendNameOpValue(name, '=', value);
		}

		/// <remarks>example: "t.foo = 'string'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string parentName, Enum name, Enum value)
		{
			return AppendNameEqualsValue(parentName, name.ToString(), value);
		}

		/// <remarks>example: "baz.foo = 'string'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string parentName, string name, Enum value)
		{
			return AppendNameOpValue(parentName, name, '=', value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(Enum name, int value)
		{
			return AppendNameEqualsValue(name.ToString(), value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string name, int value)
		{
			return AppendNameOpValue(name, '=', value);
		}

		/// <remarks>example: "t.foo = 'string'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string parentName, Enum name, int value)
		{
			return AppendNameEqualsValue(parentName, name.ToString(), value);
		}

		/// <remarks>example: "baz.foo = 'string'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string parentName, string name, int value)
		{
			return AppendNameOpValue(parentName, name, '=', value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(Enum name, double value)
		{
			return AppendNameEqualsValue(name.ToString(), value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string name, double value)
		{
			return AppendNameOpValue(name, '=', value);
		}

		/// <remarks>example: "t.foo = 'string'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string parentName, Enum name, double value)
		{
			return AppendNameEqualsValue(parentName, name.ToString(), value);
		}

		/// <remarks>example: "baz.foo = 'string'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string parentName, string name, double value)
		{
			return AppendNameOpValue(parentName, name, '=', value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(Enum name, DateTime value)
		{
			return AppendNameEqualsValue(name.ToString(), value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string name, DateTime value)
		{
			return AppendNameOpValue(name, '=', value);
		}

		/// <remarks>example: "t.foo = 'string'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string parentName, Enum name, DateTime value)
		{
			return AppendNameEqualsValue(parentName, name.ToString(), value);
		}

		/// <remarks>example: "baz.foo = 'string'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameEqualsValue(string parentName, string name, DateTime value)
		{
			return AppendNameOpValue(parentName, name, '=', value);
		}

		/// <remarks>example: "foo = 0xAB000001" or "bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendNameEqualsValue(Enum name, IEnumerable<byte> value)
		{
			return AppendNameEqualsValue(name.ToString(), value);
		}

		/// <remarks>example: "foo = 0xAB000001" or "bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendNameEqualsValue(string name, IEnumerable<byte> value)
		{
			return AppendNameOpValue(name, '=', value);
		}

		/// <remarks>example: "t.foo = 0xAB000001" or "t.bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendNameEqualsValue(string parentName, Enum name, IEnumerable<byte> value)
		{
			return AppendNameEqualsValue(parentName, name.ToString(), value);
		}

		/// <remarks>example: "baz.foo = 0xAB000001" or "baz.bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendNameEqualsValue(string parentName, string name, IEnumerable<byte> value)
		{
			return AppendNameOpValue(parentName, name, '=', value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(Enum name, bool value)
		{
			AppendAnd();
			return AppendNameEqualsValue(name, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string name, bool value)
		{
			AppendAnd();
			return AppendNameEqualsValue(name, value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string parentName, Enum name, bool value)
		{
			AppendAnd();
			return AppendNameEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string parentName, string name, bool value)
		{
			AppendAnd();
			return AppendNameEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(Enum name, char value)
		{
			AppendAnd();
			return AppendNameEqualsValue(name, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string name, char value)
		{
			AppendAnd();
			return AppendNameEqualsValue(name, value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string parentName, Enum name, char value)
		{
			AppendAnd();
			return AppendNameEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string parentName, string name, char value)
		{
			AppendAnd();
			return AppendNameEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(Enum name, string value)
		{
			AppendAnd();
			return AppendNameEqualsValue(name, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string name, string value)
		{
			AppendAnd();
			return AppendNameEqualsValue(name, value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string parentName, Enum name, string value)
		{
			AppendAnd();
			return AppendNameEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string parentName, string name, string value)
		{
			AppendAnd();
			return AppendNameEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(Enum name, Enum value)
		{
			AppendAnd();
			return AppendNameEqualsValue(name, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string name, Enum value)
		{
			AppendAnd();
			return AppendNameEqualsValue(name, value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string parentName, Enum name, Enum value)
		{
			AppendAnd();
			return AppendNameEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string parentName, string name, Enum value)
		{
			AppendAnd();
			return AppendNameEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(Enum name, int value)
		{
			AppendAnd();
			return AppendNameEqualsValue(name, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string name, int value)
		{
			AppendAnd();
			return AppendNameEqualsValue(name, value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string parentName, Enum name, int value)
		{
			AppendAnd();
			return AppendNameEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string parentName, string name, int value)
		{
			AppendAnd();
			return AppendNameEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(Enum name, double value)
		{
			AppendAnd();
			return AppendNameEqualsValue(name, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string name, double value)
		{
			AppendAnd();
			return AppendNameEqualsValue(name, value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string parentName, Enum name, double value)
		{
			AppendAnd();
			return AppendNameEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string parentName, string name, double value)
		{
			AppendAnd();
			return AppendNameEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(Enum name, DateTime value)
		{
			AppendAnd();
			return AppendNameEqualsValue(name, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string name, DateTime value)
		{
			AppendAnd();
			return AppendNameEqualsValue(name, value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string parentName, Enum name, DateTime value)
		{
			AppendAnd();
			return AppendNameEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string parentName, string name, DateTime value)
		{
			AppendAnd();
			return AppendNameEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND foo = 0xAB000001" or " AND bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(Enum name, IEnumerable<byte> value)
		{
			AppendAnd();
			return AppendNameEqualsValue(name, value);
		}

		/// <remarks>example: " AND foo = 0xAB000001" or " AND bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string name, IEnumerable<byte> value)
		{
			AppendAnd();
			return AppendNameEqualsValue(name, value);
		}

		/// <remarks>example: " AND t.foo = 0xAB000001" or " AND t.bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string parentName, Enum name, IEnumerable<byte> value)
		{
			AppendAnd();
			return AppendNameEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND baz.foo = 0xAB000001" or " AND baz.bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendAndNameEqualsValue(string parentName, string name, IEnumerable<byte> value)
		{
			AppendAnd();
			return AppendNameEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND foo <> 'string'" or " AND bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(Enum name, bool value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(name, value);
		}

		/// <remarks>example: " AND foo <> 'string'" or " AND bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string name, bool value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(name, value);
		}

		/// <remarks>example: " AND t.foo <> 'string'" or " AND t.bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string parentName, Enum name, bool value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND baz.foo <> 'string'" or " AND baz.bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string parentName, string name, bool value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND foo <> 'string'" or " AND bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(Enum name, char value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(name, value);
		}

		/// <remarks>example: " AND foo <> 'string'" or " AND bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string name, char value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(name, value);
		}

		/// <remarks>example: " AND t.foo <> 'string'" or " AND t.bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string parentName, Enum name, char value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND baz.foo <> 'string'" or " AND baz.bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string parentName, string name, char value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND foo <> 'string'" or " AND bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(Enum name, string value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(name, value);
		}

		/// <remarks>example: " AND foo <> 'string'" or " AND bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string name, string value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(name, value);
		}

		/// <remarks>example: " AND t.foo <> 'string'" or " AND t.bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string parentName, Enum name, string value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND baz.foo <> 'string'" or " AND baz.bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string parentName, string name, string value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND foo <> 'string'" or " AND bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(Enum name, Enum value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(name, value);
		}

		/// <remarks>example: " AND foo <> 'string'" or " AND bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string name, Enum value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(name, value);
		}

		/// <remarks>example: " AND t.foo <> 'string'" or " AND t.bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string parentName, Enum name, Enum value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND baz.foo <> 'string'" or " AND baz.bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string parentName, string name, Enum value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND foo <> 'string'" or " AND bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(Enum name, int value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(name, value);
		}

		/// <remarks>example: " AND foo <> 'string'" or " AND bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string name, int value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(name, value);
		}

		/// <remarks>example: " AND t.foo <> 'string'" or " AND t.bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string parentName, Enum name, int value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND baz.foo <> 'string'" or " AND baz.bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string parentName, string name, int value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND foo <> 'string'" or " AND bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(Enum name, double value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(name, value);
		}

		/// <remarks>example: " AND foo <> 'string'" or " AND bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string name, double value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(name, value);
		}

		/// <remarks>example: " AND t.foo <> 'string'" or " AND t.bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string parentName, Enum name, double value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND baz.foo <> 'string'" or " AND baz.bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string parentName, string name, double value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND foo <> 'string'" or " AND bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(Enum name, DateTime value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(name, value);
		}

		/// <remarks>example: " AND foo <> 'string'" or " AND bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string name, DateTime value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(name, value);
		}

		/// <remarks>example: " AND t.foo <> 'string'" or " AND t.bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string parentName, Enum name, DateTime value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND baz.foo <> 'string'" or " AND baz.bar <> 1234"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string parentName, string name, DateTime value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND foo <> 0xAB000001" or " AND bar <> 0x00000000000000"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(Enum name, IEnumerable<byte> value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(name, value);
		}

		/// <remarks>example: " AND foo <> 0xAB000001" or " AND bar <> 0x00000000000000"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string name, IEnumerable<byte> value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(name, value);
		}

		/// <remarks>example: " AND t.foo <> 0xAB000001" or " AND t.bar <> 0x00000000000000"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string parentName, Enum name, IEnumerable<byte> value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(parentName, name, value);
		}

		/// <remarks>example: " AND baz.foo <> 0xAB000001" or " AND baz.bar <> 0x00000000000000"</remarks>
		public SqlBuilder AppendAndNameNotEqualsValue(string parentName, string name, IEnumerable<byte> value)
		{
			AppendAnd();
			return AppendNameNotEqualsValue(parentName, name, value);
		}

		/// <remarks>example: "foo <> 'string'" or "bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(Enum name, bool value)
		{
			return AppendNameNotEqualsValue(name.ToString(), value);
		}

		/// <remarks>example: "foo <> 'string'" or "bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string name, bool value)
		{
			return AppendNameOpValue(name, "<>", value);
		}

		/// <remarks>example: "t.foo <> 'string'" or "t.bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string parentName, Enum name, bool value)
		{
			return AppendNameNotEqualsValue(parentName, name.ToString(), value);
		}

		/// <remarks>example: "baz.foo <> 'string'" or "baz.bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string parentName, string name, bool value)
		{
			return AppendNameOpValue(parentName, name, "<>", value);
		}

		/// <remarks>example: "foo <> 'str'" or "bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(Enum name, char value)
		{
			return AppendNameNotEqualsValue(name.ToString(), value);
		}

		/// <remarks>example: "foo <> 'str'" or "bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string name, char value)
		{
			return AppendNameOpValue(name, "<>", value);
		}

		/// <remarks>example: "t.foo <> 'str'" or "t.bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string parentName, Enum name, char value)
		{
			return AppendNameNotEqualsValue(parentName, name.ToString(), value);
		}

		/// <remarks>example: "baz.foo <> 'str'" or "baz.bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string parentName, string name, char value)
		{
			return AppendNameOpValue(parentName, name, "<>", value);
		}

		/// <remarks>example: "foo <> 'string'" or "bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(Enum name, string value)
		{
			return AppendNameNotEqualsValue(name.ToString(), value);
		}

		/// <remarks>example: "foo <> 'string'" or "bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string name, string value)
		{
			return AppendNameOpValue(name, "<>", value);
		}

		/// <remarks>example: "t.foo <> 'string'" or "t.bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string parentName, Enum name, string value)
		{
			return AppendNameNotEqualsValue(parentName, name.ToString(), value);
		}

		/// <remarks>example: "baz.foo <> 'string'" or "baz.bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string parentName, string name, string value)
		{
			return AppendNameOpValue(parentName, name, "<>", value);
		}

		/// <remarks>example: "foo <> 'string'" or "bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(Enum name, Enum value)
		{
			return AppendNameNotEqualsValue(name.ToString(), value);
		}

		/// <remarks>example: "foo <> 'string'" or "bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string name, Enum value)
		{
			return AppendNameOpValue(name, "<>", value);
		}

		/// <remarks>example: "t.foo <> 'string'" or "t.bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string parentName, Enum name, Enum value)
		{
			return AppendNameNotEqualsValue(parentName, name.ToString(), value);
		}

		/// <remarks>example: "baz.foo <> 'string'" or "baz.bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string parentName, string name, Enum value)
		{
			return AppendNameOpValue(parentName, name, "<>", value);
		}

		/// <remarks>example: "foo <> 'string'" or "bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(Enum name, int value)
		{
			return AppendNameNotEqualsValue(name.ToString(), value);
		}

		/// <remarks>example: "foo <> 'string'" or "bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string name, int value)
		{
			return AppendNameOpValue(name, "<>", value);
		}

		/// <remarks>example: "t.foo <> 'string'" or "t.bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string parentName, Enum name, int value)
		{
			return AppendNameNotEqualsValue(parentName, name.ToString(), value);
		}

		/// <remarks>example: "baz.foo <> 'string'" or "baz.bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string parentName, string name, int value)
		{
			return AppendNameOpValue(parentName, name, "<>", value);
		}

		/// <remarks>example: "foo <> 'string'" or "bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(Enum name, double value)
		{
			return AppendNameNotEqualsValue(name.ToString(), value);
		}

		/// <remarks>example: "foo <> 'string'" or "bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string name, double value)
		{
			return AppendNameOpValue(name, "<>", value);
		}

		/// <remarks>example: "t.foo <> 'string'" or "t.bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string parentName, Enum name, double value)
		{
			return AppendNameNotEqualsValue(parentName, name.ToString(), value);
		}

		/// <remarks>example: "baz.foo <> 'string'" or "baz.bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string parentName, string name, double value)
		{
			return AppendNameOpValue(parentName, name, "<>", value);
		}

		/// <remarks>example: "foo <> 'string'" or "bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(Enum name, DateTime value)
		{
			return AppendNameNotEqualsValue(name.ToString(), value);
		}

		/// <remarks>example: "foo <> 'string'" or "bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string name, DateTime value)
		{
			return AppendNameOpValue(name, "<>", value);
		}

		/// <remarks>example: "t.foo <> 'string'" or "t.bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string parentName, Enum name, DateTime value)
		{
			return AppendNameNotEqualsValue(parentName, name.ToString(), value);
		}

		/// <remarks>example: "baz.foo <> 'string'" or "baz.bar <> 1234"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string parentName, string name, DateTime value)
		{
			return AppendNameOpValue(parentName, name, "<>", value);
		}

		/// <remarks>example: "foo <> 0xAB000001" or "bar <> 0x00000000000000"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(Enum name, IEnumerable<byte> value)
		{
			return AppendNameNotEqualsValue(name.ToString(), value);
		}

		/// <remarks>example: "foo <> 0xAB000001" or "bar <> 0x00000000000000"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string name, IEnumerable<byte> value)
		{
			return AppendNameOpValue(name, "<>", value);
		}

		/// <remarks>example: "t.foo <> 0xAB000001" or "t.bar <> 0x00000000000000"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string parentName, Enum name, IEnumerable<byte> value)
		{
			return AppendNameNotEqualsValue(parentName, name.ToString(), value);
		}

		/// <remarks>example: "baz.foo <> 0xAB000001" or "baz.bar <> 0x00000000000000"</remarks>
		public SqlBuilder AppendNameNotEqualsValue(string parentName, string name, IEnumerable<byte> value)
		{
			return AppendNameOpValue(parentName, name, "<>", value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(Enum name, char op, bool value)
		{
			return AppendNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string name, char op, bool value)
		{
			AppendNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "t.foo = 'string'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, Enum name, char op, bool value)
		{
			return AppendNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: "baz.foo = 'string'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, string name, char op, bool value)
		{
			AppendNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(Enum name, string op, bool value)
		{
			return AppendNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string name, string op, bool value)
		{
			AppendNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "t.foo = 'string'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, Enum name, string op, bool value)
		{
			return AppendNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: "baz.foo = 'string'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, string name, string op, bool value)
		{
			AppendNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "foo = 'str'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(Enum name, char op, char value)
		{
			return AppendNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: "foo = 'str'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string name, char op, char value)
		{
			AppendNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "t.foo = 'str'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, Enum name, char op, char value)
		{
			return AppendNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: "baz.foo = 'str'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, string name, char op, char value)
		{
			AppendNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(Enum name, string op, char value)
		{
			return AppendNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string name, string op, char value)
		{
			AppendNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "t.foo = 'string'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, Enum name, string op, char value)
		{
			return AppendNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: "baz.foo = 'string'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, string name, string op, char value)
		{
			AppendNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(Enum name, char op, string value)
		{
			return AppendNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string name, char op, string value)
		{
			AppendNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "t.foo = 'string'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, Enum name, char op, string value)
		{
			return AppendNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: "baz.foo = 'string'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, string name, char op, string value)
		{
			AppendNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(Enum name, string op, string value)
		{
			return AppendNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string name, string op, string value)
		{
			AppendNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "t.foo = 'string'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, Enum name, string op, string value)
		{
			return AppendNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: "baz.foo = 'string'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, string name, string op, string value)
		{
			AppendNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(Enum name, char op, Enum value)
		{
			return AppendNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string name, char op, Enum value)
		{
			AppendNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "t.foo = 'string'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, Enum name, char op, Enum value)
		{
			return AppendNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: "baz.foo = 'string'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, string name, char op, Enum value)
		{
			AppendNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(Enum name, string op, Enum value)
		{
			return AppendNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string name, string op, Enum value)
		{
			AppendNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "t.foo = 'string'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, Enum name, string op, Enum value)
		{
			return AppendNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: "baz.foo = 'string'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, string name, string op, Enum value)
		{
			AppendNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(Enum name, char op, int value)
		{
			return AppendNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string name, char op, int value)
		{
			AppendNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "t.foo = 'string'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, Enum name, char op, int value)
		{
			return AppendNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: "baz.foo = 'string'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, string name, char op, int value)
		{
			AppendNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(Enum name, string op, int value)
		{
			return AppendNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string name, string op, int value)
		{
			AppendNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "t.foo = 'string'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, Enum name, string op, int value)
		{
			return AppendNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: "baz.foo = 'string'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, string name, string op, int value)
		{
			AppendNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(Enum name, char op, double value)
		{
			return AppendNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string name, char op, double value)
		{
			AppendNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "t.foo = 'string'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, Enum name, char op, double value)
		{
			return AppendNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: "baz.foo = 'string'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, string name, char op, double value)
		{
			AppendNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(Enum name, string op, double value)
		{
			return AppendNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string name, string op, double value)
		{
			AppendNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "t.foo = 'string'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, Enum name, string op, double value)
		{
			return AppendNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: "baz.foo = 'string'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, string name, string op, double value)
		{
			AppendNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(Enum name, char op, DateTime value)
		{
			return AppendNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string name, char op, DateTime value)
		{
			AppendNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "t.foo = 'string'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, Enum name, char op, DateTime value)
		{
			return AppendNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: "baz.foo = 'string'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, string name, char op, DateTime value)
		{
			AppendNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(Enum name, string op, DateTime value)
		{
			return AppendNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: "foo = 'string'" or "bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string name, string op, DateTime value)
		{
			AppendNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "t.foo = 'string'" or "t.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, Enum name, string op, DateTime value)
		{
			return AppendNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: "baz.foo = 'string'" or "baz.bar = 1234"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, string name, string op, DateTime value)
		{
			AppendNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "foo = 0xAB000001" or "bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendNameOpValue(Enum name, char op, IEnumerable<byte> value)
		{
			return AppendNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: "foo = 0xAB000001" or "bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendNameOpValue(string name, char op, IEnumerable<byte> value)
		{
			AppendNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "t.foo = 0xAB000001" or "t.bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, Enum name, char op, IEnumerable<byte> value)
		{
			return AppendNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: "baz.foo = 0xAB000001" or "baz.bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, string name, char op, IEnumerable<byte> value)
		{
			AppendNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "foo = 0xAB000001" or "bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendNameOpValue(Enum name, string op, IEnumerable<byte> value)
		{
			return AppendNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: "foo = 0xAB000001" or "bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendNameOpValue(string name, string op, IEnumerable<byte> value)
		{
			AppendNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: "t.foo = 0xAB000001" or "t.bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, Enum name, string op, IEnumerable<byte> value)
		{
			return AppendNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: "baz.foo = 0xAB000001" or "baz.bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendNameOpValue(string parentName, string name, string op, IEnumerable<byte> value)
		{
			AppendNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <summary>
		/// The operator is appended with no surrounding spaces, so "=" and 5 give "[foo]=5".
		/// Callers that want spaces must put them inside op.
		/// </summary>
		SqlBuilder AppendNameOp(string name, char op)
		{
			AppendName(name);
			return Append(op);
		}

		SqlBuilder AppendNameOp(string name, string op)
		{
			AppendName(name);
			return Append(op);
		}

		SqlBuilder AppendNameOp(string parentName, string name, char op)
		{
			AppendName(parentName, name);
			return Append(op);
		}

		SqlBuilder AppendNameOp(string parentName, string name, string op)
		{
			AppendName(parentName, name);
			return Append(op);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(Enum name, char op, bool value)
		{
			return AppendAndNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string name, char op, bool value)
		{
			AppendAndNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, Enum name, char op, bool value)
		{
			return AppendAndNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, string name, char op, bool value)
		{
			AppendAndNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(Enum name, string op, bool value)
		{
			return AppendAndNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string name, string op, bool value)
		{
			AppendAndNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, Enum name, string op, bool value)
		{
			return AppendAndNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, string name, string op, bool value)
		{
			AppendAndNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND foo = 'str'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(Enum name, char op, char value)
		{
			return AppendAndNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: " AND foo = 'str'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string name, char op, char value)
		{
			AppendAndNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND t.foo = 'str'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, Enum name, char op, char value)
		{
			return AppendAndNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: " AND baz.foo = 'str'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, string name, char op, char value)
		{
			AppendAndNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(Enum name, string op, char value)
		{
			return AppendAndNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string name, string op, char value)
		{
			AppendAndNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, Enum name, string op, char value)
		{
			return AppendAndNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, string name, string op, char value)
		{
			AppendAndNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(Enum name, char op, string value)
		{
			return AppendAndNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string name, char op, string value)
		{
			AppendAndNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, Enum name, char op, string value)
		{
			return AppendAndNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, string name, char op, string value)
		{
			AppendAndNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(Enum name, string op, string value)
		{
			return AppendAndNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string name, string op, string value)
		{
			AppendAndNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, Enum name, string op, string value)
		{
			return AppendAndNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, string name, string op, string value)
		{
			AppendAndNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(Enum name, char op, Enum value)
		{
			return AppendAndNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string name, char op, Enum value)
		{
			AppendAndNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, Enum name, char op, Enum value)
		{
			return AppendAndNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, string name, char op, Enum value)
		{
			AppendAndNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(Enum name, string op, Enum value)
		{
			return AppendAndNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string name, string op, Enum value)
		{
			AppendAndNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, Enum name, string op, Enum value)
		{
			return AppendAndNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, string name, string op, Enum value)
		{
			AppendAndNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(Enum name, char op, int value)
		{
			return AppendAndNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string name, char op, int value)
		{
			AppendAndNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, Enum name, char op, int value)
		{
			return AppendAndNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, string name, char op, int value)
		{
			AppendAndNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(Enum name, string op, int value)
		{
			return AppendAndNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string name, string op, int value)
		{
			AppendAndNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, Enum name, string op, int value)
		{
			return AppendAndNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, string name, string op, int value)
		{
			AppendAndNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(Enum name, char op, double value)
		{
			return AppendAndNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string name, char op, double value)
		{
			AppendAndNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, Enum name, char op, double value)
		{
			return AppendAndNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, string name, char op, double value)
		{
			AppendAndNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(Enum name, string op, double value)
		{
			return AppendAndNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string name, string op, double value)
		{
			AppendAndNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, Enum name, string op, double value)
		{
			return AppendAndNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, string name, string op, double value)
		{
			AppendAndNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(Enum name, char op, DateTime value)
		{
			return AppendAndNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string name, char op, DateTime value)
		{
			AppendAndNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, Enum name, char op, DateTime value)
		{
			return AppendAndNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, string name, char op, DateTime value)
		{
			AppendAndNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(Enum name, string op, DateTime value)
		{
			return AppendAndNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: " AND foo = 'string'" or " AND bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string name, string op, DateTime value)
		{
			AppendAndNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND t.foo = 'string'" or " AND t.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, Enum name, string op, DateTime value)
		{
			return AppendAndNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: " AND baz.foo = 'string'" or " AND baz.bar = 1234"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, string name, string op, DateTime value)
		{
			AppendAndNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND foo = 0xAB000001" or " AND bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendAndNameOpValue(Enum name, char op, IEnumerable<byte> value)
		{
			return AppendAndNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: " AND foo = 0xAB000001" or " AND bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendAndNameOpValue(string name, char op, IEnumerable<byte> value)
		{
			AppendAndNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND t.foo = 0xAB000001" or " AND t.bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, Enum name, char op, IEnumerable<byte> value)
		{
			return AppendAndNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: " AND baz.foo = 0xAB000001" or " AND baz.bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, string name, char op, IEnumerable<byte> value)
		{
			AppendAndNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND foo = 0xAB000001" or " AND bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendAndNameOpValue(Enum name, string op, IEnumerable<byte> value)
		{
			return AppendAndNameOpValue(name.ToString(), op, value);
		}

		/// <remarks>example: " AND foo = 0xAB000001" or " AND bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendAndNameOpValue(string name, string op, IEnumerable<byte> value)
		{
			AppendAndNameOp(name, op);
			return AppendValue(value);
		}

		/// <remarks>example: " AND t.foo = 0xAB000001" or " AND t.bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, Enum name, string op, IEnumerable<byte> value)
		{
			return AppendAndNameOpValue(parentName, name.ToString(), op, value);
		}

		/// <remarks>example: " AND baz.foo = 0xAB000001" or " AND baz.bar = 0x00000000000000"</remarks>
		public SqlBuilder AppendAndNameOpValue(string parentName, string name, string op, IEnumerable<byte> value)
		{
			AppendAndNameOp(parentName, name, op);
			return AppendValue(value);
		}

		/// <summary>
		/// AND is written first, with a space on each side, so the caller must already have a
		/// preceding term in the buffer.
		/// </summary>
		SqlBuilder AppendAndNameOp(string name, char op)
		{
			AppendAnd();
			AppendName(name);
			return Append(op);
		}

		SqlBuilder AppendAndNameOp(string name, string op)
		{
			AppendAnd();
			AppendName(name);
			return Append(op);
		}

		SqlBuilder AppendAndNameOp(string parentName, string name, char op)
		{
			AppendAnd();
			AppendName(parentName, name);
			return Append(op);
		}

		SqlBuilder AppendAndNameOp(string parentName, string name, string op)
		{
			AppendAnd();
			AppendName(parentName, name);
			return Append(op);
		}

		/// <remarks>example: "foo IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendNameIn(Enum name, IEnumerable<int> values)
		{
			return AppendNameInOrNotIn(name, true, values);
		}

		/// <remarks>example: "foo IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendNameIn(string name, IEnumerable<int> values)
		{
			return AppendNameInOrNotIn(name, true, values);
		}

		/// <remarks>example: "t.foo IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendNameIn(string parentName, Enum name, IEnumerable<int> values)
		{
			return AppendNameIn(parentName, name.ToString(), values);
		}

		/// <remarks>example: "baz.foo IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendNameIn(string parentName, string name, IEnumerable<int> values)
		{
			return AppendNameInOrNotIn(parentName, name, true, values);
		}

		/// <remarks>example: " AND foo IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendAndNameIn(Enum name, IEnumerable<int> values)
		{
			AppendAnd();
			return AppendNameIn(name, values);
		}

		/// <remarks>example: " AND foo IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendAndNameIn(string name, IEnumerable<int> values)
		{
			AppendAnd();
			return AppendNameIn(name, values);
		}

		/// <remarks>example: " AND t.foo IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendAndNameIn(string parentName, Enum name, IEnumerable<int> values)
		{
			AppendAnd();
			return AppendNameIn(parentName, name, values);
		}

		/// <remarks>example: " AND baz.foo IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendAndNameIn(string parentName, string name, IEnumerable<int> values)
		{
			AppendAnd();
			return AppendNameIn(parentName, name, values);
		}

		/// <remarks>example: "foo NOT IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendNameNotIn(Enum name, IEnumerable<int> values)
		{
			return AppendNameInOrNotIn(name, false, values);
		}

		/// <remarks>example: "foo NOT IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendNameNotIn(string name, IEnumerable<int> values)
		{
			return AppendNameInOrNotIn(name, false, values);
		}

		/// <remarks>example: "t.foo NOT IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendNameNotIn(string parentName, Enum name, IEnumerable<int> values)
		{
			return AppendNameNotIn(parentName, name.ToString(), values);
		}

		/// <remarks>example: "baz.foo NOT IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendNameNotIn(string parentName, string name, IEnumerable<int> values)
		{
			return AppendNameInOrNotIn(parentName, name, false, values);
		}

		/// <remarks>example: " AND foo NOT IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendAndNameNotIn(Enum name, IEnumerable<int> values)
		{
			AppendAnd();
			return AppendNameNotIn(name, values);
		}

		/// <remarks>example: " AND foo NOT IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendAndNameNotIn(string name, IEnumerable<int> values)
		{
			AppendAnd();
			return AppendNameNotIn(name, values);
		}

		/// <remarks>example: " AND t.foo NOT IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendAndNameNotIn(string parentName, Enum name, IEnumerable<int> values)
		{
			AppendAnd();
			return AppendNameNotIn(parentName, name, values);
		}

		/// <remarks>example: " AND baz.foo NOT IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendAndNameNotIn(string parentName, string name, IEnumerable<int> values)
		{
			AppendAnd();
			return AppendNameNotIn(parentName, name, values);
		}

		/// <remarks>example: "foo IN (1, 2, 3, 4)" or "foo NOT IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendNameInOrNotIn(Enum name, bool isIn, IEnumerable<int> values)
		{
			// The Enum-name form passes false for skipNameBrackets, so the name is bracketed. The
			// string-name form below passes true and writes its name unbracketed.
			return AppendNameInOrNotIn(null, name.ToString(), false, isIn, values, AppendValue);
		}

		/// <remarks>example: "foo IN (1, 2, 3, 4)" or "foo NOT IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendNameInOrNotIn(string name, bool isIn, IEnumerable<int> values)
		{
			return AppendNameInOrNotIn(null, name, true, isIn, values, AppendValue);
		}

		/// <remarks>example: "t.foo IN (1, 2, 3, 4)" or "t.foo NOT IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendNameInOrNotIn(string parentName, Enum name, bool isIn, IEnumerable<int> values)
		{
			return AppendNameInOrNotIn(parentName, name.ToString(), isIn, values);
		}

		/// <remarks>example: "baz.foo IN (1, 2, 3, 4)" or "baz.foo NOT IN (1, 2, 3, 4)"</remarks>
		public SqlBuilder AppendNameInOrNotIn(string parentName, string name, bool isIn, IEnumerable<int> values)
		{
			// A two-part IN requires a parent name. An empty parent is rejected here rather than
			// silently writing a one-part name.
			if (string.IsNullOrEmpty(parentName))
				throw new ArgumentNullException(nameof(parentName));
			return AppendNameInOrNotIn(parentName, name, false, isIn, values, AppendValue);
		}

		/// <remarks>example: "foo IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendNameIn(Enum name, IEnumerable<string> values)
		{
			return AppendNameInOrNotIn(name, true, values);
		}

		/// <remarks>example: "foo IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendNameIn(string name, IEnumerable<string> values)
		{
			return AppendNameInOrNotIn(name, true, values);
		}

		/// <remarks>example: "t.foo IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendNameIn(string parentName, Enum name, IEnumerable<string> values)
		{
			return AppendNameIn(parentName, name.ToString(), values);
		}

		/// <remarks>example: "baz.foo IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendNameIn(string parentName, string name, IEnumerable<string> values)
		{
			return AppendNameInOrNotIn(parentName, name, true, values);
		}

		/// <remarks>example: " AND foo IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendAndNameIn(Enum name, IEnumerable<string> values)
		{
			AppendAnd();
			return AppendNameIn(name, values);
		}

		/// <remarks>example: " AND foo IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendAndNameIn(string name, IEnumerable<string> values)
		{
			AppendAnd();
			return AppendNameIn(name, values);
		}

		/// <remarks>example: " AND t.foo IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendAndNameIn(string parentName, Enum name, IEnumerable<string> values)
		{
			AppendAnd();
			return AppendNameIn(parentName, name, values);
		}

		/// <remarks>example: " AND baz.foo IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendAndNameIn(string parentName, string name, IEnumerable<string> values)
		{
			AppendAnd();
			return AppendNameIn(parentName, name, values);
		}

		/// <remarks>example: "foo NOT IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendNameNotIn(Enum name, IEnumerable<string> values)
		{
			return AppendNameInOrNotIn(name, false, values);
		}

		/// <remarks>example: "foo NOT IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendNameNotIn(string name, IEnumerable<string> values)
		{
			return AppendNameInOrNotIn(name, false, values);
		}

		/// <remarks>example: "t.foo NOT IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendNameNotIn(string parentName, Enum name, IEnumerable<string> values)
		{
			return AppendNameNotIn(parentName, name.ToString(), values);
		}

		/// <remarks>example: "baz.foo NOT IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendNameNotIn(string parentName, string name, IEnumerable<string> values)
		{
			return AppendNameInOrNotIn(parentName, name, false, values);
		}

		/// <remarks>example: " AND foo NOT IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendAndNameNotIn(Enum name, IEnumerable<string> values)
		{
			AppendAnd();
			return AppendNameNotIn(name, values);
		}

		/// <remarks>example: " AND foo NOT IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendAndNameNotIn(string name, IEnumerable<string> values)
		{
			AppendAnd();
			return AppendNameNotIn(name, values);
		}

		/// <remarks>example: " AND t.foo NOT IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendAndNameNotIn(string parentName, Enum name, IEnumerable<string> values)
		{
			AppendAnd();
			return AppendNameNotIn(parentName, name, values);
		}

		/// <remarks>example: " AND baz.foo NOT IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendAndNameNotIn(string parentName, string name, IEnumerable<string> values)
		{
			AppendAnd();
			return AppendNameNotIn(parentName, name, values);
		}

		/// <remarks>example: "foo IN ('one', 'two', 'three')" or "foo NOT IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendNameInOrNotIn(Enum name, bool isIn, IEnumerable<string> values)
		{
			return AppendNameInOrNotIn(null, name.ToString(), false, isIn, values, AppendValue);
		}

		/// <remarks>example: "foo IN ('one', 'two', 'three')" or "foo NOT IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendNameInOrNotIn(string name, bool isIn, IEnumerable<string> values)
		{
			return AppendNameInOrNotIn(null, name, true, isIn, values, AppendValue);
		}

		/// <remarks>example: "t.foo IN ('one', 'two', 'three')" or "t.foo NOT IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendNameInOrNotIn(string parentName, Enum name, bool isIn, IEnumerable<string> values)
		{
			return AppendNameInOrNotIn(parentName, name.ToString(), isIn, values);
		}

		/// <remarks>example: "baz.foo IN ('one', 'two', 'three')" or "baz.foo NOT IN ('one', 'two', 'three')"</remarks>
		public SqlBuilder AppendNameInOrNotIn(string parentName, string name, bool isIn, IEnumerable<string> values)
		{
			if (string.IsNullOrEmpty(parentName))
				throw new ArgumentNullException(nameof(parentName));
			return AppendNameInOrNotIn(parentName, name, false, isIn, values, AppendValue);
		}

		/// <remarks>example: "foo IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendNameIn<T>(Enum name, IEnumerable<T> values) where T : Enum
		{
			return AppendNameInOrNotIn(name, true, values);
		}

		/// <remarks>example: "foo IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendNameIn<T>(string name, IEnumerable<T> values) where T : Enum
		{
			return AppendNameInOrNotIn(name, true, values);
		}

		/// <remarks>example: "t.foo IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendNameIn<T>(string parentName, Enum name, IEnumerable<T> values) where T : Enum
		{
			return AppendNameIn(parentName, name.ToString(), values);
		}

		/// <remarks>example: "baz.foo IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendNameIn<T>(string parentName, string name, IEnumerable<T> values) where T : Enum
		{
			return AppendNameInOrNotIn(parentName, name, true, values);
		}

		/// <remarks>example: " AND foo IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendAndNameIn<T>(Enum name, IEnumerable<T> values) where T : Enum
		{
			AppendAnd();
			return AppendNameIn(name, values);
		}

		/// <remarks>example: " AND foo IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendAndNameIn<T>(string name, IEnumerable<T> values) where T : Enum
		{
			AppendAnd();
			return AppendNameIn(name, values);
		}

		/// <remarks>example: " AND t.foo IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendAndNameIn<T>(string parentName, Enum name, IEnumerable<T> values) where T : Enum
		{
			AppendAnd();
			return AppendNameIn(parentName, name, values);
		}

		/// <remarks>example: " AND baz.foo IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendAndNameIn<T>(string parentName, string name, IEnumerable<T> values) where T : Enum
		{
			AppendAnd();
			return AppendNameIn(parentName, name, values);
		}

		/// <remarks>example: "foo NOT IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendNameNotIn<T>(Enum name, IEnumerable<T> values) where T : Enum
		{
			return AppendNameInOrNotIn(name, false, values);
		}

		/// <remarks>example: "foo NOT IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendNameNotIn<T>(string name, IEnumerable<T> values) where T : Enum
		{
			return AppendNameInOrNotIn(name, false, values);
		}

		/// <remarks>example: "t.foo NOT IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendNameNotIn<T>(string parentName, Enum name, IEnumerable<T> values) where T : Enum
		{
			return AppendNameNotIn(parentName, name.ToString(), values);
		}

		/// <remarks>example: "baz.foo NOT IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendNameNotIn<T>(string parentName, string name, IEnumerable<T> values) where T : Enum
		{
			return AppendNameInOrNotIn(parentName, name, false, values);
		}

		/// <remarks>example: " AND foo NOT IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendAndNameNotIn<T>(Enum name, IEnumerable<T> values) where T : Enum
		{
			AppendAnd();
			return AppendNameNotIn(name, values);
		}

		/// <remarks>example: " AND foo NOT IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendAndNameNotIn<T>(string name, IEnumerable<T> values) where T : Enum
		{
			AppendAnd();
			return AppendNameNotIn(name, values);
		}

		/// <remarks>example: " AND t.foo NOT IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendAndNameNotIn<T>(string parentName, Enum name, IEnumerable<T> values) where T : Enum
		{
			AppendAnd();
			return AppendNameNotIn(parentName, name, values);
		}

		/// <remarks>example: " AND baz.foo NOT IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendAndNameNotIn<T>(string parentName, string name, IEnumerable<T> values) where T : Enum
		{
			AppendAnd();
			return AppendNameNotIn(parentName, name, values);
		}

		/// <remarks>example: "foo IN (1, 2, 3)" or "foo NOT IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendNameInOrNotIn<T>(Enum name, bool isIn, IEnumerable<T> values) where T : Enum
		{
			// The lambda sends each element to the generic enum overload, which writes its int
			// value.
			return AppendNameInOrNotIn(null, name.ToString(), false, isIn, values, value => AppendValue(value));
		}

		/// <remarks>example: "foo IN (1, 2, 3)" or "foo NOT IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendNameInOrNotIn<T>(string name, bool isIn, IEnumerable<T> values) where T : Enum
		{
			return AppendNameInOrNotIn(null, name, true, isIn, values, value => AppendValue(value));
		}

		/// <remarks>example: "t.foo IN (1, 2, 3)" or "t.foo NOT IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendNameInOrNotIn<T>(string parentName, Enum name, bool isIn, IEnumerable<T> values) where T : Enum
		{
			return AppendNameInOrNotIn(parentName, name.ToString(), isIn, values);
		}

		/// <remarks>example: "baz.foo IN (1, 2, 3)" or "baz.foo NOT IN (1, 2, 3)"</remarks>
		public SqlBuilder AppendNameInOrNotIn<T>(string parentName, string name, bool isIn, IEnumerable<T> values) where T : Enum
		{
			if (string.IsNullOrEmpty(parentName))
				throw new ArgumentNullException(nameof(parentName));
			return AppendNameInOrNotIn(parentName, name, false, isIn, values, value => AppendValue(value));
		}

		/// <summary>
		/// Shared writer behind every IN / NOT IN overload. The name and parent name are checked
		/// before anything is written. An empty sequence writes no name at all, only a constant
		/// condition. One value becomes a plain comparison. Two or more values become a
		/// parenthesized list.
		/// </summary>
		private SqlBuilder AppendNameInOrNotIn<T>(string parentNameOrNull, string name, bool skipNameBrackets, bool isIn, IEnumerable<T> values,
			Func<T, SqlBuilder> appendValue)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException(nameof(name));
			if (values == null)
				throw new ArgumentNullException(nameof(values));

			// The values are enumerated exactly once through a single enumerator. A lazy sequence
			// is therefore not evaluated twice. Its elements are appended as they are read.
			using (var enumerator = values.GetEnumerator())
			{
				// An empty sequence writes "1=2" for IN, which is always false, and "1=1" for NOT
				// IN, which is always true. The column name is skipped, so the caller still
				// receives a complete boolean term it can join with AND or OR.
				if (!enumerator.MoveNext())
				{
					if (isIn)
						_buffer.Append("1=2");
					else
						_buffer.Append("1=1");
					return this;
				}

				// The parent name is bracketed and followed by a dot, for example "[t].", before
				// the column name is written.
				if (!string.IsNullOrEmpty(parentNameOrNull))
				{
					AppendName(parentNameOrNull);
					_buffer.Append('.');
				}

				// When skipNameBrackets is true, the name is appended exactly as given, with no
				// brackets and no "]" doubling.
				if (skipNameBrackets)
					_buffer.Append(name);
				else
					AppendName(name);

				// The first value is held back until the second MoveNext shows whether the list
				// has one element or more. That decides between "=" / "<>" and IN / NOT IN.
				var firstValue = enumerator.Current;
				if (enumerator.MoveNext())
				{
					// NOT is prepended with its own leading space, so NOT IN with values 1 and 2
					// gives "[foo] NOT IN (1,2)".
					if (!isIn)
						_buffer.Append(" NOT");
					_buffer.Append(" IN (");
					appendValue(firstValue);

					do
					{
						// Values are separated by a comma with no space. For 1, 2, 3 this gives
						// "(1,2,3)".
						_buffer.Append(',');
						appendValue(enumerator.Current);
					} while (enumerator.MoveNext());

					_buffer.Append(')');
				}
				else if (isIn)
				{
					// A single value for IN gives "[foo]=5", with no spaces around the operator.
					_buffer.Append('=');
					appendValue(firstValue);
				}
				else
				{
					// A single value for NOT IN gives "[foo]<>5".
					_buffer.Append("<>");
					appendValue(firstValue);
				}
			}

			return this;
		}

		/// <summary>
		/// Writes " AND " with its spaces, so neighbouring terms need no padding of their own.
		/// </summary>
		public SqlBuilder AppendAnd()
		{
			return Append(" AND ");
		}

		public SqlBuilder AppendOr()
		{
			return Append(" OR ");
		}

		/// <summary>
		/// Setting Length truncates the buffer. This can roll back text appended after a length was
		/// saved earlier.
		/// </summary>
		public int Length
		{
			get => _buffer.Length;
			set => _buffer.Length = value;
		}

		public override string ToString() => _buffer.ToString();

		readonly StringBuilder _buffer = new StringBuilder();
		readonly char _dateLiteralDelimiter;  // e.g. '' or ## or /
		readonly string _stringLiteralPrefix;  // e.g. "" or N
		readonly string _binaryLiteralPrefix;  // e.g. 0x
		readonly string _binaryLiteralSuffix;  // e.g. "" or o
		readonly string _emptyBinaryLiteral;  // e.g. 0x00 or null
		readonly bool _booleansAsStrings;
	}
}
