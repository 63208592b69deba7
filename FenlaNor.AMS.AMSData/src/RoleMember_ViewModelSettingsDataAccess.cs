/*
 * Backs the edit form for one role membership record. GetSelection loads the record, or uses a
 * blank one for the unknown id, and describes four fields in this order: role, region, start date,
 * end date. The role and region lists offer only what the current user can access. Save reads the
 * posted name/value items, matches them to those fields by binding name, checks changed roles and
 * regions against the same lists, and applies the changes. Only an existing record is written; it
 * gets the modifier and UTC time, and is audited against a clone of its earlier state. UserContext
 * must be set before either method is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalneTor.Core;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.AMSData
{
    public sealed class RoleMember_ViewModelSettingsDataAccess : IViewModelSettingsDataAccess
    {
        #region Properties

        /// <summary>
        /// Read by both methods for accessible roles and RegionId; Save also reads PersonId.
        /// </summary>
        public UserContextRoleMember UserContext { get; set; }
        /// <summary>
        /// Used only to pass to the audit call.
        /// </summary>
        public String UserHostAddress { get; set; }

        #endregion

        #region Save

        /// <summary>
        /// Returns a result whose Errors list names every field with an unavailable role or region;
        /// when the list is empty, the save went through or there was nothing to save.
        /// </summary>
        public SaveEditModelResult Save(IDataAccess dataAccess, List<ModelValue> items, int id)
        {
            SaveEditModelResult result = new SaveEditModelResult();

            RoleMember newObject = new RoleMember();
            RoleMember oldObject = null;
            bool ok = false;

            if (id == FP.UnknownId)
            {
                ok = true;
            }
            else
            {
                // If no record with this id is found, the block below is skipped and an empty
                // result with no errors is returned.
                ok = RoleMemberOrm.Find(newObject, dataAccess.Orm, id, false);
            }

            if (ok)
            {
                // Taken before any edits so the audit can compare the prior state with the updated
                // one.
                oldObject = newObject.Clone();

                bool changed = false;

                // These are the same lookups GetSelection uses for its dropdowns, so Save accepts
                // exactly the options the form offered.
                Role[] allRoles = RoleManager.AllAccessibleRolesSetup(true, UserContext, dataAccess.Orm);
                Region[] regions = RegionManager.GetCache(dataAccess.Orm).GetAccessibleRegions(UserContext.RegionId, false, true);

                foreach (ModelValue item in items)
                {
                    // Each branch ends with continue, so an item sets at most one field; items
                    // with other names are ignored.
                    if (item.Name == RoleMemberFieldIndex.fldRole.ToString())
                    {
                        // The access check runs only when the value differs. If the stored RoleId
                        // is 7 and 7 is posted back, it passes even when role 7 is no longer
                        // accessible.
                        if (item.IntValue != newObject.RoleId)
                        {
                            if (!allRoles.Any(x => x.RoleId == item.IntValue))
                            {
                                // Recording the error and moving on lets the loop check the
                                // remaining items, so all invalid fields are reported together.
                                result.Errors.Add(new ValidationError() { FieldName = item.Name, Message = "The selected role is not available." });
                                continue;
                            }
                            newObject.RoleId = item.IntValue;
                            changed = true;
                        }
                        continue;
                    }
                    if (item.Name == RoleMemberFieldIndex.fldRegion.ToString())
                    {
                        if (item.IntValue != newObject.RegionId)
                        {
                            if (!regions.Any(x => x.RegionId == item.IntValue))
                            {
                                result.Errors.Add(new ValidationError() { FieldName = item.Name, Message = "The selected region is not available." });
                                continue;
                            }
                            newObject.RegionId = item.IntValue;
                            changed = true;
                        }
                        continue;
                    }
                    if (item.Name == RoleMemberFieldIndex.fldDateStart.ToString())
                    {
                        if (item.DateTimeValue != newObject.DateStartCentral)
                        {
                            newObject.DateStartCentral = item.DateTimeValue;
                            changed = true;
                        }
                        continue;
                    }
                    if (item.Name == RoleMemberFieldIndex.fldDateEnd.ToString())
                    {
                        if (item.DateTimeValue != newObject.DateEndCentral)
                        {
                            newObject.DateEndCentral = item.DateTimeValue;
                            changed = true;
                        }
                    }
                }

                // Any error stops the save before anything is written, even if other fields
                // changed.
                if (result.Errors.Count > 0)
                {
                    return result;
                }

                // For the unknown id, the values go onto newObject but nothing is persisted here.
                if (id != FP.UnknownId)
                {
                    if (changed)
                    {
                        newObject.ModifiedById = UserContext.PersonId;
                        newObject.DateModifiedUTC = DateTime.UtcNow;
                        RoleMemberOrm.Update(newObject, dataAccess.Orm);
                        
                        // Runs after the update, comparing the clone with the edited object.
                        RoleMemberAuditing.AuditRoleMemberChanges(UserContext, dataAccess, newObject, oldObject, UserHostAddress);
                    }
                }

                // The cache is cleared whenever a value changed, on both the new-record and
                // existing-record paths.
                if (changed)
                {
                    RoleMemberManager.InvalidateCache();
                }
            }

            return result;
        }


        /// <summary>
        /// The return value of Find is ignored: if the record is missing, obj keeps its defaults
        /// and the form shows them.
        /// </summary>
        public List<ViewEditModelShared> GetSelection(int id, IDataAccess dataAccess)
        {
            List<ViewEditModelShared> result = new List<ViewEditModelShared>();
            RoleMember obj = new RoleMember();

            if (id != FP.UnknownId)
            {
                RoleMemberOrm.Find(obj, dataAccess.Orm, id, false);
            }

            Role[] allRoles = RoleManager.AllAccessibleRolesSetup(true, UserContext, dataAccess.Orm);

            // The id is formatted with the invariant culture, as are the option values, so the
            // selected "12" matches the option "12" whatever the locale.
            result.Add(ViewEditModelShared.CreateDropdownList(RoleMemberFieldIndex.fldRole.ToString(), "Role",
                            obj.RoleId.ToString(CultureInfo.InvariantCulture),
                            allRoles.Select(x => x.RoleId.ToString(CultureInfo.InvariantCulture)).ToArray(),
                            allRoles.Select(x => x.Name).ToArray(),
                            false,
                            false));
            
            Region[] regions = RegionManager.GetCache(dataAccess.Orm).GetAccessibleRegions(UserContext.RegionId, false, true);
            result.Add(ViewEditModelShared.CreateDropdownList(RoleMemberFieldIndex.fldRegion.ToString(), "Region",
                            obj.RegionId.ToString(CultureInfo.InvariantCulture),
                            regions.Select(x => x.RegionId.ToString(CultureInfo.InvariantCulture)).ToArray(),
                            regions.Select(x => x.Text).ToArray(),
                            false,
                            false));

            // Both dates use a date-only box, and Save compares them with the posted
            // DateTimeValue.
            result.Add(ViewEditModelShared.CreateDatebox(RoleMemberFieldIndex.fldDateStart.ToString(), "Date Start", obj.DateStartCentral));
            result.Add(ViewEditModelShared.CreateDatebox(RoleMemberFieldIndex.fldDateEnd.ToString(), "Date End", obj.DateEndCentral));

            return result;
        }

        #endregion
    }
}
