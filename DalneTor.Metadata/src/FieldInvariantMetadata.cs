/*
 * Describes one record field apart from any record's values: its name, FieldType, length and boxed
 * default value, plus a replaceable IFieldSecurity handler. Each typed constructor sets the
 * FieldType to match the CLR type of its default argument, so a default built that way passes the
 * exact-type check in MetadataHealthCheck.CheckField. RecordData reads DefaultValue when it fills
 * in defaults, and it consults Security in SetValue and GetValue.
 */
using System;

namespace DalneTor.Metadata
{
	// Contains invariant field data shared between all corresponding record instances.
	public sealed class FieldInvariantMetadata
	{
		private readonly string _name;
		private readonly FieldType _type;
		private readonly int _length;
		private readonly object _defaultValue;
		private IFieldSecurity _security;

		/// <summary>
		/// Fixed-size types pass length 0, because CheckField rejects a non-zero length for any
		/// type other than String and Binary.
		/// </summary>
		public FieldInvariantMetadata(string name, bool defaultValue)
			: this(name, FieldType.Boolean, 0, defaultValue)
		{
		}

		public FieldInvariantMetadata(string name, byte defaultValue)
			: this(name, FieldType.Byte, 0, defaultValue)
		{
		}

		public FieldInvariantMetadata(string name, short defaultValue)
			: this(name, FieldType.Int16, 0, defaultValue)
		{
		}

		public FieldInvariantMetadata(string name, int defaultValue)
			: this(name, FieldType.Int32, 0, defaultValue)
		{
		}

		public FieldInvariantMetadata(string name, float defaultValue)
			: this(name, FieldType.Single, 0, defaultValue)
		{
		}

		public FieldInvariantMetadata(string name, double defaultValue)
			: this(name, FieldType.Double, 0, defaultValue)
		{
		}

		public FieldInvariantMetadata(string name, string defaultValue, int length)
			: this(name, FieldType.String, length, defaultValue)
		{
		}

		public FieldInvariantMetadata(string name, DateTime defaultValue)
			: this(name, FieldType.DateTime, 0, defaultValue)
		{
		}

		public FieldInvariantMetadata(string name, byte[] defaultValue, int length)
			: this(name, FieldType.Binary, length, defaultValue)
		{
		}

		/// <summary>
		/// Stores the arguments as given, with no checks. A mismatched type, length or default is
		/// reported only later, by MetadataHealthCheck.CheckField.
		/// </summary>
		public FieldInvariantMetadata(string name, FieldType dataType, int length, object defaultValue)
		{
			_name = name;
			_type = dataType;
			_length = length;
			_defaultValue = defaultValue;
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public FieldType DataType
		{
			get
			{
				return _type;
			}
		}

		public int Length
		{
			get
			{
				return _length;
			}
		}

		public object DefaultValue
		{
			get
			{
				return _defaultValue;
			}
		}

		/// <summary>
		/// This is the only mutable member. RecordData reads it on every SetValue and GetValue, so
		/// a change affects all later reads and writes of this field.
		/// </summary>
		public IFieldSecurity Security
		{
			get
			{
				return _security;
			}
			set
			{
				_security = value;
			}
		}
	}
}
