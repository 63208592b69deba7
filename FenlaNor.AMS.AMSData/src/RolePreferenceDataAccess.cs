/*
 * Reads and writes preference values kept as text per role and region. Each typed getter takes its
 * default from PreferenceManager, fetches text through GetRawValue, and converts it back, using
 * invariant-culture integers and the CToYN/CToTF character form for booleans. GetRawValue looks
 * under the given role up the region chain, then under role -1 up the chain, then falls back to
 * the default. Setters convert the value to text, and SetRawValue checks for a row at the exact
 * role and region to choose between Update and AddNew, so writes never walk regions. Person
 * preference lookups use GetRawValue and ReadRawValue from here as their role fallback.
 */
using System;
using System.Collections.Generic;
using FenlaNor.AMS.Metadata;
using System.Diagnostics;
using System.Globalization;
using DalneTor.Utilities;

namespace FenlaNor.AMS.AMSData
{
    internal static class RolePreferenceDataAccess
    {
        public static void SetInt32Value(IDataAccess db, Int32 roleId, Int32 regionId, PreferenceInt32Ids preferenceInt, Int32 value)
        {
            SetRawValue(db, roleId, regionId, (Int32)preferenceInt, value.ToString(CultureInfo.InvariantCulture));
        }

        public static Int32 GetInt32Value(IDataAccess db, Int32 roleId, Int32 regionId, PreferenceInt32Ids preferenceInt, out Boolean found)
        {
            Int32 defaultValue = 0;
            Preference param;
            // With no registered parameter the default stays 0, and the same holds for the empty
            // string and false in the sibling getters.
            if (PreferenceManager.TryGetParameter((Int32)preferenceInt, out param))
                defaultValue = param.DefaultValue_Int32;

            // Throws FormatException if the stored text, or the default text, is not an
            // invariant-culture integer.
            return Int32.Parse(GetRawValue(db, roleId, regionId, (Int32)preferenceInt, defaultValue.ToString(CultureInfo.InvariantCulture), out found), CultureInfo.InvariantCulture);
        }

        public static void SetStringValue(IDataAccess db, Int32 roleId, Int32 regionId, PreferenceStringIds preferenceString, String value)
        {
            SetRawValue(db, roleId, regionId, (Int32)preferenceString, value);
        }

        public static String GetStringValue(IDataAccess db, Int32 roleId, Int32 regionId, PreferenceStringIds preferenceString, out Boolean found)
        {
            String defaultValue = "";
            Preference param;
            if (PreferenceManager.TryGetParameter((Int32)preferenceString, out param))
                defaultValue = param.DefaultValue_String;

            return GetRawValue(db, roleId, regionId, (Int32)preferenceString, defaultValue, out found);
        }

        public static void SetBooleanValue(IDataAccess db, Int32 roleId, Int32 regionId, PreferenceBooleanIds preferenceBoolean, Boolean value)
        {
            // Both branches only pass the value to CToYN, so the stored text is that character's
            // string form, which GetBooleanValue reads back with CToTF.
            SetRawValue(db, roleId, regionId, (Int32)preferenceBoolean, (value ? AlvoTix.CToYN(true) : AlvoTix.CToYN(false)).ToString());
        }

        public static Boolean GetBooleanValue(IDataAccess db, Int32 roleId, Int32 regionId, PreferenceBooleanIds preferenceBoolean, out Boolean found)
        {
            Boolean defaultValue = false;
            Preference param;
            if (PreferenceManager.TryGetParameter((Int32)preferenceBoolean, out param))
                defaultValue = param.DefaultValue_Boolean;

            // The default is turned into its stored character form so that a missing row and a
            // stored row go through the same CToTF conversion.
            return AlvoTix.CToTF(GetRawValue(db, roleId, regionId, (Int32)preferenceBoolean, AlvoTix.CToYN(defaultValue).ToString(), out found));
        }

        /////////////////////////////////////////////////////////////////////

