/*
 * Describes one typed preference: an enum key, a default value with its PreferenceType tag, the
 * area it belongs to and a per-user flag. Each of the three internal constructors pairs one key
 * enum with a matching default type and passes the tag on to the private constructor. Key is the
 * enum's number, and Name falls back to the enum member name.
 */
using System;

namespace FenlaNor.AMS.Metadata
{
    public sealed class Preference
    {
        private readonly Enum _key;
        private string _name;
        private readonly object _defaultValue;
        private readonly PreferenceType _type;
        private readonly PreferenceArea _preferenceArea;
        private bool _isPerUser;
        internal Preference(PreferenceInt32Ids key, Int32 defaultValue, PreferenceArea preferenceArea) : this(key, defaultValue, PreferenceType.Int32, preferenceArea)
        {}

        internal Preference(PreferenceStringIds key, String defaultValue, PreferenceArea preferenceArea) : this(key, defaultValue, PreferenceType.String, preferenceArea)
        {}

        internal Preference(PreferenceBooleanIds key, Boolean defaultValue, PreferenceArea preferenceArea) : this(key, defaultValue, PreferenceType.Boolean, preferenceArea)
        {}

        private Preference(Enum key, Object defaultValue, PreferenceType type, PreferenceArea preferenceArea)
        {
            _key = key;
            _defaultValue = defaultValue;
            _type = type;
            _preferenceArea = preferenceArea;
            _isPerUser = false;
        }

        public Int32 Key
        {
            // Convert.ToInt32 on a boxed enum gives its underlying number, so preferences from
            // different key enums that share a number end up with the same Key.
            get { return Convert.ToInt32(_key); }
        }

        public String Name
        {
            get
            {
                // A null or empty _name, the starting state, yields the enum member name, so a key
                // member SomeId reads as "SomeId".
                if (String.IsNullOrEmpty(_name)) { return _key.ToString(); }
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public Boolean IsPerUser
        {
            get { return _isPerUser; }
            set { _isPerUser = value; }
        }

        public Object DefaultValue
        {
            get { return _defaultValue; }
        }

        public Boolean DefaultValue_Boolean
        {
            // The unboxing cast throws InvalidCastException unless the default was stored by the
            // Boolean constructor; the Int32 getter has the same rule.
            get { return (Boolean)_defaultValue; }
        }

        public Int32 DefaultValue_Int32
        {
            get { return (Int32)_defaultValue; }
        }

        public String DefaultValue_String
        {
            get { return _defaultValue.ToString(); }
        }

        public PreferenceType Type
        {
            get { return _type; }
        }

        public PreferenceArea PreferenceArea
        {
            get { return _preferenceArea; }
        }
    }
}
