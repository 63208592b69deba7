using System;

namespace DalneTor.Data
{
    /// <summary>
    /// Immutable class to store a data type for a field or column in a table.
    /// </summary>
    /// <remarks>
    /// This type incorporates information about field type/length and nullability.
    /// Technically, it's possible to specify something like <see cref="DateTime"/> with
    /// a length, which would be bogus; but this class does not attempt to check this.
    /// </remarks>
    sealed public class DBDataType
    {
        /// <summary>
        /// Never null; the constructor rejects a null type.
        /// </summary>
        private readonly Type _type;
        /// <summary>
        /// Only meaningful for length-dependent types such as string and byte[]; fixed-size helpers
        /// below pass 0.
        /// </summary>
        private readonly int _maxLength;
        private readonly bool _isNullable;

        /// <summary>
        /// Helper for the generalized string type
        /// </summary>
        static public DBDataType String(int maxLength) { return new DBDataType(typeof(string), maxLength, false); }

        /// <summary>
        /// Helper for the generalized binary type
        /// </summary>
        static public DBDataType Binary(int maxLength) { return new DBDataType(typeof(byte[]), maxLength, false); }

        /// <summary>UInt8 (byte) type</summary>
        static public readonly DBDataType UInt8 = new DBDataType(typeof(byte), 0, false);
        /// <summary>Int16 (short) type</summary>
        static public readonly DBDataType Int16 = new DBDataType(typeof(Int16), 0, false);
        /// <summary>Int32 (int) type</summary>
        static public readonly DBDataType Int32 = new DBDataType(typeof(Int32), 0, false);
        /// <summary>Bool type</summary>
        static public readonly DBDataType Bool = new DBDataType(typeof(bool), 0, false);
        /// <summary>Single (float) type</summary>
        static public readonly DBDataType Single = new DBDataType(typeof(Single), 0, false);
        /// <summary>Double (double) type</summary>
        static public readonly DBDataType Double = new DBDataType(typeof(Double), 0, false);
        /// <summary>DateTime type</summary>
        static public readonly DBDataType DateTime = new DBDataType(typeof(System.DateTime), 0, false);

        /// <summary>
        /// Constructs a <b>DBDataType</b>.
        /// </summary>
        public DBDataType(Type type, int maxLength) : this(type, maxLength, false) {}
        
        /// <summary>
        /// Constructs a <b>DBDataType</b> with nullability specified.
        /// </summary>
        public DBDataType(Type type, int maxLength, bool isNullable)
        {
            // The type is the only validated argument; maxLength may be zero or negative and is
            // stored as given.
            _type = type ?? throw new ArgumentNullException(nameof(type));
            _maxLength = maxLength;
            _isNullable = isNullable;
        }

        /// <summary>Gets the database data type, as a general ADO.NET data type.</summary>
        /// <value>A valid SQL type, as an ADO.NET-standard type, as a generalized <see cref="Type"/>.</value>
        public Type Type { get { return _type; } }
        
        /// <summary>If the underlying type is dependent on the maximum length, this value is the
        /// length.  Otherwise, this value is ignored.</summary>
        /// <value>An arbitrary integer, for which the meaning depends on the underlying type.</value>
        public int MaxLength { get { return _maxLength; } }
        
        /// <summary>
        /// True if the field is capable of containing DBNull, false if the field is not.
        /// </summary>
        public bool IsNullable { get { return _isNullable; } }
    }
}
