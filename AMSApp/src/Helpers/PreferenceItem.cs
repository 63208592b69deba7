using System.Collections.Generic;
using System.Globalization;

using DalneTor.Utilities;

using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    /// <summary>
    /// One of the user's preferences on a settings page: the preference row holding the value as
    /// stored text (booleans as Y/N), with the preference's name and type. The typed values read
    /// that text; only the value of the preference's own type writes it, as the page binds every
    /// kind of control to each row and the hidden ones would otherwise write theirs.
    /// </summary>
    public class PreferenceItem
    {
        public PreferenceItem(PersonPreference preference, string description, PreferenceType type)
        {
            Preference = preference;
            Description = description;
            Type = type;
            ListValues = new List<IListItem>();
        }

        public PersonPreference Preference { get; private set; }

        public string Description { get; private set; }

        public PreferenceType Type { get; private set; }

        /// <summary>
        /// The preference id.
        /// </summary>
        public int Value
        {
            get { return Preference.PreferenceId; }
        }

        /// <summary>
        /// A switch for yes/no preferences, a text box for the others.
        /// </summary>
        public FPControlType ControlType
        {
            get { return Type == PreferenceType.Boolean ? FPControlType.CheckBox : FPControlType.TextBox; }
        }

        public bool BooleanValue
        {
            get { return AlvoTix.CToTF(Preference.Value); }
            set { if (Type == PreferenceType.Boolean) { Preference.Value = AlvoTix.CToYN(value).ToString(); } }
        }

        /// <summary>
        /// Text that is no whole number reads as 0.
        /// </summary>
        public int Int32Value
        {
            get
            {
                int value;
                int.TryParse(Preference.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
                return value;
            }
            set { if (Type == PreferenceType.Int32) { Preference.Value = value.ToString(CultureInfo.InvariantCulture); } }
        }

        public string StringValue
        {
            get { return Preference.Value; }
            set { if (Type == PreferenceType.String) { Preference.Value = value; } }
        }

        public List<IListItem> ListValues { get; set; }

        public IListItem SelectedListValue { get; set; }

        /// <summary>
        /// Empty when the value can be stored; for a number preference whose text is no whole
        /// number, the message naming it.
        /// </summary>
        public string IsValid
        {
            get
            {
                int value;
                if (Type == PreferenceType.Int32 && !string.IsNullOrEmpty(Preference.Value) && !int.TryParse(Preference.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                    return Description + ": " + Preference.Value;
                return string.Empty;
            }
        }
    }
}
