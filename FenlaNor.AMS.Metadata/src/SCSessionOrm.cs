using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    public static class SCSessionOrm
    {
        #region Generated code, do not edit old methods, do edit new code if you need

        public static bool Find(this SCSession item, IOrm orm, int sessionId, bool mustBeFound = false)
        {
            return item.Find(orm, sessionId, mustBeFound, null);
        }

        public static bool Find(this SCSession item, IOrm orm, int sessionId, bool mustBeFound, IEnumerable<SCSessionFieldIndex> fieldIndexes)
        {
            // Remember old keys
            int oldSessionId;
            item.GetKey(out oldSessionId);
            // Set new keys
            item.SetKey(sessionId);
            // Attempt to find by new keys
            if (item.Select(orm, mustBeFound, fieldIndexes)) {
                return true;
            }
            // Record not found so restore original key
            item.SetKey(oldSessionId);
            return false;
        }

        public static bool Select(this SCSession item, IOrm orm, bool mustBeFound, IEnumerable<SCSessionFieldIndex> fieldIndexes)
        {
            return orm.Select(
                item.RecordData,
                mustBeFound,
                "SCSession",
                Utilities.NullableConvertAll(fieldIndexes, SCSessionOrm.CastFieldIndexToInt)
            );
        }

        public static bool Update(this SCSession item, IOrm orm)
        {
            return item.Update(orm, null);
        }

        public static bool Update(this SCSession item, IOrm orm, IEnumerable<SCSessionFieldIndex> fieldIndexes)
        {
           return orm.Update(
               item.RecordData,
               Utilities.NullableConvertAll(fieldIndexes, SCSessionOrm.CastFieldIndexToInt)
           );
        }

        public static void SetKey(this SCSession item, int sessionId)
        {
            item.SessionId = sessionId;
        }

        public static void GetKey(this SCSession item, out int sessionId)
        {
            sessionId = item.SessionId;
        }

        public static SCSession[] FindAll(IOrm orm, IEnumerable<SCSessionFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<SCSessionFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<SCSession[]> FindAllAsync(IOrm orm, IEnumerable<SCSessionFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCSessionFieldIndex> orderByFieldIndexes, int topLimitCount = -1)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static SCSession[] FindAll(IOrm orm, IEnumerable<SCSessionFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCSessionFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(
                orm.ReadAll(
                    SCSessionMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, SCSessionOrm.CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, SCSessionOrm.CastFieldIndexToInt),
                    topLimitCount,
                    distinct
                ),
                SCSession.Create
            );
        }

        public async static Task<SCSession[]> FindAllAsync(IOrm orm, IEnumerable<SCSessionFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<SCSessionFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(
                await orm.ReadAllAsync(
                    SCSessionMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, SCSessionOrm.CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, SCSessionOrm.CastFieldIndexToInt),
                    topLimitCount,
                    distinct
                ),
                SCSession.Create
            );
        }

        public static int InsertAll(IOrm orm, IList<SCSession> items)
        {
            return InsertAll(orm, items, null);
        }

        public static int InsertAll(IOrm orm, IList<SCSession> items, IEnumerable<SCSessionFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(
                Utilities.ConvertAll(items, SCSessionOrm.GetRecordData),
                Utilities.NullableConvertAll(fieldIndexes, SCSessionOrm.CastFieldIndexToInt)
            );
        }

        private static int CastFieldIndexToInt(SCSessionFieldIndex index)
        {
            return (int)index;
        }

        private static RecordData GetRecordData(SCSession item)
        {
            return item.RecordData;
        }

        #endregion
    }
}
