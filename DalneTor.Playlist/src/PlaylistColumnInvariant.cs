/*
 * Holds the fixed description of one playlist column: a validated key, a value type chosen by
 * which constructor is called, a boxed default value of that type and an optional format string.
 * Each constructor runs ValidateKey before storing anything, so an instance never holds a rejected
 * key; string and DateTime defaults get extra checks, and string and Boolean columns never carry a
 * format. DefaultValueRaw derives the default's raw text through PlaylistRow.ValueToRawValue on
 * each read.
 */
namespace DalneTor.Playlist
{
    using System;
    using DalneTor;

    public sealed class PlaylistColumnInvariant
    {
        private readonly string _key;
        private readonly PlaylistValueType _valueType;
        /// <summary>
        /// Boxed int, double, string, bool or DateTime matching _valueType; a string default is
        /// never null.
        /// </summary>
        private readonly object _defaultValue;
        private readonly string _format;

        /// <summary>
        /// Constructor 
        /// </summary>
        public PlaylistColumnInvariant(string key, int defaultValue)
            : this(key, defaultValue, null)
        {
        }

        /// <summary>
        /// Constructor 
        /// </summary>
        public PlaylistColumnInvariant(string key, int defaultValue, string format)
        {
            // The key is checked before any field is set, so a bad key throws before the value is
            // looked at.
            ValidateKey(key);
            _key = key;

            _valueType = PlaylistValueType.Int32;
            _defaultValue = defaultValue;
            _format = format;
        }

        /// <summary>
        /// Constructor 
        /// </summary>
        public PlaylistColumnInvariant(string key, double defaultValue)
            : this(key, defaultValue, null)
        {
        }

        /// <summary>
        /// Constructor 
        /// </summary>
        public PlaylistColumnInvariant(string key, double defaultValue, string format)
        {
            ValidateKey(key);
            _key = key;

            _valueType = PlaylistValueType.Double;
            _defaultValue = defaultValue;
            _format = format;
        }

        /// <summary>
        /// Constructor 
        /// </summary>
        public PlaylistColumnInvariant(string key, string defaultValue)
        {
            ValidateKey(key);

            // An empty string is accepted here; only null is rejected.
            if (defaultValue == null)
            {
                throw new ArgumentNullException("defaultValue");
            }

            _key = key;

            _valueType = PlaylistValueType.String;
            _defaultValue = defaultValue;
            _format = null;
        }

        /// <summary>
        /// Constructor 
        /// </summary>
        public PlaylistColumnInvariant(string key, bool defaultValue)
        {
            ValidateKey(key);
            _key = key;

            _valueType = PlaylistValueType.Boolean;
            _defaultValue = defaultValue;
            _format = null;
        }

        /// <summary>
        /// Constructor 
        /// </summary>
        public PlaylistColumnInvariant(string key, DateTime defaultValue)
            : this(key, defaultValue, null)
        {
        }

        /// <summary>
        /// Constructor 
        /// </summary>
        public PlaylistColumnInvariant(string key, DateTime defaultValue, string format)
        {
            ValidateKey(key);

            // The lower bound is inclusive and the upper exclusive; a default outside that span
            // throws ArgumentOutOfRangeException that includes the value in its message.
            if ((defaultValue < new DateTime(1900, 1, 1)) || (defaultValue >= new DateTime(2100, 1, 1)))
            {
                throw new ArgumentOutOfRangeException("defaultValue", string.Format("Unsupported default value = {0}", defaultValue));
            }

            _key = key;

            _valueType = PlaylistValueType.DateTime;
            _defaultValue = defaultValue;
            _format = format;
        }

        /// <summary>
        /// Validate key
        /// </summary>
        private static void ValidateKey(string key)
        {
            // Both null and empty keys throw ArgumentNullException.
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }
            // These two exact keys skip the character check, so they may contain a space, which
            // any other key would be rejected for.
            if ((key != "Current Score") &&
                (key != "Ball Speed"))
            {
                for (int index = 0; index < key.Length; index++)
                {
                    bool ok;
                    char ch = key[index];
                    // Each character must be below 128; letters are allowed anywhere, digits
                    // anywhere but first, and '_' only inside the key. For example "Speed_2"
                    // passes, while "2Speed", "_Speed", "Speed_" and "Ball-Speed" throw
                    // ArgumentException.
                    if (ch >= 128)
                    {
                        ok = false;
                    }
                    else if (char.IsLetter(ch))
                    {
                        ok = true;
                    }
                    else if (char.IsDigit(ch))
                    {
                        ok = index > 0;
                    }
                    else if (ch == '_')
                    {
                        // A one-character key "_" fails here, since index 0 is not greater than 0.
                        ok = (index > 0) && (index < (key.Length - 1));
                    }
                    else
                    {
                        ok = false;
                    }
                    if (!ok)
                    {
                        throw new ArgumentException(string.Format("Invalid key (unsupported character) = \"{0}\"", key), "key");
                    }
                }
            }
        }

        public string Key
        {
            get
            {
                return _key;
            }
        }

        public PlaylistValueType ValueType
        {
            get
            {
                return _valueType;
            }
        }

        public object DefaultValue
        {
            get
            {
                return _defaultValue;
            }
        }

        public string DefaultValueRaw
        {
            get
            {
                // Derived from ValueType and DefaultValue each time it is read, not stored.
                return PlaylistRow.ValueToRawValue(ValueType, DefaultValue);
            }
        }

        public string Format
        {
            get
            {
                return _format;
            }
        }
    }
}
