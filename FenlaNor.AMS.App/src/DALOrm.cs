/*
 * Adapts a DbAccessLayer to the DalneTor.Metadata IOrm interface. Every synchronous member
 * forwards its arguments unchanged to the matching layer method. Every Async member calls its
 * synchronous twin and wraps the result in a completed task. No state is held besides the layer
 * passed to the constructor.
 */
using MD = DalneTor.Metadata;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.App
{
    internal sealed class DALOrm : MD.IOrm
    {
        /// <summary>
        /// The layer comes from the caller and is shared with it; this class neither creates nor
        /// disposes it.
        /// </summary>
        private readonly DbAccessLayer _dal;

        public DALOrm(DbAccessLayer dal)
        {
            _dal = dal;
        }

        #region IOrm members

        public MD.SqlBuilder CreateSqlBuilder()
        {
            // A new builder is made on each call, always with the same fixed settings, so builders
            // from separate calls share no state.
            return new MD.SqlBuilder('\'', "", "0x", "", "0x", false);
        }

        public bool Delete(MD.RecordData data, bool mustSucceed)
        {
            return _dal.Delete(data, mustSucceed);
        }

        public Task<bool> DeleteAsync(MD.RecordData data, bool mustSucceed)
        {
            // Task.FromResult runs the delete synchronously on the caller's thread before any task
            // exists. An exception from the layer is therefore thrown by this call rather than
            // stored in the returned task, and the same holds for every Async member below.
            return Task.FromResult(Delete(data, mustSucceed));
        }

        public int DeleteAll(IList<MD.RecordData> data)
        {
            // The count returned is whatever the layer reports for the list; an empty list is
            // passed through as is.
            return _dal.DeleteAll(data);
        }

        public Task<int> DeleteAllAsync(IList<MD.RecordData> data)
        {
            return Task.FromResult(DeleteAll(data));
        }

        public bool Insert(MD.RecordData data, IEnumerable<int> metadataFieldIndexes)
        {
            return _dal.Insert(data, metadataFieldIndexes);
        }

        public Task<bool> InsertAsync(MD.RecordData data, IEnumerable<int> metadataFieldIndexes)
        {
            return Task.FromResult(Insert(data, metadataFieldIndexes));
        }

        public int InsertAll(IList<MD.RecordData> data, IEnumerable<int> metadataFieldIndexes)
        {
            return _dal.InsertAll(data, metadataFieldIndexes);
        }

        public Task<int> InsertAllAsync(IList<MD.RecordData> data, IEnumerable<int> metadataFieldIndexes)
        {
            return Task.FromResult(InsertAll(data, metadataFieldIndexes));
        }

        public bool InsertOrUpdate(MD.RecordData data, IEnumerable<int> metadataFieldIndexes)
        {
            // Whether a row is inserted or updated is decided by the layer, not here.
            return _dal.InsertOrUpdate(data, metadataFieldIndexes);
        }

        public Task<bool> InsertOrUpdateAsync(MD.RecordData data, IEnumerable<int> metadataFieldIndexes)
        {
            return Task.FromResult(InsertOrUpdate(data, metadataFieldIndexes));
        }

        public int InsertOrUpdateAll(IList<MD.RecordData> data, IEnumerable<int> metadataFieldIndexes)
        {
            return _dal.InsertOrUpdateAll(data, metadataFieldIndexes);
        }

        public Task<int> InsertOrUpdateAllAsync(IList<MD.RecordData> data, IEnumerable<int> metadataFieldIndexes)
        {
            return Task.FromResult(InsertOrUpdateAll(data, metadataFieldIndexes));
        }

        public MD.RecordData[] ReadAll(MD.RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes, string sqlCondition, IEnumerable<int> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            // All six query arguments, including the raw SQL condition string and the row limit,
            // reach the layer untouched. Any checking or quoting of sqlCondition must happen
            // before this call or inside the layer.
            return _dal.ReadAll(invariantMetadata, metadataFieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, distinct);
        }

        public Task<MD.RecordData[]> ReadAllAsync(MD.RecordInvariantMetadata invariantMetadata, IEnumerable<int> metadataFieldIndexes, string sqlCondition, IEnumerable<int> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Task.FromResult(ReadAll(invariantMetadata, metadataFieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, distinct));
        }

        public bool Select(MD.RecordData data, bool mustBeFound, string itemName, IEnumerable<int> metadataFieldIndexes)
        {
            // mustBeFound and itemName go straight to the layer; this wrapper adds no handling of
            // a missing row.
            return _dal.Select(data, mustBeFound, itemName, metadataFieldIndexes);
        }

        public Task<bool> SelectAsync(MD.RecordData data, bool mustBeFound, string itemName, IEnumerable<int> metadataFieldIndexes)
        {
            return Task.FromResult(Select(data, mustBeFound, itemName, metadataFieldIndexes));
        }

        public bool Update(MD.RecordData data, IEnumerable<int> metadataFieldIndexes)
        {
            return _dal.Update(data, metadataFieldIndexes);
        }

        public Task<bool> UpdateAsync(MD.RecordData data, IEnumerable<int> metadataFieldIndexes)
        {
            return Task.FromResult(Update(data, metadataFieldIndexes));
        }

        public int UpdateAll(IList<MD.RecordData> data, IEnumerable<int> metadataFieldIndexes)
        {
            // Like the other bulk members, the int result is the layer's own count.
            return _dal.UpdateAll(data, metadataFieldIndexes);
        }

        public Task<int> UpdateAllAsync(IList<MD.RecordData> data, IEnumerable<int> metadataFieldIndexes)
        {
            return Task.FromResult(UpdateAll(data, metadataFieldIndexes));
        }

        #endregion
    }
}
