/*
 * Reads the elements of one session. Both public lookups get the same single-column condition from
 * one private helper and hand it to the ORM finder, together with the caller's field and order
 * lists. The two lookups differ only in the trailing -1.
 */
using FenlaNor.AMS.Metadata;
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenlaNor.AMS.DBStructures
{
    /// <summary>
    /// Elements of one session, filtered by SessionId equality. The ordering is whatever the caller
    /// passes.
    /// </summary>
    public static class SCSessionElementDB
    {
       public static SCSessionElement[] GetSessionElements(IOrm orm, SCSessionElementFieldIndex[] fieldIndexes, int sessionId, IEnumerable<SCSessionElementFieldIndex> orderByFieldIndexes)
        {
            // The blocking form calls FindAll without the trailing -1 that the async form passes.
            return SCSessionElementOrm.FindAll(orm, fieldIndexes, GetSessionElementsSqlCondition(orm, sessionId), orderByFieldIndexes);
        }
       public static async Task<SCSessionElement[]> GetSessionElementsAsync(IOrm orm, SCSessionElementFieldIndex[] fieldIndexes, int sessionId, IEnumerable<SCSessionElementFieldIndex> orderByFieldIndexes)
       {
           return await SCSessionElementOrm.FindAllAsync(orm, fieldIndexes, GetSessionElementsSqlCondition(orm, sessionId), orderByFieldIndexes, -1);
       }
       /// <summary>
       /// This is a single SessionId equality test. Unlike the week lookup, no id value switches
       /// the filter off, so every sessionId narrows the query.
       /// </summary>
       private static string GetSessionElementsSqlCondition(IOrm orm, int sessionId)
        {
            SqlBuilder sqlCondition = orm.CreateSqlBuilder();
            sqlCondition.AppendNameEqualsValue(SCSessionElementFieldIndex.fldSessionId, sessionId);
            return sqlCondition.ToString();
        }



    }
}