        private static void SetRawValue(IDataAccess db, Int32 roleId, Int32 regionId, Int32 preferenceId, String value)
        {
            // A stored empty string counts as existing, so it is updated rather than inserted
            // again.
            Boolean valueExists = GetInternal(db, roleId, regionId, preferenceId) != null;
            SetInternal(db, roleId, regionId, preferenceId, value, valueExists);
        }

        /// <summary>
        /// found is false only when the default was returned; a value found under all roles (-1)
        /// still counts as found.
        /// </summary>
        public static String GetRawValue(IDataAccess db, Int32 roleId, Int32 regionId, Int32 preferenceId, String defaultValue, out Boolean found)
        {
            // Example: role 5 in region 12, whose parent is root region 3, tries (5,12) and (5,3),
            // then (-1,12) and (-1,3), and only then the default.
            String value = GetInternalRecursive(db, roleId, regionId, preferenceId);

            //Look for ALL/ALL.
            if (value == null && roleId != -1)
                value = GetInternalRecursive(db, -1, regionId, preferenceId);

            if (value == null)
            {
                found = false;
                value = defaultValue;
            }
            else
            {
                found = true;
            }

            return value;
        }

        public static String ReadRawValue(IDataAccess db, Int32 roleId, Int32 regionId, Int32 preferenceId, String defaultValue)
        {
            // Unlike GetRawValue, this has no all-roles fallback and no found flag, though a
            // roleId of -1 still searches role -1 up the regions.
            String value = GetInternalRecursive(db, roleId, regionId, preferenceId);

            if (value == null)            
                value = defaultValue;            

            return value;
        }

        //Traverses roles/regions.

        private static String GetInternalRecursive(IDataAccess db, Int32 roleId, Int32 regionId, Int32 preferenceId)
        {
            // Walks up the region chain until a value is found, the region id matches no Region
            // row, or the root (its own parent, as RegionCache reads it) has been read.
            String value;

            while (true)
            {
                value = GetInternal(db, roleId, regionId, preferenceId);
                if (value != null)
                    break;

                Region reg = new Region();
                // Each step reads the Region row from the database rather than RegionCache, so
                // every level of the chain costs its own lookup.
                if (!RegionOrm.Find(reg, db.Orm, regionId, false))
                    reg = null;
                if (reg == null || reg.ParentRegionId == regionId)
                    break;

                regionId = reg.ParentRegionId;
            }

            return value;
        }

        private static String GetInternal(IDataAccess db, Int32 roleId, Int32 regionId, Int32 preferenceId)
        {
            String value = null;

            RolePreference prefRaw = new RolePreference();
            // Only the Value field is requested, and a false result means no row, which leaves
            // value null so callers can fall back.
            if (!RolePreferenceOrm.Find(prefRaw, db.Orm, roleId, regionId, preferenceId, false, new RolePreferenceFieldIndex[] { RolePreferenceFieldIndex.fldValue }))
                prefRaw = null;
            if (prefRaw != null)
            {
                value = prefRaw.Value;
            }

            return value;
        }

        private static void SetInternal(IDataAccess db, Int32 roleId, Int32 regionId, Int32 preferenceId, String value, Boolean valueExists)
        {
            // The row is identified by the same role, region and preference that SetRawValue used
            // for its existence check.
            RolePreference prf = new RolePreference()
            {
                RoleId = roleId,
                RegionId = regionId,
                PreferenceId = preferenceId,
                Value = value
            };

            // valueExists comes from the exact region, not the region walk, so a value inherited
            // from a parent region leads to an insert at this region.
            if (valueExists)
            {
                RolePreferenceOrm.Update(prf, db.Orm);
            }
            else
            {
                RolePreferenceOrm.AddNew(prf, db.Orm);

                // The assertion runs only in builds with DEBUG defined.
                Debug.Assert(prf.PreferenceId > 0);
            }
        }

        public static IList<RolePreference> FindAllByRoleId(IDataAccess db, Int32 roleId)
        {
            // Returns whatever the data access gives for the role, with no region walk and no
            // defaults applied.
            return db.GetRolePreference(roleId);
        }
    }

}
