/*
 * Reads and writes one user's typed preferences. Each call passes the data access and the user
 * context's user, role and role membership to PersonPreferenceDataAccess. Getters also pass the
 * region; setters do not, and they pass the user a second time as the last argument. Nothing is
 * cached here, so each call reaches the data access and sees the value stored at that moment. The
 * two int-list getters differ: one parses JSON itself, the other leaves the comma-separated
 * parsing to the data access.
 */
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// The signed-in user's preferences, read and written through the data access for the user's
    /// person, role, role membership and region. A value the person never set falls back to the
    /// role's, then the default.
    /// </summary>
    public class PersonPreferenceHelper : IPersonPreferenceHelper
    {
        private readonly IDataAccess _dal;
        private readonly UserContext _userContext;

        public PersonPreferenceHelper(IDataAccess dal, UserContext userContext)
        {
            _dal = dal;
            _userContext = userContext;
        }

        /// <summary>
        /// Returns a new helper typed as the interface.
        /// </summary>
        public static IPersonPreferenceHelper Create(IDataAccess dal, UserContext userContext)
        {
            return new PersonPreferenceHelper(dal, userContext);
        }

        public bool GetBoolean(PreferenceBooleanIds preference)
        {
            return PersonPreferenceDataAccess.GetBooleanValue(_dal, _userContext.User, _userContext.Role, _userContext.RoleMembership, _userContext.Region, preference);
        }

        public void SetBoolean(PreferenceBooleanIds preference, bool value)
        {
            PersonPreferenceDataAccess.SetBooleanValue(_dal, _userContext.User, _userContext.Role, _userContext.RoleMembership, preference, value, _userContext.User);
        }

        public int GetInt32(PreferenceInt32Ids preference)
        {
            return PersonPreferenceDataAccess.GetInt32Value(_dal, _userContext.User, _userContext.Role, _userContext.RoleMembership, _userContext.Region, preference);
        }

        public void SetInt32(PreferenceInt32Ids preference, int value)
        {
            PersonPreferenceDataAccess.SetInt32Value(_dal, _userContext.User, _userContext.Role, _userContext.RoleMembership, preference, value, _userContext.User);
        }

        public string GetString(PreferenceStringIds preference)
        {
            return PersonPreferenceDataAccess.GetStringValue(_dal, _userContext.User, _userContext.Role, _userContext.RoleMembership, _userContext.Region, preference);
        }

        public void SetString(PreferenceStringIds preference, string value)
        {
            PersonPreferenceDataAccess.SetStringValue(_dal, _userContext.User, _userContext.Role, _userContext.RoleMembership, preference, value, _userContext.User);
        }

        /// <summary>
        /// The value held as a JSON array of ints, e.g. "[3,5]"; empty when unset.
        /// </summary>
        public IList<int> GetInt32JsonArray(PreferenceStringIds preference)
        {
            string json = GetString(preference);
            // Null, empty or whitespace-only text gives an empty list without calling the JSON
            // parser, which throws on such input.
            if (string.IsNullOrWhiteSpace(json))
                return new List<int>();
            // The JSON literal null deserializes to null, so it also becomes an empty list. Text
            // that is not a JSON int array throws from the serializer. For example, "[3,5]" gives
            // the list 3, 5.
            return System.Text.Json.JsonSerializer.Deserialize<List<int>>(json) ?? new List<int>();
        }

        /// <summary>
        /// The value held as comma-separated ints, e.g. "3,5"; empty when unset.
        /// </summary>
        public IList<int> GetInt32CSVArray(PreferenceStringIds preference)
        {
            // Parsing is left to the data access. ToList copies the result into a new list the
            // caller may change.
            return PersonPreferenceDataAccess.GetInt32Array(_dal, _userContext.User, _userContext.Role, _userContext.RoleMembership, _userContext.Region, preference).ToList();
        }

        public void SetInt32CSVArray(PreferenceStringIds prefernce, IList<int> values)
        {
            // Paired with GetInt32CSVArray rather than the JSON getter; the data access turns the
            // values into text.
            PersonPreferenceDataAccess.SetInt32Array(_dal, _userContext.User, _userContext.Role, _userContext.RoleMembership, prefernce, values, _userContext.User);
        }
    }
}
