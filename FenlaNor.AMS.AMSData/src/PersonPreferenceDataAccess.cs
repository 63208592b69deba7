/*
 * Reads and writes per-person preference values stored as text, converting integers, booleans and
 * comma-separated integer lists on the way in and out. A read uses the person's own row first;
 * without one it falls back to role preferences for the role and region, carrying the default
 * registered in PreferenceManager (0, an empty string or false when the preference is
 * unregistered). A write first reads the row to choose between update and insert. Rows of
 * preferences marked per-user are keyed without the role membership, so one value serves all of a
 * person's memberships.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Diagnostics;
using FenlaNor.AMS.Metadata;
using DalneTor.Core;
using DalneTor.Utilities;

namespace FenlaNor.AMS.AMSData
{
    public static class PersonPreferenceDataAccess
    {
        /// <summary>
        /// Passes -1 for person, membership and region, so only a row stored under person -1 can
        /// override the role value; with roleId -1 the registered default is returned. Int32.Parse
        /// throws FormatException if the stored text is not a number.
        /// </summary>
        public static Int32 GetInt32Default(IDataAccess dal, Int32 roleId, PreferenceInt32Ids preference)
        {
            Int32 defaultValue = 0;
            Preference param;
            if (PreferenceManager.TryGetParameter((Int32)preference, out param))
                defaultValue = param.DefaultValue_Int32;

            return Int32.Parse(ReadRawValue(dal, -1, roleId, -1, -1, (Int32)preference, defaultValue.ToString(CultureInfo.InvariantCulture)));
        }

        public static String GetStringDefault(IDataAccess dal, Int32 roleId, PreferenceStringIds preference)
        {
            String defaultValue = "";
            Preference param;
            if (PreferenceManager.TryGetParameter((Int32)preference, out param))
                defaultValue = param.DefaultValue_String;

            return ReadRawValue(dal, -1, roleId, -1, -1, (Int32)preference, defaultValue);
        }

        public static Boolean BooleanDefault(IDataAccess dal, Int32 roleId, PreferenceBooleanIds preference)
        {
            Boolean defaultValue = false;
            Preference param;
            if (PreferenceManager.TryGetParameter((Int32)preference, out param))
                defaultValue = param.DefaultValue_Boolean;

            // The default is passed as the text of AlvoTix.CToYN, so it goes through CToTF the
            // same way a stored value does.
            return AlvoTix.CToTF(ReadRawValue(dal, -1, roleId, -1, -1, (Int32)preference, AlvoTix.CToYN(defaultValue).ToString()));
        }

        //SetValue

        public static PersonPreference SetInt32Value(IDataAccess dal, Int32 personId, Int32 roleId, Int32 roleMembershipId, PreferenceInt32Ids preference, Int32 value, Int32 setByPersonId)
        {
            // Stored with the invariant culture so that GetInt32Value, which parses with the
            // invariant culture, reads it back unchanged.
            return SetRawValue(dal, personId, roleMembershipId, (Int32)preference, value.ToString(CultureInfo.InvariantCulture), setByPersonId);
        }

        public static Int32 GetInt32Value(IDataAccess dal, Int32 personId, Int32 roleId, Int32 roleMembershipId, Int32 regionId, PreferenceInt32Ids preference)
        {
            Int32 defaultValue = 0;
            Preference param;
            if (PreferenceManager.TryGetParameter((Int32)preference, out param))
                defaultValue = param.DefaultValue_Int32;

            // Parse throws if the person or role row holds text that is not an integer.
            return Int32.Parse(GetRawValue(dal, personId, roleId, roleMembershipId, regionId, (Int32)preference, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }

        public static PersonPreference SetStringValue(IDataAccess db, Int32 personId, Int32 roleId, Int32 roleMembershipId, PreferenceStringIds preference, String value, Int32 setByPersonId)
        {
            return SetRawValue(db, personId, roleMembershipId, (Int32)preference, value, setByPersonId);
        }

        public static String GetStringValue(IDataAccess db, Int32 personId, Int32 roleId, Int32 roleMembershipId, Int32 regionId, PreferenceStringIds preference)
        {
            String defaultValue = "";
            Preference param;
            if (PreferenceManager.TryGetParameter((Int32)preference, out param))
                defaultValue = param.DefaultValue_String;

            return GetRawValue(db, personId, roleId, roleMembershipId, regionId, (Int32)preference, defaultValue);
        }

        /// <summary>
        /// Builds an unsaved record holding the resolved value, so the result may carry a role or
        /// default value even though the person has no stored row. Its key is the stored row's: a
        /// per-user preference under membership 28, as GetInternal and SetInternal keep it.
        /// </summary>
        public static PersonPreference FindPersonPreferenceOrDefault(IDataAccess db, Int32 personId, Int32 roleId, Int32 roleMembershipId, Int32 regionId, PreferenceBooleanIds preferenceId)
        {
            Boolean defaultValue = false;
            Preference param;
            if (PreferenceManager.TryGetParameter((Int32)preferenceId, out param))
                defaultValue = param.DefaultValue_Boolean;

            String value = GetRawValue(db, personId, roleId, roleMembershipId, regionId, (Int32)preferenceId, AlvoTix.CToYN(defaultValue).ToString());
            return new PersonPreference()
            {
                PersonId = personId,
                RoleMembershipId = param != null && param.IsPerUser ? FP.UnknownId : roleMembershipId,
                Value = value,
                PreferenceId = (Int32)preferenceId
            };
        }

        /// <summary>
        /// Works like the Boolean overload, with the default written in the invariant culture; the
        /// returned record is not saved, and its Value may come from role preferences or the
        /// default.
        /// </summary>
        public static PersonPreference FindPersonPreferenceOrDefault(IDataAccess db, Int32 personId, Int32 roleId, Int32 roleMembershipId, Int32 regionId, PreferenceInt32Ids preferenceId)
        {
            Int32 defaultValue = 0;
            Preference param;
            if (PreferenceManager.TryGetParameter((Int32)preferenceId, out param))
                defaultValue = param.DefaultValue_Int32;

            String value = GetRawValue(db, personId, roleId, roleMembershipId, regionId, (Int32)preferenceId, defaultValue.ToString(CultureInfo.InvariantCulture));
            return new PersonPreference()
            {
                PersonId = personId,
                RoleMembershipId = param != null && param.IsPerUser ? FP.UnknownId : roleMembershipId,
                Value = value,
                PreferenceId = (Int32)preferenceId
            };
        }

        /// <summary>
        /// Follows the same key rule as the other overloads; the string default goes to the role
        /// lookup unchanged.
        /// </summary>
        public static PersonPreference FindPersonPreferenceOrDefault(IDataAccess db, Int32 personId, Int32 roleId, Int32 roleMembershipId, Int32 regionId, PreferenceStringIds preferenceId)
        {
            String defaultValue = "";
            Preference param;
            if (PreferenceManager.TryGetParameter((Int32)preferenceId, out param))
                defaultValue = param.DefaultValue_String;

            String value = GetRawValue(db, personId, roleId, roleMembershipId, regionId, (Int32)preferenceId, defaultValue);
            return new PersonPreference()
            {
                PersonId = personId,
                RoleMembershipId = param != null && param.IsPerUser ? FP.UnknownId : roleMembershipId,
                Value = value,
                PreferenceId = (Int32)preferenceId
            };
        }

        ///////////////////////////////////////////////////

        public static IEnumerable<Int32> GetInt32Array(IDataAccess db, Int32 personId, Int32 roleId, Int32 roleMembershipId, Int32 regionId, PreferenceStringIds preference)
        {
            // The list is held as one comma-separated string preference, so its default is the
            // registered string default.
            String defaultValue = "";
            Preference param;
            if (PreferenceManager.TryGetParameter((Int32)preference, out param))
                defaultValue = param.DefaultValue_String;

            String value = GetRawValue(db, personId, roleId, roleMembershipId, regionId, (Int32)preference, defaultValue);

            // Items that do not parse as integers are dropped, not reported.
            return CSVToInt32List(value);
        }

        public static PersonPreference SetInt32Array(IDataAccess db, Int32 personId, Int32 roleId, Int32 roleMembershipId, PreferenceStringIds preference, IEnumerable<Int32> value, Int32 setByPersonId)
        {
            String csvUnsafeValue = String.Empty;
            // Count() and Join each enumerate value, so a lazily built sequence runs twice, and a
            // null value throws. Example: [4, 7] is stored as "4,7", and an empty sequence as an
            // empty string.
            if (value.Count() > 0)
                csvUnsafeValue = String.Join(",", value);

            return SetRawValue(db, personId, roleMembershipId, (Int32)preference, csvUnsafeValue, setByPersonId);
        }

        public static PersonPreference SetBooleanValue(IDataAccess db, Int32 personId, Int32 roleId, Int32 roleMembershipId, PreferenceBooleanIds preference, Boolean value, Int32 setByPersonId)
        {
            // Stored as the text of AlvoTix.CToYN, the form that GetBooleanValue decodes with
            // CToTF and also uses for its default.
            return SetRawValue(db, personId, roleMembershipId, (Int32)preference, (AlvoTix.CToYN(value)).ToString(), setByPersonId);
        }

        public static Boolean GetBooleanValue(IDataAccess db, Int32 personId, Int32 roleId, Int32 roleMembershipId, Int32 regionId, PreferenceBooleanIds preference)
        {
            Boolean defaultValue = false;
            Preference param;
            if (PreferenceManager.TryGetParameter((Int32)preference, out param))
                defaultValue = param.DefaultValue_Boolean;

            return AlvoTix.CToTF(GetRawValue(db, personId, roleId, roleMembershipId, regionId, (Int32)preference, AlvoTix.CToYN(defaultValue).ToString()));
        }

        //Internal.

        private static IEnumerable<Int32> CSVToInt32List(String stringValue)
        {
            // Example: "4,x,,7" gives [4, 7]; pieces that fail Int32.TryParse, including empty
            // ones between commas, are skipped, and null or empty input gives an empty list.
            List<Int32> ret = new List<Int32>();

            if (!String.IsNullOrEmpty(stringValue))
            {
                String[] splitValues = stringValue.Split(',');
                Int32 intParsed;
                foreach (String strId in splitValues)
                {
                    if (Int32.TryParse(strId, out intParsed))
                        ret.Add(intParsed);
                }
            }

            return ret;
        }

        private static PersonPreference SetRawValue(IDataAccess db, Int32 personId, Int32 roleMembershipId, Int32 preferenceId, String value, Int32 setByPersonId)
        {
            // The read decides the write: a null result (no row under the key) makes SetInternal
            // insert, and anything else makes it update the row under the same key.
            String rawValue = GetInternal(db, personId, roleMembershipId, preferenceId);
            PersonPreference ret = SetInternal(db, personId, roleMembershipId, preferenceId, value, rawValue != null, setByPersonId);

            return ret;
        }

        /// <summary>
        /// The role lookup receives the default and its result is returned as is; its found flag is
        /// not used.
        /// </summary>
        private static String GetRawValue(IDataAccess db, Int32 personId, Int32 roleId, Int32 roleMembershipId, Int32 regionId, Int32 preferenceId, String defaultValue)
        {
            String value = GetInternal(db, personId, roleMembershipId, preferenceId);
            if (value == null)
            {
                Boolean found;
                value = RolePreferenceDataAccess.GetRawValue(db, roleId, regionId, preferenceId, defaultValue, out found);
            }

            return value;
        }

        /// <summary>
        /// Unlike GetRawValue, a roleId of -1 skips the role lookup and yields the default
        /// directly. The Get*Default methods reach this with person -1, so the person row checked
        /// is the one stored under person -1.
        /// </summary>
        private static String ReadRawValue(IDataAccess db, Int32 personId, Int32 roleId, Int32 roleMembershipId, Int32 regionId, Int32 preferenceId, String defaultValue)
        {
            String value = GetInternal(db, personId, roleMembershipId, preferenceId);
            if (value == null)
            {
                if (roleId == -1)
                    value = defaultValue;
                else
                    value = RolePreferenceDataAccess.ReadRawValue(db, roleId, regionId, preferenceId, defaultValue);
            }

            return value;
        }

        /// <summary>
        /// Returns null when no row exists for the key, and asks the ORM for the Value field only.
        /// A preference unknown to PreferenceManager counts as not per-user, so the caller's
        /// membership stays in the key.
        /// </summary>
        private static String GetInternal(IDataAccess db, Int32 personId, Int32 roleMembershipId, Int32 preferenceId)
        {
            String value = null;
            Preference preference;
            Boolean isPerUser = false;
            if (PreferenceManager.TryGetParameter(preferenceId, out preference))
            {
                isPerUser = preference.IsPerUser;
            }

            if (isPerUser)
            {
                // Per-user rows are kept under FP.UnknownId, as in SetInternal, so reads and
                // writes use the same key whatever membership the caller passes.
                roleMembershipId = FP.UnknownId;
            }

            PersonPreference prefRaw = new PersonPreference();
            if (!PersonPreferenceOrm.Find(prefRaw, db.Orm, personId, roleMembershipId, preferenceId, false, new PersonPreferenceFieldIndex[] { PersonPreferenceFieldIndex.fldValue }))
                prefRaw = null;
            if (prefRaw != null)
            {
                value = prefRaw.Value;
            }

            return value;
        }

        /// <summary>
        /// valueExists must reflect whether a row exists under the normalized key, as SetRawValue
        /// obtains it from GetInternal; otherwise this attempts an insert of an existing key or an
        /// update of a missing one.
        /// </summary>
        private static PersonPreference SetInternal(IDataAccess db, Int32 personId, Int32 roleMembershipId, Int32 preferenceId, String value, Boolean valueExists, Int32 setByPersonId)
        {
            DateTime now = DateTime.UtcNow;
            
            Preference preference;
            Boolean isPerUser = false;
            if (PreferenceManager.TryGetParameter(preferenceId, out preference))
            {
                isPerUser = preference.IsPerUser;
            }

            if (isPerUser)
            {
                roleMembershipId = FP.UnknownId;
            }

            // The modification fields are set on every write; the creation fields are set only on
            // insert below.
            PersonPreference prf = new PersonPreference()
            {
                PersonId = personId,
                RoleMembershipId = roleMembershipId,
                PreferenceId = preferenceId,
                Value = value,
                DateModifiedUTC = now,
                ModifiedById = setByPersonId
            };

            if (valueExists)
            {
                PersonPreferenceOrm.Update(prf, db.Orm);
            }
            else
            {
                prf.DateCreatedUTC = now;
                prf.CreatorId = setByPersonId;
                PersonPreferenceOrm.AddNew(prf, db.Orm);
                Debug.Assert(prf.PreferenceId > 0);
            }

            return prf;
        }

        /// <summary>
        /// Loads every preference row of the person through FindAllByPerson and deletes the rows
        /// one at a time.
        /// </summary>
        public static void DeleteByPerson(IDataAccess db, Int32 personId)
        {
            IEnumerable<PersonPreference> prerefences = FindAllByPerson(db, personId);
            foreach (PersonPreference r in prerefences)
            {
                PersonPreferenceOrm.Delete(r, db.Orm, false);
            }
        }

        public static IEnumerable<PersonPreference> FindAllByPerson(IDataAccess db, Int32 personId)
        {
            return db.GetPersonPreferences(personId);
        }

    }

}
