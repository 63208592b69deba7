/*
 * Extension and static methods that read and write ReportLayoutField records through an IOrm,
 * identified by a four-part key: reportLayoutId, sourceType, sourceId and fieldId. Each operation
 * comes as a synchronous and an async pair, and most also have a shorter overload that passes null
 * for the field list. The full overload converts the ReportLayoutFieldFieldIndex values to ints
 * with CastFieldIndexToInt and hands the item's RecordData to the matching IOrm call. Find is
 * built on GetKey, SetKey and Select: it writes the wanted key into the item, selects, and puts
 * the old key back if nothing was found. The many-record methods map each item to its RecordData
 * through GetRecordData before passing the list on.
 */
namespace FenlaNor.AMS.Metadata
{
    #region using

    using DalneTor.Metadata;

    #endregion

    /// <user-defined>
    /// <summary>
    /// Object-Relational Mapping (ORM) for <see cref="ReportLayoutField"/>.
    /// </summary>
    /// </user-defined>
    /// <remarks>
    /// This is machine generated content so DO NOT MODIFY.
    /// If structural changes are required,
    /// add to the user-defined areas only if possible.
    /// </remarks>
    public static class ReportLayoutFieldOrm
    {
        #region Find

        /// <user-defined>
        /// Find record.
        /// </user-defined>
        public static bool Find(
            this ReportLayoutField
            item
            , IOrm orm
            , int reportLayoutId
            , ReportLayoutFieldSourceType sourceType
            , int sourceId
            , int fieldId
            , bool
                mustBeFound
            )
        {
            // Forwards with null field indexes. Select passes that null through
            // Utilities.NullableConvertAll to orm.Select, and how a null list affects which
            // columns are read is up to the IOrm.
            return Find(item, orm
                , reportLayoutId,
                sourceType
                , sourceId
                , fieldId
                , mustBeFound
                , null);
        }

        /// <user-defined>
        /// Find record.
        /// </user-defined>
        public static System.Threading.Tasks.Task<bool> FindAsync(
            this ReportLayoutField
            item
            , IOrm orm
            , int reportLayoutId
            , ReportLayoutFieldSourceType sourceType
            , int sourceId
            , int fieldId
            , bool
                mustBeFound
            )
        {
            // Returns the task from the full FindAsync without awaiting it, so the result and any
            // exception surface when the caller awaits.
            return FindAsync(item, orm
                , reportLayoutId,
                sourceType
                , sourceId
                , fieldId
                , mustBeFound
                , null);
        }

        /// <user-defined>
        /// Find record.
        /// </user-defined>
        public static bool Find(
            this ReportLayoutField
            item
            , IOrm orm
            , int reportLayoutId
            , ReportLayoutFieldSourceType sourceType
            , int sourceId
            , int fieldId
            , bool
                mustBeFound
            , System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes
            )
        {
            // Save current key
            int
                savedReportLayoutId
                ;
            ReportLayoutFieldSourceType
                savedSourceType
                ;
            int
                savedSourceId
                ;
            int
                savedFieldId
                ;

            // GetKey and SetKey list the four key parts in the same order, so this save and the
            // restore below round-trip exactly. For example, with the item keyed (5, a, 2, 7) and
            // a call for (10, b, 3, 4), a false select leaves it keyed (5, a, 2, 7) again.
            GetKey(item, out
                savedReportLayoutId,
                out
                savedSourceType
                , out
                savedSourceId
                , out
                savedFieldId);

            // Set new key
            SetKey(item,
                reportLayoutId,
                sourceType
                , sourceId
                , fieldId
                );

            // Find using new key
            if (Select(
                item
                , orm
                , mustBeFound
                , fieldIndexes
                ))
            {
                // On success the item keeps the requested key along with whatever orm.Select left
                // in its RecordData, and the saved key is discarded.
                return true
                    ;
            }

            // Restore key
            SetKey(item, savedReportLayoutId,
                savedSourceType
                , savedSourceId
                , savedFieldId
                );


            // Only a false return from Select reaches the restore above. If Select throws, the
            // restore is skipped and the item keeps the requested key. Only the four key
            // properties are saved and restored; nothing else in RecordData is.
            return false
                ;
        }

