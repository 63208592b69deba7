using System.Collections.Generic;
using System.Linq;
using DalneTor.Data;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    /// <summary>
    /// Consultation lookups. Every lookup keeps only the security levels the site permits.
    /// </summary>
    public static class ConsultationDB
    {
        /// <summary>
        /// Condition for the consultations a role member may see. An empty specificMedicalEventIds
        /// means no event filter; personIds holding the single entry -1 means every person; a null
        /// consultationMedicalTypes means every type. Only persons in roles the member can access
        /// (and, when groupIds is given, in those groups) are kept, and the person visibility join
        /// of CommonSqlDB applies on the consultation date. Drafts appear only with showDrafts:
        /// the member's own always, those of others when the site allows it.
        /// </summary>
        public static string GetConsultationSqlCondition(DBDatabase db, UserContextRoleMember roleMember, SiteParametersContext store,
            IList<int> personIds, int[] specificMedicalEventIds, bool initialOnly, ICollection<ConsultationMedicalType> consultationMedicalTypes,
            bool showDrafts, int[] groupIds, RoleCache roleCache, RegionCache regionCache, AssetAccessCache assetAccessCache)
        {
            SqlBuilder condition = db.CreateSqlBuilder();
            condition.AppendNameIn(ConsultationFieldIndex.fldSecurityLevel, InjuryCode.PermittedSecurityLevels(store));
            if (specificMedicalEventIds.Length > 0)
            {
                condition.Append(" AND ").AppendNameIn(ConsultationFieldIndex.fldMedicalEvent, specificMedicalEventIds);
            }
            if (personIds.Count != 1 || personIds[0] != -1)
            {
                condition.Append(" AND ").AppendNameIn(ConsultationFieldIndex.fldPerson, personIds);
            }
            if (consultationMedicalTypes != null)
            {
                condition.Append(" AND ").AppendNameIn(ConsultationFieldIndex.fldConsultationMedicalType, consultationMedicalTypes.Select(x => (int)x));
            }
            if (initialOnly)
            {
                condition.Append(" AND ").AppendNameEqualsValue(ConsultationFieldIndex.fldConsultationType, 1);
            }
            if (showDrafts)
            {
                if (!store.AssetId_MedicalConsultations_CanViewDraftsOfOthers)
                {
                    condition.Append(" AND (").AppendNameEqualsValue(ConsultationFieldIndex.fldIsDraft, false);
                    condition.Append(" OR ").AppendNameEqualsValue(ConsultationFieldIndex.fldCreatedBy, roleMember.PersonId).Append(')');
                }
            }
            else
            {
                condition.Append(" AND ").AppendNameEqualsValue(ConsultationFieldIndex.fldIsDraft, false);
            }

            int[] accessibleRoleIds = roleCache.AccessibleAthleteOrStaffOrAdminRoleIdsSelect(assetAccessCache, roleMember.RoleId);
            string personCondition = PersonDB.GetCommonPersonsSqlPredicate(db, roleMember, store, null, fpAlphabet.ALL, fpAlphabet.ALL,
                accessibleRoleIds, new int[0], string.Empty, new[] { -1 }, false, false, false, false, false,
                groupIds, roleCache, regionCache, assetAccessCache);
            condition.Append(" AND ").AppendName(ConsultationFieldIndex.fldPerson).Append(" IN (");
            condition.Append(" SELECT ").AppendName(PersonFieldIndex.fldPerson);
            condition.Append("   FROM ").AppendName("tblPerson");
            if (!string.IsNullOrEmpty(personCondition))
            {
                condition.Append("  WHERE ").Append(personCondition);
            }
            condition.Append(')');

            CommonSqlDB.AppendSecurityJoin(db, condition, roleMember, store, ConsultationFieldIndex.fldPerson.ToString(), ConsultationFieldIndex.fldDateConsulted.ToString(), "tblConsultation", "tblConsultation", " AND ");
            return condition.ToString();
        }

        public static Consultation[] GetConsultationsByConsultationIdsPersonIds(IOrm orm, ConsultationFieldIndex[] fieldIndexes, IList<int> personIds, SiteParametersContext store)
        {
            SqlBuilder condition = orm.CreateSqlBuilder();
            condition.AppendNameIn(ConsultationFieldIndex.fldPerson, personIds);
            condition.Append(" AND ").AppendNameIn(ConsultationFieldIndex.fldSecurityLevel, InjuryCode.PermittedSecurityLevels(store));
            return ConsultationOrm.FindAll(orm, fieldIndexes, condition.ToString(), null, -1);
        }

        /// <summary>
        /// The consultations of one medical event, oldest first.
        /// </summary>
        public static Consultation[] FindAllByMedicalEventInOrder(IOrm orm, ConsultationFieldIndex[] fieldIndexes, int medicalEventId, SiteParametersContext store)
        {
            SqlBuilder condition = orm.CreateSqlBuilder();
            condition.AppendNameEqualsValue(ConsultationFieldIndex.fldMedicalEvent, medicalEventId);
            condition.Append(" AND ").AppendNameIn(ConsultationFieldIndex.fldSecurityLevel, InjuryCode.PermittedSecurityLevels(store));
            return ConsultationOrm.FindAll(orm, fieldIndexes, condition.ToString(), new[] { ConsultationFieldIndex.fldDateConsulted }, -1);
        }
    }
}
