/*
 * Reads medical events by person ids or event ids through single IN conditions, and narrows a set
 * of event ids to those the role member may see by appending a security join to that same
 * condition.
 */
using System.Collections.Generic;
using DalneTor.Data;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    /// <summary>
    /// Medical event lookups by person or by event id.
    /// </summary>
    public static class MedicalEventDB
    {
        public static MedicalEvent[] FindAllByPersonIds(IOrm orm, MedicalEventFieldIndex[] fieldIndexes, IList<int> personIds)
        {
            SqlBuilder condition = orm.CreateSqlBuilder();
            // Matches on the person column, so each listed person yields all of their events.
            condition.AppendNameIn(MedicalEventFieldIndex.fldPerson, personIds);
            return MedicalEventOrm.FindAll(orm, fieldIndexes, condition.ToString(), null, -1);
        }

        public static MedicalEvent[] FindAllByMedicalEvents(IOrm orm, MedicalEventFieldIndex[] fieldIndexes, ICollection<int> medicalEventIds)
        {
            SqlBuilder condition = orm.CreateSqlBuilder();
            condition.AppendNameIn(MedicalEventFieldIndex.fldMedicalEvent, medicalEventIds);
            return MedicalEventOrm.FindAll(orm, fieldIndexes, condition.ToString(), null, -1);
        }

        /// <summary>
        /// The given events that the role member may see: the person visibility join of
        /// CommonSqlDB is applied on the injury date.
        /// </summary>
        public static MedicalEvent[] GetCommonMedicalEvents(DBDatabase db, UserContextRoleMember roleMember, SiteParametersContext store, ICollection<int> medicalEventIds)
        {
            SqlBuilder condition = db.CreateSqlBuilder();
            condition.AppendNameIn(MedicalEventFieldIndex.fldMedicalEvent, medicalEventIds);
            // The join text follows the IN condition after AND, with fldPerson as the person
            // column and fldInjuryDateTime as the date visibility is checked on, both on
            // tblMedicalEvent.
            CommonSqlDB.AppendSecurityJoin(db, condition, roleMember, store, MedicalEventFieldIndex.fldPerson.ToString(), MedicalEventFieldIndex.fldInjuryDateTime.ToString(), "tblMedicalEvent", "tblMedicalEvent", " AND ");
            // Null field indexes read every column.
            return MedicalEventOrm.FindAll(db.Orm, null, condition.ToString(), null, -1);
        }
    }
}