        /// <user-defined>
        /// Find record.
        /// </user-defined>
        public static async System.Threading.Tasks.Task<bool> FindAsync(
            this ReportLayoutField
            item
            , IOrm orm
            , int reportLayoutId
            , ReportLayoutFieldSourceType sourceType
            , int sourceId
            , int fieldId
            , bool
                mustBeFound
            , System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes
            )
        {
            // Save current key
            int
                savedReportLayoutId
                ;
            ReportLayoutFieldSourceType
                savedSourceType
                ;
            int
                savedSourceId
                ;
            int
                savedFieldId
                ;

            // Same save, set, select and restore sequence as the synchronous Find. The item holds
            // the requested key for the whole time the select is awaited, so any other use of the
            // same item during that time sees the new key.
            GetKey(item, out
                savedReportLayoutId,
                out
                savedSourceType
                , out
                savedSourceId
                , out
                savedFieldId);

            // Set new key
            SetKey(item,
                reportLayoutId,
                sourceType
                , sourceId
                , fieldId
                );

            // Find using new key
            if (await SelectAsync(
                item
                , orm
                , mustBeFound
                , fieldIndexes
                ))
            {
                // As in Find, a true result keeps the new key and drops the saved one.
                return true
                    ;
            }

            // Restore key
            SetKey(item, savedReportLayoutId, savedSourceType
                , savedSourceId, savedFieldId
                );


            // Reached only when SelectAsync completed with false. A faulted task rethrows at the
            // await and skips the restore.
            return false
                ;
        }

        #endregion Find

        #region Select

        /// <user-defined>
        /// Select record.
        /// </user-defined>
        public static bool Select(
            this ReportLayoutField
            item
            , IOrm orm
            , bool
                mustBeFound
            )
        {
            // Selects using whatever key is already set on the item, passing null field indexes as
            // the Find overloads do.
            return Select(item, orm
                , mustBeFound
                , null);
        }

        /// <user-defined>
        /// Select record.
        /// </user-defined>
        public static System.Threading.Tasks.Task<bool> SelectAsync(
            this ReportLayoutField
            item
            , IOrm orm
            , bool
                mustBeFound
            )
        {
            // Returns the task from the full SelectAsync directly, with null field indexes.
            return SelectAsync(item, orm
                , mustBeFound
                , null);
        }

        /// <user-defined>
        /// Select record.
        /// </user-defined>
        public static bool Select(
            this ReportLayoutField
            item
            , IOrm orm
            , bool
                mustBeFound
            , System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes
            )
        {
            // Passes the item's RecordData, the mustBeFound flag, the literal table name
            // "ReportLayoutField" and the converted field list straight to orm.Select, and returns
            // its result unchanged. No checks are added here, so what mustBeFound does when no row
            // matches is decided by the IOrm.
            return orm.Select(
                item.RecordData, mustBeFound, "ReportLayoutField",
                Utilities.NullableConvertAll(fieldIndexes,
                    CastFieldIndexToInt));
        }

        /// <user-defined>
        /// Select record.
        /// </user-defined>
        public static System.Threading.Tasks.Task<bool> SelectAsync(
            this ReportLayoutField
            item
            , IOrm orm
            , bool
                mustBeFound
            , System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes
            )
        {
            // Same arguments as Select, returning the IOrm task itself instead of awaiting it.
            return orm.SelectAsync(
                item.RecordData, mustBeFound, "ReportLayoutField",
                Utilities.NullableConvertAll(fieldIndexes,
                    CastFieldIndexToInt));
        }
        #endregion Select

        #region AddNew

        /// <user-defined>
        /// Insert record.
        /// </user-defined>
        public static void AddNew(
            this ReportLayoutField
            item
            , IOrm orm
            )
        {
            // Insert without a field list, passing null as the other short overloads do.
            AddNew(item, orm
                , null);
        }

        /// <user-defined>
        /// Insert record.
        /// </user-defined>
        public static System.Threading.Tasks.Task AddNewAsync(
            this ReportLayoutField
            item
            , IOrm orm
            )
        {
            // Returns the task from the full AddNewAsync with a null field list.
            return AddNewAsync(item, orm
                , null);
        }

