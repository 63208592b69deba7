using System;

namespace DalneTor.Data
{
    /// <summary>
    /// Immutable class to store a field definition for use in a table.
    /// </summary>
    sealed public class DBFieldDefinition
    {
        /// <summary>
        /// Never null or empty; this is the key that DBTransfer.CopyRows matches against source
        /// column names, ignoring case.
        /// </summary>
        private readonly string _name;
        private readonly DBDataType _type;
        /// <summary>
        /// May be null. CopyRows substitutes this value whenever a source column holds DBNull, so a
        /// null default sends null to the parameter.
        /// </summary>
        private readonly object _defaultValue;
        private readonly string _comment;

        /// <summary>
        /// Constructs a column definition.
        /// </summary>
        public DBFieldDefinition(string name, DBDataType type, object defaultValue) : this(name, type, defaultValue, null) {}

        /// <summary>
        /// Constructs a column definition.
        /// </summary>
        public DBFieldDefinition(string name, DBDataType type, object defaultValue, string comment)
        {
            // An empty name is rejected with ArgumentNullException, the same as null.
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));
            _name = name;
            _type = type ?? throw new ArgumentNullException(nameof(type));
            // no checking is done that the default value is the correct type!
            _defaultValue = defaultValue;
            _comment = comment;
        }

        /// <summary>
        /// Gets the name of the field.
        /// </summary>
        public string Name { get { return _name; } }
        
        /// <summary>
        /// Gets the <see cref="DBDataType"/> of the field.
        /// </summary>
        public DBDataType Type { get { return _type; } }
        
        /// <summary>
        /// Gets the default value of the field.  Must be an appropriate .NET data type for
        /// the type you are assigning.
        /// </summary>
        public object DefaultValue { get { return _defaultValue; } }
        
        /// <summary>
        /// The comment or description on the field, or <see langword="null"/>.
        /// </summary>
        public string Comment { get { return _comment; } }
    }
}
