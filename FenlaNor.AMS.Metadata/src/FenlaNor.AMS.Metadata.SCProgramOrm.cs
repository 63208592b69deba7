/*
 * Adds data-access extension and static methods for SCProgram that turn typed calls into calls on
 * an IOrm. Every method hands the orm the item's RecordData. Any SCProgramFieldIndex list is first
 * turned into ints with CastFieldIndexToInt, and table-wide reads use SCProgramMetadata.Invariant.
 * The key is the single int ProgramId, set and read through SetKey and GetKey, and Find relies on
 * that pair to point an item at another key and put the old key back when nothing matches. Each
 * operation comes in a sync and an async form, and the shorter overloads pass null for the omitted
 * field list.
 */
namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Provides ORM extension methods for SCProgram
    /// </summary>
    public static class SCProgramOrm
    {
        /// <summary>
        /// Converts an enum member to its underlying integer, the form the orm takes for field
        /// lists; a member whose value is 3 is sent as 3. Every NullableConvertAll call below uses
        /// it as a method group, so the numbers the orm sees are exactly the enum's values.
        /// </summary>
        private static int CastFieldIndexToInt(SCProgramFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Selector passed to Utilities.ConvertAll by the bulk methods to take each SCProgram's
        /// record out of the list, so the orm receives records rather than wrapper objects.
        /// </summary>
        private static DalneTor.Metadata.RecordData GetRecordData(SCProgram item)
        {
            return item.RecordData;
        }

        #region Find

        /// <summary>
        /// Passes null as the field list to the five-argument Find, whose key save-and-restore
        /// steps apply unchanged.
        /// </summary>
        public static bool Find(this SCProgram item,
                DalneTor.Metadata.IOrm orm,
                int programId,
                bool mustBeFound)
        {
            return item.Find(orm, programId, mustBeFound, null);
        }

        /// <summary>
        /// Async form of the four-argument Find; it returns the five-argument FindAsync's task
        /// without awaiting it here.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> FindAsync(this SCProgram item,
                DalneTor.Metadata.IOrm orm,
                int programId,
                bool mustBeFound)
        {
            return item.FindAsync(orm, programId, mustBeFound, null);
        }

        /// <summary>
        /// Loads the row whose key is programId into this item. Select takes only the record and no
        /// key argument, so the key has to be written into the record first; the current key is
        /// saved beforehand because SetKey overwrites ProgramId.
        /// </summary>
        public static bool Find(this SCProgram item,
                DalneTor.Metadata.IOrm orm,
                int programId,
                bool mustBeFound,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes)
        {
            int savedProgramId;
            item.GetKey(out savedProgramId);
            item.SetKey(programId);
            if (item.Select(orm, mustBeFound, fieldIndexes))
            {
                // A match leaves ProgramId set to programId.
                return true;
            }
            else
            {
                // No match, so the earlier key is put back and the item keeps pointing at the row
                // it had before. Example: an item with ProgramId 5 asked to find 9 returns false
                // and still has ProgramId 5. Only the key is restored; this method resets no other
                // field.
                item.SetKey(savedProgramId);
                return false;
            }
        }

        /// <summary>
        /// Same steps as the synchronous Find. The old key is restored only after the awaited
        /// SelectAsync has finished and reported no match, so the item holds programId while the
        /// query runs.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> FindAsync(this SCProgram item,
                DalneTor.Metadata.IOrm orm,
                int programId,
                bool mustBeFound,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes)
        {
            int savedProgramId;
            item.GetKey(out savedProgramId);
            item.SetKey(programId);
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
            {
                return true;
            }
            else
            {
                item.SetKey(savedProgramId);
                return false;
            }
        }

        #endregion

        #region Select

        /// <summary>
        /// Reads by the key already in the item, with null as the field list; call SetKey first, or
        /// use Find, which sets the key itself.
        /// </summary>
        public static bool Select(this SCProgram item,
                DalneTor.Metadata.IOrm orm,
                bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        public static System.Threading.Tasks.Task<bool> SelectAsync(this SCProgram item,
                DalneTor.Metadata.IOrm orm,
                bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// Hands the record, the mustBeFound flag and the table name "SCProgram" to the orm; what
        /// mustBeFound changes when no row matches is decided by the orm. The field list is
        /// converted through NullableConvertAll before the call.
        /// </summary>
        public static bool Select(this SCProgram item,
                DalneTor.Metadata.IOrm orm,
                bool mustBeFound,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "SCProgram",
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Async twin of Select; it returns the orm's task directly, so nothing is awaited and no
        /// state changes in this method.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> SelectAsync(this SCProgram item,
                DalneTor.Metadata.IOrm orm,
                bool mustBeFound,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "SCProgram",
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region Insert

        /// <summary>
        /// Inserts the item's record with null as the field list; unlike Update, there is no bool
        /// result to check.
        /// </summary>
        public static void AddNew(this SCProgram item,
                DalneTor.Metadata.IOrm orm)
        {
            item.AddNew(orm, null);
        }

        public static System.Threading.Tasks.Task AddNewAsync(this SCProgram item,
                DalneTor.Metadata.IOrm orm)
        {
            return item.AddNewAsync(orm, null);
        }

        /// <summary>
        /// Passes the record and the converted field list to orm.Insert. No key is read or set
        /// here, so whatever ProgramId the record holds goes to the orm as it is.
        /// </summary>
        public static void AddNew(this SCProgram item,
                DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Awaits InsertAsync, so the returned Task completes only after the orm's insert does.
        /// </summary>
        public static async System.Threading.Tasks.Task AddNewAsync(this SCProgram item,
                DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region Update

        /// <summary>
        /// Updates with null as the field list and returns the orm's bool result.
        /// </summary>
        public static bool Update(this SCProgram item,
                DalneTor.Metadata.IOrm orm)
        {
            return item.Update(orm, null);
        }

        public static System.Threading.Tasks.Task<bool> UpdateAsync(this SCProgram item,
                DalneTor.Metadata.IOrm orm)
        {
            return item.UpdateAsync(orm, null);
        }

        /// <summary>
        /// Forwards the record and the converted field list to orm.Update and returns its bool
        /// unchanged. No key argument is passed, so the record, with the ProgramId set through
        /// SetKey, is the only place the orm can take the key from.
        /// </summary>
        public static bool Update(this SCProgram item,
                DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> UpdateAsync(this SCProgram item,
                DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region InsertOrUpdate

        /// <summary>
        /// Insert-or-update with null as the field list; the bool comes from the orm.
        /// </summary>
        public static bool InsertOrUpdate(this SCProgram item,
                DalneTor.Metadata.IOrm orm)
        {
            return item.InsertOrUpdate(orm, null);
        }

        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this SCProgram item,
                DalneTor.Metadata.IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null);
        }

        /// <summary>
        /// Makes a single orm.InsertOrUpdate call; the choice between insert and update is made
        /// entirely in the orm, not here.
        /// </summary>
        public static bool InsertOrUpdate(this SCProgram item,
                DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this SCProgram item,
                DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region Delete

        /// <summary>
        /// Deletes using the item's record; mustSucceed is passed on unchanged and the bool result
        /// comes from the orm.
        /// </summary>
        public static bool Delete(this SCProgram item,
                DalneTor.Metadata.IOrm orm,
                bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static System.Threading.Tasks.Task<bool> DeleteAsync(this SCProgram item,
                DalneTor.Metadata.IOrm orm,
                bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes by key without loading the row. A new SCProgram gets only ProgramId set, with
        /// every other field left as a new SCProgram starts out, and then goes through the instance
        /// Delete.
        /// </summary>
        public static bool Delete(DalneTor.Metadata.IOrm orm,
                int programId,
                bool mustSucceed)
        {
            SCProgram item = new SCProgram();
            item.SetKey(programId);
            return item.Delete(orm, mustSucceed);
        }

        /// <summary>
        /// Same as the key-only Delete, but it returns DeleteAsync's task without awaiting it.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> DeleteAsync(DalneTor.Metadata.IOrm orm,
                int programId,
                bool mustSucceed)
        {
            SCProgram item = new SCProgram();
            item.SetKey(programId);
            return item.DeleteAsync(orm, mustSucceed);
        }

        #endregion

        #region Key

        /// <summary>
        /// Writes the one key column, ProgramId. Find, the key-only Delete and any caller of Select
        /// use it to point the record at a row.
        /// </summary>
        public static void SetKey(this SCProgram item, int programId)
        {
            item.ProgramId = programId;
        }

        /// <summary>
        /// Reads the key through an out parameter so Find can save it before SetKey overwrites it.
        /// </summary>
        public static void GetKey(this SCProgram item, out int programId)
        {
            programId = item.ProgramId;
        }

        #endregion

        #region FindAll

        /// <summary>
        /// Forwards to the six-argument FindAll with distinct set to false.
        /// </summary>
        public static SCProgram[] FindAll(
                DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes,
                string sqlCondition,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> orderByFieldIndexes,
                int topLimitCount)
        {
            return FindAll(orm, fieldIndexes,
                    sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static System.Threading.Tasks.Task<SCProgram[]> FindAllAsync(
                DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes,
                string sqlCondition,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> orderByFieldIndexes,
                int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes,
                    sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Reads many rows into new SCProgram objects. SCProgramMetadata.Invariant tells the orm
        /// which record layout to read, and both field lists go through CastFieldIndexToInt.
        /// sqlCondition, topLimitCount and distinct are passed on as given, and this code neither
        /// checks nor changes them.
        /// </summary>
        public static SCProgram[] FindAll(
                DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes,
                string sqlCondition,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> orderByFieldIndexes,
                int topLimitCount,
                bool distinct)
        {
            var recordDataList = orm.ReadAll(SCProgramMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                    topLimitCount,
                    distinct);
            // Each returned record is wrapped by SCProgram.Create through Utilities.ConvertAll to
            // build the result array.
            return Utilities.ConvertAll(recordDataList, SCProgram.Create);
        }

        /// <summary>
        /// Awaits ReadAllAsync before wrapping, because the records must exist before
        /// SCProgram.Create can run on them.
        /// </summary>
        public static async System.Threading.Tasks.Task<SCProgram[]> FindAllAsync(
                DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes,
                string sqlCondition,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> orderByFieldIndexes,
                int topLimitCount,
                bool distinct)
        {
            var recordDataList = await orm.ReadAllAsync(SCProgramMetadata.Invariant,
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt),
                    sqlCondition,
                    Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt),
                    topLimitCount,
                    distinct);
            return Utilities.ConvertAll(recordDataList, SCProgram.Create);
        }

        #endregion

        #region InsertAll

        /// <summary>
        /// Bulk insert with null as the field list.
        /// </summary>
        public static int InsertAll(DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IList<SCProgram> items)
        {
            return InsertAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> InsertAllAsync(DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IList<SCProgram> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Takes every item's record with GetRecordData, then makes one orm.InsertAll call with the
        /// converted field list and returns the int the orm reports.
        /// </summary>
        public static int InsertAll(DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IList<SCProgram> items,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData),
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> InsertAllAsync(DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IList<SCProgram> items,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData),
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region UpdateAll

        /// <summary>
        /// Bulk update with null as the field list.
        /// </summary>
        public static int UpdateAll(DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IList<SCProgram> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> UpdateAllAsync(DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IList<SCProgram> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Records are taken from the list with GetRecordData and handed to one orm.UpdateAll call;
        /// each record carries its own ProgramId for the orm to match on.
        /// </summary>
        public static int UpdateAll(DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IList<SCProgram> items,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData),
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> UpdateAllAsync(DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IList<SCProgram> items,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData),
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region InsertOrUpdateAll

        /// <summary>
        /// Bulk insert-or-update with null as the field list.
        /// </summary>
        public static int InsertOrUpdateAll(DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IList<SCProgram> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IList<SCProgram> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// Makes one orm.InsertOrUpdateAll call over all records; whether each record is inserted
        /// or updated is decided by the orm.
        /// </summary>
        public static int InsertOrUpdateAll(DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IList<SCProgram> items,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData),
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IList<SCProgram> items,
                System.Collections.Generic.IEnumerable<SCProgramFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData),
                    Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion

        #region DeleteAll

        /// <summary>
        /// Unlike the other bulk methods this takes no field list, since only the records are sent
        /// to orm.DeleteAll; the int result comes from the orm.
        /// </summary>
        public static int DeleteAll(DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IList<SCProgram> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static System.Threading.Tasks.Task<int> DeleteAllAsync(DalneTor.Metadata.IOrm orm,
                System.Collections.Generic.IList<SCProgram> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        #endregion
    }
}
