/*
 * Reads injury codes, either as an array filtered by a caller's SQL condition or all of them keyed
 * by id.
 */
using System.Collections.Generic;
using DalneTor.Data;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    /// <summary>
    /// Injury code lookups.
    /// </summary>
    public static class InjuryCodeDB
    {
        public static InjuryCode[] FindAll(DBDatabase db, InjuryCodeFieldIndex[] fieldIndexes, string sqlCondition, IEnumerable<InjuryCodeFieldIndex> orderByFieldIndexes)
        {
            // -1 leaves the row count unlimited.
            return InjuryCodeOrm.FindAll(db.Orm, fieldIndexes, sqlCondition, orderByFieldIndexes, -1);
        }

        /// <summary>
        /// Every injury code keyed by its id.
        /// </summary>
        public static Dictionary<int, InjuryCode> FindAllIntoDictionary(DBDatabase db, InjuryCodeFieldIndex[] fieldIndexes)
        {
            var result = new Dictionary<int, InjuryCode>();
            foreach (InjuryCode injuryCode in FindAll(db, fieldIndexes, null, null))
            {
                // Dictionary.Add throws when two codes share an id, so each id read must be
                // unique.
                result.Add(injuryCode.InjuryCodeId, injuryCode);
            }
            return result;
        }
    }
}
