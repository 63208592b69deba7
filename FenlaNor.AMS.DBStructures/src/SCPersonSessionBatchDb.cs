using FenlaNor.AMS.Metadata;
using DalneTor.Metadata;
using System.Collections.Generic;

namespace FenlaNor.AMS.DBStructures
{
    /// <summary>
    /// Session batches (the recurrence that created a set of person sessions) by batch id.
    /// </summary>
    public static class SCPersonSessionBatchDb
    {
        public static SCPersonSessionBatch[] GetPersonSessionBatchesByPersonSessionBatchIds(IOrm orm, SCPersonSessionBatchFieldIndex[] fieldIndexes,
            IList<int> personSessionBatchIds, IEnumerable<SCPersonSessionBatchFieldIndex> orderByFieldIndexes)
        {
            SqlBuilder sqlCondition = orm.CreateSqlBuilder();
            sqlCondition.AppendNameIn(SCPersonSessionBatchFieldIndex.fldBatchId, personSessionBatchIds);
            return SCPersonSessionBatchOrm.FindAll(orm, fieldIndexes, sqlCondition.ToString(), orderByFieldIndexes, -1);
        }
    }
}
