using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;
using DalneTor.Utilities;

// AUTO-GENERATED CODE - DO NOT EDIT!

namespace FenlaNor.AMS.Metadata
{
    // ORM methods for AssessmentArea
    public static class AssessmentAreaOrm
    {
        // Search-related methods

        public static bool Find(this AssessmentArea item, IOrm orm, int areaId, 
            bool mustBeFound)
        {
            return Find(item, orm, areaId, mustBeFound, fieldIndexes: null);
        }

        public static Task<bool> FindAsync(this AssessmentArea item, IOrm orm, 
            int areaId, bool mustBeFound)
        {
            return FindAsync(item, orm, areaId, mustBeFound, fieldIndexes: null);
        }


        public static bool Find(this AssessmentArea item, IOrm orm, 
            int areaId, bool mustBeFound, IEnumerable<AssessmentAreaFieldIndex> fieldIndexes)
        {
            int oldKey;
            item.GetKey(out oldKey);
            item.SetKey(areaId);
            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            item.SetKey(oldKey);
            return false;
        }

        public static async Task<bool> FindAsync(this AssessmentArea item, IOrm orm, 
            int areaId, bool mustBeFound, IEnumerable<AssessmentAreaFieldIndex> fieldIndexes)
        {
            int oldKey;
            item.GetKey(out oldKey);
            item.SetKey(areaId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            item.SetKey(oldKey);
            return false;
        }


        public static bool Select(this AssessmentArea item, IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, fieldIndexes: null);
        }

        public static Task<bool> SelectAsync(this AssessmentArea item, IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, fieldIndexes: null);
        }

