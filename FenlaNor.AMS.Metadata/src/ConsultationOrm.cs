/*
 * Extension and static methods that map each Consultation operation onto a single
 * DalneTor.Metadata.IOrm call. Single-item methods hand the item's RecordData to the orm, and
 * batch methods first pull the RecordData out of every item in the list. Typed
 * ConsultationFieldIndex lists become int lists through CastFieldIndexToInt before they reach the
 * orm, and the short overloads pass null for that list. The key is the single int ConsultationId,
 * read and written through GetKey and SetKey; Find moves it to the requested id before selecting
 * and puts the old one back when nothing is selected. Every sync method has an Async twin with the
 * same flow.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenlaNor.AMS.Metadata
{
    public static class ConsultationOrm
    {
        public static bool Find(
            this Consultation item, DalneTor.Metadata.IOrm orm, 
            int consultationId, 
            bool mustBeFound)
        {
            // Passing null for fieldIndexes routes to the full overload with no field subset; what
            // a null list means is left to NullableConvertAll and the orm.
            return Find(item, orm, consultationId, mustBeFound, null);
        }
        
        public static Task<bool> FindAsync(
            this Consultation item, DalneTor.Metadata.IOrm orm, 
            int consultationId, 
            bool mustBeFound)
        {
            return FindAsync(item, orm, consultationId, mustBeFound, null);
        }

        /// <summary>
        /// Loads the record for consultationId into item and returns Select's result. The id must
        /// be written into the item first, because Select takes no id and passes only the item's
        /// RecordData to the orm. Example: item holds key 7 and Find(..., 12, false, null) runs;
        /// the key becomes 12, and if Select returns false the key goes back to 7 and false is
        /// returned.
        /// </summary>
        public static bool Find(
            this Consultation item, DalneTor.Metadata.IOrm orm, 
            int consultationId, 
            bool mustBeFound, 
            IEnumerable<ConsultationFieldIndex> fieldIndexes)
        {
            int savedConsultationId;
            item.GetKey(out savedConsultationId);
            item.SetKey(consultationId);
            
            // On success the item keeps the new key.
            if (item.Select(orm, mustBeFound, fieldIndexes)) return true;
            
            // Only the key is restored; other field values are neither saved nor restored here. If
            // Select throws instead of returning false, this line is not reached and the item
            // keeps consultationId.
            item.SetKey(savedConsultationId);
            return false;
        }
        
        /// <summary>
        /// Same steps as Find. The key is restored only after the awaited select completes, so
        /// while it is pending the item already carries consultationId, and any other code holding
        /// this item sees the new key.
        /// </summary>
        public static async Task<bool> FindAsync(
            this Consultation item, DalneTor.Metadata.IOrm orm, 
            int consultationId, 
            bool mustBeFound, 
            IEnumerable<ConsultationFieldIndex> fieldIndexes)
        {
            int savedConsultationId;
            item.GetKey(out savedConsultationId);
            item.SetKey(consultationId);

            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) return true;
            
            item.SetKey(savedConsultationId);
            return false;
        }
        
        public static bool Select(
            this Consultation item, DalneTor.Metadata.IOrm orm, 
            bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }
        
        public static Task<bool> SelectAsync(
            this Consultation item, DalneTor.Metadata.IOrm orm, 
            bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// The table name "Consultation" is passed as a string alongside the record. mustBeFound is
        /// forwarded unchanged, so its effect is decided by the orm.
        /// </summary>
        public static bool Select(
            this Consultation item, DalneTor.Metadata.IOrm orm, 
            bool mustBeFound, 
            IEnumerable<ConsultationFieldIndex> fieldIndexes)
        {
            return orm.Select(
                item.RecordData, mustBeFound, 
                "Consultation", 
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        
        public static Task<bool> SelectAsync(
            this Consultation item, DalneTor.Metadata.IOrm orm, 
            bool mustBeFound, 
            IEnumerable<ConsultationFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(
                item.RecordData, mustBeFound, 
                "Consultation", 
                fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        
        public static void AddNew(
            this Consultation item, DalneTor.Metadata.IOrm orm)
        {
            AddNew(item, orm, null);
        }
        
        public static Task AddNewAsync(
            this Consultation item, DalneTor.Metadata.IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Inserts the item's record. When fieldIndexes is given, it is converted to the int
        /// positions the orm takes; nothing is returned to the caller.
        /// </summary>
        public static void AddNew(
            this Consultation item, DalneTor.Metadata.IOrm orm, IEnumerable<ConsultationFieldIndex> 
            fieldIndexes)
        {
            orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        
        public static async Task AddNewAsync(
            this Consultation item, DalneTor.Metadata.IOrm orm, IEnumerable<ConsultationFieldIndex> 
            fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        
        public static bool Update(
            this Consultation item, DalneTor.Metadata.IOrm orm)
        {
            return Update(item, orm, null);
        }
        
        public static Task<bool> UpdateAsync(
            this Consultation item, DalneTor.Metadata.IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Returns the orm's bool as is; the field list limits the update in the same way it limits
        /// AddNew.
        /// </summary>
        public static bool Update(
            this Consultation item, DalneTor.Metadata.IOrm orm, IEnumerable<ConsultationFieldIndex> 
            fieldIndexes)
        {
            return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        
        public static Task<bool> UpdateAsync(
            this Consultation item, DalneTor.Metadata.IOrm orm, IEnumerable<ConsultationFieldIndex> 
            fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        
        public static bool InsertOrUpdate(
            this Consultation item, DalneTor.Metadata.IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }
        
        public static Task<bool> InsertOrUpdateAsync(
            this Consultation item, DalneTor.Metadata.IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        /// <summary>
        /// Hands the insert-or-update choice to the orm in a single call; this method does not
        /// check whether the key already exists.
        /// </summary>
        public static bool InsertOrUpdate(
            this Consultation item, DalneTor.Metadata.IOrm orm, IEnumerable<ConsultationFieldIndex> 
            fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        
        public static Task<bool> InsertOrUpdateAsync(
            this Consultation item, DalneTor.Metadata.IOrm orm, IEnumerable<ConsultationFieldIndex> 
            fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        
        /// <summary>
        /// Unlike the other single-item operations, Delete takes no field list, and mustSucceed is
        /// forwarded as is.
        /// </summary>
        public static bool Delete(
            this Consultation item, DalneTor.Metadata.IOrm orm, 
            bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }
        
        public static Task<bool> DeleteAsync(
            this Consultation item, DalneTor.Metadata.IOrm orm, 
            bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }
        
        /// <summary>
        /// Deletes by id without loading the record first. A new Consultation gets only its key
        /// set, its other fields keep whatever Consultation's constructor gives them, and the call
        /// then goes through the instance Delete.
        /// </summary>
        public static bool Delete(
            DalneTor.Metadata.IOrm orm, 
            int consultationId, 
            bool mustSucceed)
        {
            Consultation item = new Consultation();
            item.SetKey(consultationId);
            return Delete(item, orm, mustSucceed);
        }
        
        public static Task<bool> DeleteAsync(
            DalneTor.Metadata.IOrm orm, 
            int consultationId, 
            bool mustSucceed)
        {
            Consultation item = new Consultation();
            item.SetKey(consultationId);
            return DeleteAsync(item, orm, mustSucceed);
        }

        /// <summary>
        /// The key is the single ConsultationId field. Find and the id-based Delete use SetKey and
        /// GetKey to save, set and restore it.
        /// </summary>
        public static void SetKey(this Consultation item, int consultationId)
        {
            item.ConsultationId = consultationId;
        }
        
        /// <summary>
        /// Hands the key back through an out parameter, mirroring SetKey; Find uses it to remember
        /// the key before overwriting it.
        /// </summary>
        public static void GetKey(this Consultation item, out int consultationId)
        {
            consultationId = item.ConsultationId;
        }

        /// <summary>
        /// Defaults make every filter optional: topLimitCount defaults to -1, and distinct is
        /// always false through this overload.
        /// </summary>
        public static Consultation[] FindAll(
            DalneTor.Metadata.IOrm orm, 
            IEnumerable<ConsultationFieldIndex> fieldIndexes = null, 
            string sqlCondition = null, 
            IEnumerable<ConsultationFieldIndex> orderByFieldIndexes = null, 
            int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        
        /// <summary>
        /// Unlike the sync overload, these parameters have no defaults, so callers must pass all
        /// five; distinct is fixed to false.
        /// </summary>
        public static Task<Consultation[]> FindAllAsync(
            DalneTor.Metadata.IOrm orm, 
            IEnumerable<ConsultationFieldIndex> fieldIndexes, 
            string sqlCondition, 
            IEnumerable<ConsultationFieldIndex> orderByFieldIndexes, 
            int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }
        
        /// <summary>
        /// Reads rows with ConsultationMetadata.Invariant describing the table, then wraps each
        /// returned RecordData in a Consultation through Consultation.Create. fieldIndexes and
        /// orderByFieldIndexes are converted separately, and sqlCondition is passed through to the
        /// orm as raw text.
        /// </summary>
        public static Consultation[] FindAll(
            DalneTor.Metadata.IOrm orm, 
            IEnumerable<ConsultationFieldIndex> fieldIndexes, 
            string sqlCondition, 
            IEnumerable<ConsultationFieldIndex> orderByFieldIndexes, 
            int topLimitCount, 
            bool distinct)
        {
            return orm.ReadAll(
                        ConsultationMetadata.Invariant, 
                        fieldIndexes.NullableConvertAll(CastFieldIndexToInt), 
                        sqlCondition, 
                        orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), 
                        topLimitCount, 
                        distinct)
                    .ConvertAll(Consultation.Create);
        }
        
        public static async Task<Consultation[]> FindAllAsync(
            DalneTor.Metadata.IOrm orm, 
            IEnumerable<ConsultationFieldIndex> fieldIndexes, 
            string sqlCondition, 
            IEnumerable<ConsultationFieldIndex> orderByFieldIndexes, 
            int topLimitCount, 
            bool distinct)
        {
            // The await sits inside the parentheses so that ConvertAll runs on the finished result
            // rather than on the task.
            return (await orm.ReadAllAsync(
                        ConsultationMetadata.Invariant, 
                        fieldIndexes.NullableConvertAll(CastFieldIndexToInt), 
                        sqlCondition, 
                        orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), 
                        topLimitCount, 
                        distinct))
                    .ConvertAll(Consultation.Create);
        }
        
        public static int InsertAll(
            DalneTor.Metadata.IOrm orm, 
            IList<Consultation> items)
        {
            return InsertAll(orm, items, null);
        }
        
        public static Task<int> InsertAllAsync(
            DalneTor.Metadata.IOrm orm, 
            IList<Consultation> items)
        {
            return InsertAllAsync(orm, items, null);
        }
        
        /// <summary>
        /// Each item is reduced to its RecordData through GetRecordData before the batch goes to
        /// the orm. The int returned is the orm's value, passed back unchanged.
        /// </summary>
        public static int InsertAll(
            DalneTor.Metadata.IOrm orm, 
            IList<Consultation> items, 
            IEnumerable<ConsultationFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        
        public static Task<int> InsertAllAsync(
            DalneTor.Metadata.IOrm orm, 
            IList<Consultation> items, 
            IEnumerable<ConsultationFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        
        public static int UpdateAll(
            DalneTor.Metadata.IOrm orm, 
            IList<Consultation> items)
        {
            return UpdateAll(orm, items, null);
        }
        
        public static Task<int> UpdateAllAsync(
            DalneTor.Metadata.IOrm orm, 
            IList<Consultation> items)
        {
            return UpdateAllAsync(orm, items, null);
        }
        
        /// <summary>
        /// Same batch shape as InsertAll, with each record sent to the orm's UpdateAll.
        /// </summary>
        public static int UpdateAll(
            DalneTor.Metadata.IOrm orm, 
            IList<Consultation> items, 
            IEnumerable<ConsultationFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        
        public static Task<int> UpdateAllAsync(
            DalneTor.Metadata.IOrm orm, 
            IList<Consultation> items, 
            IEnumerable<ConsultationFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        
        public static int InsertOrUpdateAll(
            DalneTor.Metadata.IOrm orm, 
            IList<Consultation> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }
        
        public static Task<int> InsertOrUpdateAllAsync(
            DalneTor.Metadata.IOrm orm, 
            IList<Consultation> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }
        
        /// <summary>
        /// Same batch shape as InsertAll; the orm decides, for each record, whether to insert or
        /// update it.
        /// </summary>
        public static int InsertOrUpdateAll(
            DalneTor.Metadata.IOrm orm, 
            IList<Consultation> items, 
            IEnumerable<ConsultationFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        
        public static Task<int> InsertOrUpdateAllAsync(
            DalneTor.Metadata.IOrm orm, 
            IList<Consultation> items, 
            IEnumerable<ConsultationFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
        }
        
        /// <summary>
        /// Takes no field list, matching the single-item Delete; the records are collected the same
        /// way as in InsertAll.
        /// </summary>
        public static int DeleteAll(
            DalneTor.Metadata.IOrm orm, 
            IList<Consultation> items)
        {
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }
        
        public static Task<int> DeleteAllAsync(
            DalneTor.Metadata.IOrm orm, 
            IList<Consultation> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }

        /// <summary>
        /// Turns a typed field index into the int position the orm works with. It is the converter
        /// for every field list in this class, including the order-by list.
        /// </summary>
        private static int CastFieldIndexToInt(ConsultationFieldIndex index)
        {
            return (int)index;
        }
        
        /// <summary>
        /// Converter the batch methods use to pull the record out of each item.
        /// </summary>
        private static DalneTor.Metadata.RecordData GetRecordData(Consultation item)
        {
            return item.RecordData;
        }
    }
}
