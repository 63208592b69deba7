using System;
using System.Collections.Generic;
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

using FenlaNor.AMS;

namespace FenlaNor.AMS.Metadata
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("nORM ORM", "1.0.0.0")]
    public static class AlertTemplateOrm
    {
        public static bool Find(this AlertTemplate item, IOrm orm, int alertTemplateId, bool mustBeFound)
        {
            return item.Find(orm, alertTemplateId, mustBeFound, null);
        }

        public static System.Threading.Tasks.Task<bool> FindAsync(this AlertTemplate item, IOrm orm, int alertTemplateId, bool mustBeFound)
        {
            return item.FindAsync(orm, alertTemplateId, mustBeFound, null);
        }

        public static bool Find(this AlertTemplate item, IOrm orm, int alertTemplateId, bool mustBeFound, IEnumerable<AlertTemplateFieldIndex> fieldIndexes)
        {
            int savedAlertTemplateId;

            item.GetKey(out savedAlertTemplateId);

            item.SetKey(alertTemplateId);

            if (item.Select(orm, mustBeFound, fieldIndexes))
                return true;

            item.SetKey(savedAlertTemplateId);
            return false;
        }

        public static async System.Threading.Tasks.Task<bool> FindAsync(this AlertTemplate item, IOrm orm, int alertTemplateId, bool mustBeFound, IEnumerable<AlertTemplateFieldIndex> fieldIndexes)
        {
            int savedAlertTemplateId;

            item.GetKey(out savedAlertTemplateId);

            item.SetKey(alertTemplateId);

            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
                return true;

            item.SetKey(savedAlertTemplateId);
            return false;
        }

        public static bool Select(this AlertTemplate item, IOrm orm, bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        public static System.Threading.Tasks.Task<bool> SelectAsync(this AlertTemplate item, IOrm orm, bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        public static bool Select(this AlertTemplate item, IOrm orm, bool mustBeFound, IEnumerable<AlertTemplateFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "AlertTemplate", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> SelectAsync(this AlertTemplate item, IOrm orm, bool mustBeFound, IEnumerable<AlertTemplateFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "AlertTemplate", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static void AddNew(this AlertTemplate item, IOrm orm)
        {
            item.AddNew(orm, null);
        }

        public static System.Threading.Tasks.Task AddNewAsync(this AlertTemplate item, IOrm orm)
        {
            return item.AddNewAsync(orm, null);
        }

        public static void AddNew(this AlertTemplate item, IOrm orm, IEnumerable<AlertTemplateFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static async System.Threading.Tasks.Task AddNewAsync(this AlertTemplate item, IOrm orm, IEnumerable<AlertTemplateFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(this AlertTemplate item, IOrm orm)
        {
            return item.Update(orm, null);
        }

        public static System.Threading.Tasks.Task<bool> UpdateAsync(this AlertTemplate item, IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        public static bool Update(this AlertTemplate item, IOrm orm, IEnumerable<AlertTemplateFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> UpdateAsync(this AlertTemplate item, IOrm orm, IEnumerable<AlertTemplateFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this AlertTemplate item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this AlertTemplate item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        public static bool InsertOrUpdate(this AlertTemplate item, IOrm orm, IEnumerable<AlertTemplateFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this AlertTemplate item, IOrm orm, IEnumerable<AlertTemplateFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Delete(this AlertTemplate item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static System.Threading.Tasks.Task<bool> DeleteAsync(this AlertTemplate item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        public static bool Delete(IOrm orm, int alertTemplateId, bool mustSucceed)
        {
            var temp = new AlertTemplate();
            temp.SetKey(alertTemplateId);
            return temp.Delete(orm, mustSucceed);
        }

        public static System.Threading.Tasks.Task<bool> DeleteAsync(IOrm orm, int alertTemplateId, bool mustSucceed)
        {
            var temp = new AlertTemplate();
            temp.SetKey(alertTemplateId);
            return temp.DeleteAsync(orm, mustSucceed);
        }

        public static void SetKey(this AlertTemplate item, int alertTemplateId)
        {
            item.AlertTemplateId = alertTemplateId;
        }

        public static void GetKey(this AlertTemplate item, out int alertTemplateId)
        {
            alertTemplateId = item.AlertTemplateId;
        }

        public static AlertTemplate[] FindAll(IOrm orm, IEnumerable<AlertTemplateFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<AlertTemplateFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static System.Threading.Tasks.Task<AlertTemplate[]> FindAllAsync(IOrm orm, IEnumerable<AlertTemplateFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<AlertTemplateFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static AlertTemplate[] FindAll(IOrm orm, IEnumerable<AlertTemplateFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<AlertTemplateFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(orm.ReadAll(AlertTemplateMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), AlertTemplate.Create);
        }

        public static async System.Threading.Tasks.Task<AlertTemplate[]> FindAllAsync(IOrm orm, IEnumerable<AlertTemplateFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<AlertTemplateFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
        {
            return Utilities.ConvertAll(await orm.ReadAllAsync(AlertTemplateMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), AlertTemplate.Create);
        }

        public static int InsertAll(IOrm orm, IList<AlertTemplate> items) 
        {
            return InsertAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, IList<AlertTemplate> items) 
        {
            return InsertAllAsync(orm, items, null);
        }

        public static int InsertAll(IOrm orm, IList<AlertTemplate> items, IEnumerable<AlertTemplateFieldIndex> fieldIndexes) 
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, IList<AlertTemplate> items, IEnumerable<AlertTemplateFieldIndex> fieldIndexes) 
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(IOrm orm, IList<AlertTemplate> items) 
        {
            return UpdateAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, IList<AlertTemplate> items) 
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(IOrm orm, IList<AlertTemplate> items, IEnumerable<AlertTemplateFieldIndex> fieldIndexes) 
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, IList<AlertTemplate> items, IEnumerable<AlertTemplateFieldIndex> fieldIndexes) 
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<AlertTemplate> items) 
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<AlertTemplate> items) 
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, IList<AlertTemplate> items, IEnumerable<AlertTemplateFieldIndex> fieldIndexes) 
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<AlertTemplate> items, IEnumerable<AlertTemplateFieldIndex> fieldIndexes) 
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static int DeleteAll(IOrm orm, IList<AlertTemplate> items) 
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static System.Threading.Tasks.Task<int> DeleteAllAsync(IOrm orm, IList<AlertTemplate> items) 
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        private static int CastFieldIndexToInt(AlertTemplateFieldIndex index)
        {
            return (int) index;
        }

        private static RecordData GetRecordData(AlertTemplate item)
        {
            return item.RecordData;
        }
    }
}