        /// <user-defined>
        /// Insert record.
        /// </user-defined>
        public static void AddNew(
            this ReportLayoutField
            item
            , IOrm orm
            , System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes
            )
        {
            // Nothing is returned to the caller here, unlike Update and InsertOrUpdate, which hand
            // back the IOrm's bool.
            orm.Insert(
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <user-defined>
        /// Insert record.
        /// </user-defined>
        public static async System.Threading.Tasks.Task AddNewAsync(
            this ReportLayoutField
            item
            , IOrm orm
            , System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes
            )
        {
            // Awaited rather than returned, so this method's task completes only after
            // orm.InsertAsync has.
            await orm.InsertAsync(
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion AddNew

        #region Update

        /// <user-defined>
        /// Update record.
        /// </user-defined>
        public static bool Update(
            this ReportLayoutField
            item
            , IOrm orm
            )
        {
            // Update with a null field list, returning the full overload's bool.
            return Update(item, orm
                , null);
        }

        /// <user-defined>
        /// Update record.
        /// </user-defined>
        public static System.Threading.Tasks.Task<bool> UpdateAsync(
            this ReportLayoutField
            item
            , IOrm orm
            )
        {
            // Returns the full UpdateAsync task with a null field list.
            return UpdateAsync(item, orm
                , null);
        }

        /// <user-defined>
        /// Update record.
        /// </user-defined>
        public static bool Update(
            this ReportLayoutField
            item
            , IOrm orm
            , System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes
            )
        {
            // The bool from orm.Update is returned unchanged. Its meaning for a key that matches
            // no row is defined by the IOrm.
            return orm.Update(
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <user-defined>
        /// Update record.
        /// </user-defined>
        public static System.Threading.Tasks.Task<bool> UpdateAsync(
            this ReportLayoutField
            item
            , IOrm orm
            , System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes
            )
        {
            // Same arguments as Update, returning the IOrm task directly.
            return orm.UpdateAsync(
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion Update

        #region InsertOrUpdate

        /// <user-defined>
        /// Insert or update record.
        /// </user-defined>
        public static bool InsertOrUpdate(
            this ReportLayoutField
            item
            , IOrm orm
            )
        {
            // InsertOrUpdate with a null field list.
            return InsertOrUpdate(item, orm
                , null);
        }

        /// <user-defined>
        /// Insert or update record.
        /// </user-defined>
        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(
            this ReportLayoutField
            item
            , IOrm orm
            )
        {
            // Returns the full InsertOrUpdateAsync task with a null field list.
            return InsertOrUpdateAsync(item, orm
                , null);
        }

        /// <user-defined>
        /// Insert or update record.
        /// </user-defined>
        public static bool InsertOrUpdate(
            this ReportLayoutField
            item
            , IOrm orm
            , System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes
            )
        {
            // Returns orm.InsertOrUpdate's bool unchanged. Whether true means inserted or updated
            // is decided by the IOrm, not here.
            return orm.InsertOrUpdate(
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <user-defined>
        /// Insert or update record.
        /// </user-defined>
        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(
            this ReportLayoutField
            item
            , IOrm orm
            , System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes
            )
        {
            // Same arguments as InsertOrUpdate, returning the IOrm task directly.
            return orm.InsertOrUpdateAsync(
                item.RecordData,
                Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion InsertOrUpdate

        #region Delete

        /// <user-defined>
        /// Delete record.
        /// </user-defined>
        public static bool Delete(
            this ReportLayoutField
            item
            , IOrm orm
            , bool
                mustSucceed
            )
        {
            // Unlike the other single-record operations, Delete takes no field list: only
            // RecordData and mustSucceed reach the IOrm.
            return orm.Delete(item.RecordData, mustSucceed);
        }

        /// <user-defined>
        /// Delete record.
        /// </user-defined>
        public static System.Threading.Tasks.Task<bool> DeleteAsync(
            this ReportLayoutField
            item
            , IOrm orm
            , bool
                mustSucceed
            )
        {
            // Same as Delete, returning orm.DeleteAsync's task directly.
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <user-defined>
        /// Delete record.
        /// </user-defined>
        public static bool Delete(
            IOrm orm
            , int reportLayoutId
            , ReportLayoutFieldSourceType sourceType
            , int sourceId
            , int fieldId
            , bool
                mustSucceed
            )
        {
            // A fresh instance is used so the caller needs no loaded record. Only the four key
            // properties are set, and every other value stays as the ReportLayoutField constructor
            // leaves it.
            var arg = new ReportLayoutField();
            SetKey(arg,
                reportLayoutId,
                sourceType
                , sourceId
                , fieldId
                );
            // Goes through the instance Delete extension, so both delete paths end in the same
            // orm.Delete call.
            return arg.Delete(orm, mustSucceed);
        }

        /// <user-defined>
        /// Delete record.
        /// </user-defined>
        public static System.Threading.Tasks.Task<bool> DeleteAsync(
            IOrm orm
            , int reportLayoutId
            , ReportLayoutFieldSourceType sourceType
            , int sourceId
            , int fieldId
            , bool
                mustSucceed
            )
        {
            // Same fresh-instance approach as Delete above.
            var arg = new ReportLayoutField();
            SetKey(arg,
                reportLayoutId,
                sourceType
                , sourceId
                , fieldId
                );
            // Ends in orm.DeleteAsync through the instance DeleteAsync extension, with the task
            // returned unawaited.
            return arg.DeleteAsync(orm, mustSucceed);
        }

        #endregion Delete

        #region KeyAccess

        /// <user-defined>
        /// SetKey record.
        /// </user-defined>
        public static void SetKey(
            this ReportLayoutField
            item, int reportLayoutId, ReportLayoutFieldSourceType sourceType,
            int sourceId, int fieldId)
        {
            // Writes only the four key properties and never touches the database. Find uses this
            // both to set the requested key and to restore the saved one.
            item.ReportLayoutId
                = reportLayoutId;
            item.SourceType
                = sourceType;
            item.SourceId
                = sourceId;
            item.FieldId
                = fieldId;
        }

        /// <user-defined>
        /// GetKey record.
        /// </user-defined>
        public static void GetKey(
            this ReportLayoutField
            item, out int
                reportLayoutId, out
                ReportLayoutFieldSourceType
                sourceType
            , out int
                sourceId, out int
                fieldId)
        {
            // Out parameters come in the same order as SetKey's arguments, which Find relies on
            // when it passes the saved values back.
            reportLayoutId
                = item.ReportLayoutId
                ;
            sourceType
                =
                item.SourceType
                ;
            sourceId
                = item.SourceId
                ;
            fieldId
                = item.FieldId
                ;
        }

        #endregion KeyAccess

        #region FindAll

        /// <user-defined>
        /// Querying records.
        /// </user-defined>
        public static ReportLayoutField[] FindAll(IOrm orm,
            System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes
            , string sqlCondition
            , System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> orderByFieldIndexes
            , int topLimitCount
            )
        {
            // The non-distinct overload: passes false for distinct and every other argument
            // unchanged.
            return FindAll(orm, fieldIndexes
                , sqlCondition,
                orderByFieldIndexes
                , topLimitCount,
                false);
        }

        /// <user-defined>
        /// QueryAll records.
        /// </user-defined>
        public static System.Threading.Tasks.Task<ReportLayoutField[]> FindAllAsync(
            IOrm orm,
            System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes
            , string sqlCondition
            , System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> orderByFieldIndexes
            , int topLimitCount
            )
        {
            // Returns the full FindAllAsync task with distinct set to false.
            return FindAllAsync(orm, fieldIndexes
                , sqlCondition,
                orderByFieldIndexes
                , topLimitCount,
                false);
        }

        /// <user-defined>
        /// Querying records.
        /// </user-defined>
        public static ReportLayoutField[] FindAll(IOrm orm,
            System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes
            , string sqlCondition
            , System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> orderByFieldIndexes
            , int topLimitCount,
            bool distinct
            )
        {
            // orm.ReadAll is given ReportLayoutFieldMetadata.Invariant, so the record layout comes
            // from that metadata, not from this class. The converted select and order-by lists,
            // the sqlCondition text as given, topLimitCount and distinct are passed straight
            // through. Utilities.ConvertAll then turns each returned record into a
            // ReportLayoutField with ReportLayoutField.Create.
            return Utilities.ConvertAll(
                orm.ReadAll(ReportLayoutFieldMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition,
                Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
                ReportLayoutField.Create);
        }

        /// <user-defined>
        /// QueryAll records.
        /// </user-defined>
        public static async System.Threading.Tasks.Task<ReportLayoutField[]> FindAllAsync(
            IOrm orm,
            System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes
            , string sqlCondition
            , System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> orderByFieldIndexes
            , int topLimitCount,
            bool distinct
            )
        {
            // Awaits orm.ReadAllAsync and then converts synchronously, so no ReportLayoutField is
            // created until the whole read has completed.
            return Utilities.ConvertAll(
                await orm.ReadAllAsync(ReportLayoutFieldMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition,
                Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct),
                ReportLayoutField.Create);
        }

        #endregion FindAll

        #region ManyOperations

        #region Insert

        /// <user-defined>
        /// Insert records.
        /// </user-defined>
        public static int InsertAll(IOrm orm,
            System.Collections.Generic.IList<ReportLayoutField> items)
        {
            // InsertAll with a null field list.
            return InsertAll(orm, items, null);
        }

        /// <user-defined>
        /// Insert records.
        /// </user-defined>
        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm,
            System.Collections.Generic.IList<ReportLayoutField> items)
        {
            // Returns the full InsertAllAsync task with a null field list.
            return InsertAllAsync(orm, items, null);
        }

        /// <user-defined>
        /// Insert records.
        /// </user-defined>
        public static int InsertAll(IOrm orm,
            System.Collections.Generic.IList<ReportLayoutField> items,
            System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes)
        {
            // Builds a list of RecordData from the items with GetRecordData, then lets
            // orm.InsertAll write them. The returned int is whatever orm.InsertAll reports.
            return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <user-defined>
        /// Insert records.
        /// </user-defined>
        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm,
            System.Collections.Generic.IList<ReportLayoutField> items,
            System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes)
        {
            // Same mapping as InsertAll, returning orm.InsertAllAsync's task directly.
            return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion Insert

        #region Update

        /// <user-defined>
        /// Update records.
        /// </user-defined>
        public static int UpdateAll(IOrm orm,
            System.Collections.Generic.IList<ReportLayoutField> items)
        {
            // UpdateAll with a null field list.
            return UpdateAll(orm, items, null);
        }

        /// <user-defined>
        /// Update records.
        /// </user-defined>
        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm,
            System.Collections.Generic.IList<ReportLayoutField> items)
        {
            // Returns the full UpdateAllAsync task with a null field list.
            return UpdateAllAsync(orm, items, null);
        }

        /// <user-defined>
        /// Update records.
        /// </user-defined>
        public static int UpdateAll(IOrm orm,
            System.Collections.Generic.IList<ReportLayoutField> items,
            System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes)
        {
            // Same mapping as InsertAll, ending in orm.UpdateAll. Each item's RecordData carries
            // its own key, as set for example through SetKey.
            return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <user-defined>
        /// Update records.
        /// </user-defined>
        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm,
            System.Collections.Generic.IList<ReportLayoutField> items,
            System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes)
        {
            // Same mapping, returning orm.UpdateAllAsync's task directly.
            return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion Update

        #region InsertOrUpdate

        /// <user-defined>
        /// Insert or update records.
        /// </user-defined>
        public static int InsertOrUpdateAll(IOrm orm,
            System.Collections.Generic.IList<ReportLayoutField> items)
        {
            // InsertOrUpdateAll with a null field list.
            return InsertOrUpdateAll(orm, items, null);
        }

        /// <user-defined>
        /// Insert or update records.
        /// </user-defined>
        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm,
            System.Collections.Generic.IList<ReportLayoutField> items)
        {
            // Returns the full InsertOrUpdateAllAsync task with a null field list.
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        /// <user-defined>
        /// Insert or update records.
        /// </user-defined>
        public static int InsertOrUpdateAll(IOrm orm,
            System.Collections.Generic.IList<ReportLayoutField> items,
            System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes)
        {
            // Same mapping as InsertAll, ending in orm.InsertOrUpdateAll and returning its int
            // unchanged.
            return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        /// <user-defined>
        /// Insert or update records.
        /// </user-defined>
        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm,
            System.Collections.Generic.IList<ReportLayoutField> items,
            System.Collections.Generic.IEnumerable<ReportLayoutFieldFieldIndex> fieldIndexes)
        {
            // Same mapping, returning orm.InsertOrUpdateAllAsync's task directly.
            return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
        }

        #endregion InsertOrUpdate

        #region Delete

        /// <user-defined>
        /// Delete records.
        /// </user-defined>
        public static int DeleteAll(IOrm orm,
            System.Collections.Generic.IList<ReportLayoutField> items)
        {
            // Deletes have no field-list overload: each item's RecordData goes to orm.DeleteAll as
            // is.
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        /// <user-defined>
        /// Delete records.
        /// </user-defined>
        public static System.Threading.Tasks.Task<int> DeleteAllAsync(IOrm orm,
            System.Collections.Generic.IList<ReportLayoutField> items)
        {
            // Same mapping as DeleteAll, returning orm.DeleteAllAsync's task directly.
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

        #endregion Delete

        #endregion ManyOperations

        #region Data

        /// <summary>
        /// Used as the converter for every fieldIndexes and orderByFieldIndexes argument in this
        /// class, since the IOrm calls and ReadAll take the field list as ints.
        /// </summary>
        private static int CastFieldIndexToInt(ReportLayoutFieldFieldIndex index)
        {
            // A plain enum cast to its underlying integer value, with no range check.
            return (int)index;
        }

        /// <summary>
        /// Method group passed to Utilities.ConvertAll by the many-record operations, turning each
        /// ReportLayoutField into the RecordData the IOrm works on.
        /// </summary>
        private static RecordData GetRecordData(ReportLayoutField item)
        {
            return item.RecordData;
        }

        #endregion Data
    }
}
