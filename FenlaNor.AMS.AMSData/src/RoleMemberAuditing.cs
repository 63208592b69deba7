/*
 * Writes audit records when a person is assigned to a role membership or an existing membership
 * changes. Both methods look up display names for the person, role and region through caches,
 * build a text, take the next audit number from dataAccess and store an Audit through AuditOrm.
 * Each record is attributed to the acting user from userContext, while KeyValue1 and KeyValue2
 * hold the membership's role id and region id. AuditRoleMemberChanges writes nothing unless one of
 * the four compared fields differs.
 */
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;
using System;
using System.Globalization;

namespace FenlaNor.AMS.AMSData
{
    public static class RoleMemberAuditing
    {
        /// <summary>
        /// The person is looked up by the personId argument rather than roleMember.PersonId, so the
        /// caller must pass the person being assigned.
        /// </summary>
        public static void AuditAssignPersonToRole(
            IDataAccess dataAccess,
            int personId,
            UserContextRoleMember userContext,
            RoleMember roleMember,
            RoleCache roleCache,
            string userHostAddress)
        {
            Person person = new Person();
            PersonOrm.FindPersonIdAndName(person, dataAccess.Orm, personId, true);
            string regionName = RegionManager.GetCache(dataAccess.Orm).FindRegionName(roleMember.RegionId);

            string roleName = roleCache.GetRoleName(roleMember.RoleId);

            Audit audit = new Audit();
            audit.AuditId = dataAccess.GetNextNumber(AutoNumberType.Audit, 1);
            audit.AuditItem = AuditType.Person;
            audit.IPAddress = userHostAddress;
            audit.Action = AuditAction.Add;
            // The dates use the current culture's short date pattern "d", so this text differs
            // between server cultures, unlike the invariant yyyy-MM-dd used for change records.
            audit.Text = string.Format(
                "Added {0} {1}, Region [{2}] {3} role [{4}] {5}: {6} to {7}",
                person.FirstName,
                person.LastName,
                roleMember.RegionId,
                regionName,
                roleMember.RoleId,
                roleName,
                roleMember.DateStartCentral.ToString("d"),
                roleMember.DateEndCentral.ToString("d"));

            // These three fields identify who made the change, not the membership being audited.
            audit.PersonId = userContext.PersonId;
            audit.RegionId = userContext.RegionId;
            audit.RoleId = userContext.RoleId;
            audit.KeyValue1 = roleMember.RoleId;
            audit.KeyValue2 = roleMember.RegionId;

            AuditOrm.AddNew(audit, dataAccess.Orm);
        }

        /// <summary>
        /// Only role, region, start date and end date are compared; a change to any other field
        /// leaves no audit record.
        /// </summary>
        public static void AuditRoleMemberChanges(
            UserContextRoleMember userContext,
            IDataAccess dataAccess,
            RoleMember roleMember,
            RoleMember roleMemberInitial,
            string requestUserHostAddress)
        {
            if (roleMemberInitial.RoleId != roleMember.RoleId ||
                roleMemberInitial.RegionId != roleMember.RegionId ||
                roleMemberInitial.DateStartCentral != roleMember.DateStartCentral ||
                roleMemberInitial.DateEndCentral != roleMember.DateEndCentral)
            {
                Person person = new Person();
                PersonOrm.FindPersonIdAndName(person, dataAccess.Orm, roleMember.PersonId, false);

                RegionCache regionCache = RegionManager.GetCache(dataAccess.Orm);
                RoleCache roleCache = RoleManager.GetCache(dataAccess.Orm);

                // Every one of the four fields is listed: an unchanged field shows its current
                // value, and a changed field shows "from … to …". For example, if role 3 becomes
                // role 5 and nothing else changes, the role part reads "Role changed from <name of
                // 3> (3) to <name of 5> (5)", followed by the unchanged region and dates.
                string auditText = "Updated " + person.FirstName + " " + person.LastName + " (" + person.PersonId.ToString() + ")";
                string seperator = ", ";
                if (roleMemberInitial.RoleId == roleMember.RoleId)
                {
                    auditText += seperator + "Role: " + roleCache.GetRoleName(roleMember.RoleId) + " (" + roleMember.RoleId.ToString() + ")";
                }
                else
                {
                    auditText += seperator + "Role changed from " + roleCache.GetRoleName(roleMemberInitial.RoleId) + " (" + roleMemberInitial.RoleId.ToString() + ") to " + roleCache.GetRoleName(roleMember.RoleId) + " (" + roleMember.RoleId.ToString() + ")";
                }

                if (roleMemberInitial.RegionId == roleMember.RegionId)
                {
                    auditText += seperator + "Region:  " + regionCache.FindRegionName(roleMember.RegionId) + " (" + roleMember.RegionId.ToString() + ")";
                }
                else
                {
                    auditText += seperator + "Region changed from " + regionCache.FindRegionName(roleMemberInitial.RegionId) + " (" + roleMemberInitial.RegionId.ToString() + ") to " + regionCache.FindRegionName(roleMember.RegionId) + " (" + roleMember.RegionId.ToString() + ")";
                }

                if (roleMemberInitial.DateStartCentral == roleMember.DateStartCentral)
                {
                    // Invariant culture keeps the date text identical whatever the server's
                    // culture is.
                    auditText += seperator + "Date Start: " + roleMember.DateStartCentral.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                }
                else
                {
                    auditText += seperator + "Date Start changed from " + roleMemberInitial.DateStartCentral.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " to " + roleMember.DateStartCentral.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                }

                if (roleMemberInitial.DateEndCentral == roleMember.DateEndCentral)
                {
                    auditText += seperator + "Date End: " + roleMember.DateEndCentral.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                }
                else
                {
                    auditText += seperator + "Date End changed from " + roleMemberInitial.DateEndCentral.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " to " + roleMember.DateEndCentral.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                }

                Audit auditRecord = new Audit();
                // A single number is taken from the Audit sequence for this one record.
                auditRecord.AuditId = dataAccess.GetNextNumber(AutoNumberType.Audit, 1);
                auditRecord.AuditItem = AuditType.Person;
                auditRecord.IPAddress = requestUserHostAddress;
                auditRecord.Action = AuditAction.Edit;
                auditRecord.Text = auditText;
                auditRecord.PersonId = userContext.PersonId;
                auditRecord.RegionId = userContext.RegionId;
                auditRecord.RoleId = userContext.RoleId;
                auditRecord.KeyValue1 = roleMember.RoleId;
                auditRecord.KeyValue2 = roleMember.RegionId;

                AuditOrm.AddNew(auditRecord, dataAccess.Orm);
            }
        }
    }
}