        public static bool Select(this AssessmentArea item, IOrm orm, bool mustBeFound, 
            IEnumerable<AssessmentAreaFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "AssessmentArea", 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> SelectAsync(this AssessmentArea item, IOrm orm, bool mustBeFound, 
            IEnumerable<AssessmentAreaFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "AssessmentArea", 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }


        // Insert-related methods

        public static void AddNew(this AssessmentArea item, IOrm orm)
        {
            item.AddNew(orm, fieldIndexes: null);
        }

        public static Task AddNewAsync(this AssessmentArea item, IOrm orm)
        {
            return item.AddNewAsync(orm, fieldIndexes: null);
        }

        public static void AddNew(this AssessmentArea item, IOrm orm, 
            IEnumerable<AssessmentAreaFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static async Task AddNewAsync(this AssessmentArea item, IOrm orm, 
            IEnumerable<AssessmentAreaFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }


        // Update-related methods

        public static bool Update(this AssessmentArea item, IOrm orm)
        {
            return item.Update(orm, fieldIndexes: null);
        }

        public static Task<bool> UpdateAsync(this AssessmentArea item, IOrm orm)
        {
            return item.UpdateAsync(orm, fieldIndexes: null);
        }

        public static bool Update(this AssessmentArea item, IOrm orm, 
            IEnumerable<AssessmentAreaFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> UpdateAsync(this AssessmentArea item, IOrm orm, 
            IEnumerable<AssessmentAreaFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }


        // InsertOrUpdate-related methods

        public static bool InsertOrUpdate(this AssessmentArea item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, fieldIndexes: null);
        }

        public static Task<bool> InsertOrUpdateAsync(this AssessmentArea item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, fieldIndexes: null);
        }

        public static bool InsertOrUpdate(this AssessmentArea item, IOrm orm, 
            IEnumerable<AssessmentAreaFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<bool> InsertOrUpdateAsync(this AssessmentArea item, IOrm orm, 
            IEnumerable<AssessmentAreaFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }


        // Delete-related methods

        public static bool Delete(this AssessmentArea item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static Task<bool> DeleteAsync(this AssessmentArea item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }


        public static bool Delete(IOrm orm, int areaId, bool mustSucceed)
        {
            var item = new AssessmentArea();
            item.SetKey(areaId);
            return item.Delete(orm, mustSucceed);
        }

        public static Task<bool> DeleteAsync(IOrm orm, int areaId, bool mustSucceed)
        {
            var item = new AssessmentArea();
            item.SetKey(areaId);
            return item.DeleteAsync(orm, mustSucceed);
        }


        // Key-related methods

        public static void SetKey(this AssessmentArea item, int areaId)
        {
            item.AreaId = areaId;
        }

        public static void GetKey(this AssessmentArea item, out int areaId)
        {
            areaId = item.AreaId;
        }


        // Read-related methods

        public static AssessmentArea[] FindAll(IOrm orm, 
            IEnumerable<AssessmentAreaFieldIndex> fieldIndexes = null, string sqlCondition = null, 
            IEnumerable<AssessmentAreaFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static Task<AssessmentArea[]> FindAllAsync(IOrm orm, 
            IEnumerable<AssessmentAreaFieldIndex> fieldIndexes, string sqlCondition, 
            IEnumerable<AssessmentAreaFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }


        public static AssessmentArea[] FindAll(IOrm orm, 
            IEnumerable<AssessmentAreaFieldIndex> fieldIndexes, string sqlCondition,
            IEnumerable<AssessmentAreaFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll<RecordData, AssessmentArea>(orm.ReadAll(AssessmentAreaMetadata.Invariant, 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, 
                Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), 
                topLimitCount, distinct), AssessmentArea.Create);
        }

        public static async Task<AssessmentArea[]> FindAllAsync(IOrm orm, 
            IEnumerable<AssessmentAreaFieldIndex> fieldIndexes, string sqlCondition,
            IEnumerable<AssessmentAreaFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll<RecordData, AssessmentArea>(await orm.ReadAllAsync(AssessmentAreaMetadata.Invariant, 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, 
                Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), 
                topLimitCount, distinct), AssessmentArea.Create);
        }


        // InsertAll-related methods

        public static int InsertAll(IOrm orm, IList<AssessmentArea> items)
        {
            return InsertAll(orm, items, fieldIndexes: null);
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<AssessmentArea> items)
        {
            return InsertAllAsync(orm, items, fieldIndexes: null);
        }


        public static int InsertAll(IOrm orm, IList<AssessmentArea> items, 
            IEnumerable<AssessmentAreaFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll<AssessmentArea, RecordData>(items, GetRecordData), 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertAllAsync(IOrm orm, IList<AssessmentArea> items, 
            IEnumerable<AssessmentAreaFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll<AssessmentArea, RecordData>(items, GetRecordData), 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }


        // UpdateAll-related methods

        public static int UpdateAll(IOrm orm, IList<AssessmentArea> items)
        {
            return UpdateAll(orm, items, fieldIndexes: null);
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<AssessmentArea> items)
        {
            return UpdateAllAsync(orm, items, fieldIndexes: null);
        }


        public static int UpdateAll(IOrm orm, IList<AssessmentArea> items, 
            IEnumerable<AssessmentAreaFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll<AssessmentArea, RecordData>(items, GetRecordData), 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> UpdateAllAsync(IOrm orm, IList<AssessmentArea> items, 
            IEnumerable<AssessmentAreaFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll<AssessmentArea, RecordData>(items, GetRecordData), 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }


        // InsertOrUpdateAll-related methods

        public static int InsertOrUpdateAll(IOrm orm, IList<AssessmentArea> items)
        {
            return InsertOrUpdateAll(orm, items, fieldIndexes: null);
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<AssessmentArea> items)
        {
            return InsertOrUpdateAllAsync(orm, items, fieldIndexes: null);
        }


        public static int InsertOrUpdateAll(IOrm orm, IList<AssessmentArea> items, 
            IEnumerable<AssessmentAreaFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll<AssessmentArea, RecordData>(items, GetRecordData), 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<AssessmentArea> items, 
            IEnumerable<AssessmentAreaFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll<AssessmentArea, RecordData>(items, GetRecordData), 
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }


        // DeleteAll-related methods

        public static int DeleteAll(IOrm orm, IList<AssessmentArea> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll<AssessmentArea, RecordData>(items, GetRecordData));
        }

        public static Task<int> DeleteAllAsync(IOrm orm, IList<AssessmentArea> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll<AssessmentArea, RecordData>(items, GetRecordData));
        }


        // PRIVATE

        private static int CastFieldIndexToInt(AssessmentAreaFieldIndex index)
        {
            return (int) index;
        }

        private static RecordData GetRecordData(AssessmentArea item)
        {
            return item.RecordData;
        }
    }
}
