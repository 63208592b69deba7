using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class SCSessionGroupOrm
    {
        #region Generated code, do not edit old methods, do edit new code if you need

        public static bool Find(this SCSessionGroup item, IOrm orm, int sessionGroupId, bool mustBeFound)
        {
            return item.Find(orm, sessionGroupId, mustBeFound, null);
        }

        public static Task<bool> FindAsync(this SCSessionGroup item, IOrm orm, int sessionGroupId, bool mustBeFound)
        {
            return item.FindAsync(orm, sessionGroupId, mustBeFound, null);
        }

        public static bool Find(this SCSessionGroup item, IOrm orm, int sessionGroupId, bool mustBeFound, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes)
        {
            // Remember old keys
            int oldSessionGroupId;
            item.GetKey(out oldSessionGroupId);
            // Set new keys
            item.SetKey(sessionGroupId);
            // Attempt to find by new keys
            if (item.Select(orm, mustBeFound, fieldIndexes)) {
                return true;
            }
            // Record not found so restore original key
            item.SetKey(oldSessionGroupId);
            return false;
        }

        public async static Task<bool> FindAsync(this SCSessionGroup item, IOrm orm, int sessionGroupId, bool mustBeFound, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes)
        {
            // Remember old keys
            int oldSessionGroupId;
            item.GetKey(out oldSessionGroupId);
            // Set new keys
            item.SetKey(sessionGroupId);
            // Attempt to find by new keys
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) {
                return true;
            }
            // Record not found so restore original key
            item.SetKey(oldSessionGroupId);
            return false;
        }

        public static bool Select(this SCSessionGroup item, IOrm orm, bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        public static Task<bool> SelectAsync(this SCSessionGroup item, IOrm orm, bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        public static bool Select(this SCSessionGroup item, IOrm orm, bool mustBeFound, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes)
        {
            return orm.Select(
                item.RecordData,
                mustBeFound,
                "SCSessionGroup",
                Utilities.NullableConvertAll(fieldIndexes, SCSessionGroupOrm.CastFieldIndexToInt)
            );
        }

        public static Task<bool> SelectAsync(this SCSessionGroup item, IOrm orm, bool mustBeFound, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(
                item.RecordData,
                mustBeFound,
                "SCSessionGroup",
                Utilities.NullableConvertAll(fieldIndexes, SCSessionGroupOrm.CastFieldIndexToInt)
            );
        }

        public static void AddNew(this SCSessionGroup item, IOrm orm)
        {
            item.AddNew(orm, null);
        }

        public static Task AddNewAsync(this SCSessionGroup item, IOrm orm)
        {
            return item.AddNewAsync(orm, null);
        }

        public static void AddNew(this SCSessionGroup item, IOrm orm, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes)
        {
           orm.Insert(
               item.RecordData,
               Utilities.NullableConvertAll(fieldIndexes, SCSessionGroupOrm.CastFieldIndexToInt)
           );
        }

        public static async Task AddNewAsync(this SCSessionGroup item, IOrm orm, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes)
        {
           await orm.InsertAsync(
               item.RecordData,
               Utilities.NullableConvertAll(fieldIndexes, SCSessionGroupOrm.CastFieldIndexToInt)
           );
        }

        public static bool Update(this SCSessionGroup item, IOrm orm)
        {
            return item.Update(orm, null);
        }

        public static Task<bool> UpdateAsync(this SCSessionGroup item, IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        public static bool Update(this SCSessionGroup item, IOrm orm, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes)
        {
           return orm.Update(
               item.RecordData,
               Utilities.NullableConvertAll(fieldIndexes, SCSessionGroupOrm.CastFieldIndexToInt)
           );
        }

        public static Task<bool> UpdateAsync(this SCSessionGroup item, IOrm orm, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes)
        {
           return orm.UpdateAsync(
               item.RecordData,
               Utilities.NullableConvertAll(fieldIndexes, SCSessionGroupOrm.CastFieldIndexToInt)
           );
        }

        public static bool InsertOrUpdate(this SCSessionGroup item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        public static Task<bool> InsertOrUpdateAsync(this SCSessionGroup item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        public static bool InsertOrUpdate(this SCSessionGroup item, IOrm orm, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes)
        {
           return orm.InsertOrUpdate(
               item.RecordData,
               Utilities.NullableConvertAll(fieldIndexes, SCSessionGroupOrm.CastFieldIndexToInt)
           );
        }

        public static Task<bool> InsertOrUpdateAsync(this SCSessionGroup item, IOrm orm, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes)
        {
           return orm.InsertOrUpdateAsync(
               item.RecordData,
               Utilities.NullableConvertAll(fieldIndexes, SCSessionGroupOrm.CastFieldIndexToInt)
           );
        }

        public static bool Delete(this SCSessionGroup item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this SCSessionGroup item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        public static bool Delete(IOrm orm, int sessionGroupId, bool mustSucceed)
        {
            SCSessionGroup items = new SCSessionGroup();
            items.SetKey(sessionGroupId);
            return items.Delete(orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int sessionGroupId, bool mustSucceed)
        {
            SCSessionGroup items = new SCSessionGroup();
            items.SetKey(sessionGroupId);
            return items.DeleteAsync(orm, mustSucceed);
        }

        public static void SetKey(this SCSessionGroup item, int sessionGroupId)
        {
            item.SessionGroupId = sessionGroupId;
        }

        public static void GetKey(this SCSessionGroup item, out int sessionGroupId)
        {
            sessionGroupId = item.SessionGroupId;
        }

        public static SCSessionGroup[] FindAll(IOrm orm, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SCSessionGroupFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<SCSessionGroup[]> FindAllAsync(IOrm orm, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCSessionGroupFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static SCSessionGroup[] FindAll(IOrm orm, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCSessionGroupFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(
                orm.ReadAll(
                    SCSessionGroupMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, SCSessionGroupOrm.CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, SCSessionGroupOrm.CastFieldIndexToInt),
                    topLimitCount,
                    distinct
                ),
                SCSessionGroup.Create
            );
        }

        public async static Task<SCSessionGroup[]> FindAllAsync(IOrm orm, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCSessionGroupFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(
                await orm.ReadAllAsync(
                    SCSessionGroupMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, SCSessionGroupOrm.CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, SCSessionGroupOrm.CastFieldIndexToInt),
                    topLimitCount,
                    distinct
                ),
                SCSessionGroup.Create
            );
        }

        public static int InsertAll(IOrm orm, IList<SCSessionGroup> items)
        {
            return InsertAll(orm, items, null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<SCSessionGroup> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        public static int InsertAll(IOrm orm, IList<SCSessionGroup> items, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(
                Utilities.ConvertAll(items, SCSessionGroupOrm.GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, SCSessionGroupOrm.CastFieldIndexToInt)
            );
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<SCSessionGroup> items, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(
               Utilities.ConvertAll(items, SCSessionGroupOrm.GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, SCSessionGroupOrm.CastFieldIndexToInt)
            );
        }

        public static int UpdateAll(IOrm orm, IList<SCSessionGroup> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<SCSessionGroup> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<SCSessionGroup> items, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(
                Utilities.ConvertAll(items, SCSessionGroupOrm.GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, SCSessionGroupOrm.CastFieldIndexToInt)
            );
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<SCSessionGroup> items, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(
               Utilities.ConvertAll(items, SCSessionGroupOrm.GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, SCSessionGroupOrm.CastFieldIndexToInt)
            );
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<SCSessionGroup> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCSessionGroup> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<SCSessionGroup> items, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(
                Utilities.ConvertAll(items, SCSessionGroupOrm.GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, SCSessionGroupOrm.CastFieldIndexToInt)
            );
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<SCSessionGroup> items, IEnumerable<SCSessionGroupFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(
               Utilities.ConvertAll(items, SCSessionGroupOrm.GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, SCSessionGroupOrm.CastFieldIndexToInt)
            );
        }

        public static int DeleteAll(IOrm orm, IList<SCSessionGroup> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, SCSessionGroupOrm.GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<SCSessionGroup> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, SCSessionGroupOrm.GetRecordData));
        }

        private static int CastFieldIndexToInt(SCSessionGroupFieldIndex index)
        {
            return (int)index;
        }

        private static RecordData GetRecordData(SCSessionGroup item)
        {
            return item.RecordData;
        }

        #endregion
    }
}
