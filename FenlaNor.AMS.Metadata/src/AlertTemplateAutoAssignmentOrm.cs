#region Using Directives

using System;

using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

#endregion

namespace FenlaNor.AMS.Metadata
{
   /// <summary>
   /// This class provides database methods for the AlertTemplateAutoAssignment table.
   /// </summary>
   public static class AlertTemplateAutoAssignmentOrm
   {
      #region Public Methods

      #region Find

      /// <summary>
      /// This method finds the first record which contains the specified search data. If no match is found the
      /// item remains unchanged and the value false is returned.
      /// </summary>
      /// <param name="item">The item to be selected found.</param>
      /// <param name="orm">The orm.</param>
      /// <param name="alertTemplateId">The value of the AlertTemplateId key used to find the item.</param>
      /// <param name="regionId">The value of the RegionId key used to find the item.</param>
      /// <param name="roleId">The value of the RoleId key used to find the item.</param>
      /// <param name="mustBeFound">If true the data must be selceted found otherwise an exception is thrown.</param>
      public static bool Find(this AlertTemplateAutoAssignment item, IOrm orm
         , int alertTemplateId, int regionId, int roleId, bool mustBeFound)
      {
         // Passes null for the field list. Each overload that omits fieldIndexes does the same.
         return Find(item, orm, alertTemplateId, regionId, roleId, mustBeFound, null);
      }

      /// <summary>
      /// This method finds the first record which contains the specified search data. If no match is found the
      /// item remains unchanged and the value false is returned.
      /// </summary>
      /// <param name="item">The item to be selected found.</param>
      /// <param name="orm">The orm.</param>
      /// <param name="alertTemplateId">The value of the AlertTemplateId key used to find the item.</param>
      /// <param name="regionId">The value of the RegionId key used to find the item.</param>
      /// <param name="roleId">The value of the RoleId key used to find the item.</param>
      /// <param name="mustBeFound">If true the data must be selceted found otherwise an exception is thrown.</param>
      public static async System.Threading.Tasks.Task<bool> FindAsync(this AlertTemplateAutoAssignment item, IOrm orm
         , int alertTemplateId, int regionId, int roleId, bool mustBeFound)
      {
         // Passes null for the field list, as the synchronous overload does.
         return await FindAsync(item, orm, alertTemplateId, regionId, roleId, mustBeFound, null);
      }

      /// <summary>
      /// This method finds the first record which contains the specified search data. If no match is found the
      /// item remains unchanged and the value false is returned.
      /// </summary>
      /// <param name="item">The item to be selected found.</param>
      /// <param name="orm">The orm.</param>
      /// <param name="alertTemplateId">The value of the AlertTemplateId key used to find the item.</param>
      /// <param name="regionId">The value of the RegionId key used to find the item.</param>
      /// <param name="roleId">The value of the RoleId key used to find the item.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be selected found. Other fields
      /// values will not be changed.</param>
      /// <param name="mustBeFound">If true the data must be selceted found otherwise an exception is thrown.</param>
      public static bool Find(this AlertTemplateAutoAssignment item, IOrm orm
         , int alertTemplateId, int regionId, int roleId, bool mustBeFound, System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes)
      {
         // The current key is saved first so it can be put back if no row matches. The item then
         // still holds the key it had before the call.
         int  savedAlertTemplateId, savedRegionId, savedRoleId;

         // Read the key before SetKey overwrites it. Reversing these two steps would save the
         // search key instead of the caller's key.
         GetKey(item, out savedAlertTemplateId, out savedRegionId, out savedRoleId);

         // Select identifies the row by the key held in the item, so the search values must be in
         // place before it runs.
         SetKey(item, alertTemplateId, regionId, roleId);

         // If select found data return true
         //
         if(Select(item, orm, mustBeFound,fieldIndexes))
         {
            // On a match the item keeps the new key and the fields that were selected.
            return true;
         }

         // Restore key
         //
         SetKey(item, savedAlertTemplateId, savedRegionId, savedRoleId);
   
         // If we get here we did not select found any data
         //
         return false;
      }

      /// <summary>
      /// This method finds the first record which contains the specified search data. If no match is found the
      /// item remains unchanged and the value false is returned.
      /// </summary>
      /// <param name="item">The item to be selected found.</param>
      /// <param name="orm">The orm.</param>
      /// <param name="alertTemplateId">The value of the AlertTemplateId key used to find the item.</param>
      /// <param name="regionId">The value of the RegionId key used to find the item.</param>
      /// <param name="roleId">The value of the RoleId key used to find the item.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be selected found. Other fields
      /// values will not be changed.</param>
      /// <param name="mustBeFound">If true the data must be selceted found otherwise an exception is thrown.</param>
      public static async System.Threading.Tasks.Task<bool> FindAsync(this AlertTemplateAutoAssignment item, IOrm orm
         , int alertTemplateId, int regionId, int roleId, bool mustBeFound, System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes)
      {
         // The save, set, select and restore steps match the synchronous Find. Keep the two
         // versions in step when either one changes.
         int  savedAlertTemplateId, savedRegionId, savedRoleId;

         // Read the key before SetKey overwrites it, so the caller's key can be restored.
         GetKey(item, out savedAlertTemplateId, out savedRegionId, out savedRoleId);

         // SelectAsync reads the key from the item, so the search values must be set before it is
         // awaited.
         SetKey(item, alertTemplateId, regionId, roleId);

         // If select found data return true
         //
         if(await SelectAsync(item, orm, mustBeFound,fieldIndexes))
         {
            // On a match the item keeps the new key and the fields that were selected.
            return true;
         }

         // Restore key
         //
         SetKey(item, savedAlertTemplateId, savedRegionId, savedRoleId);
   
         // If we get here we did not select found any data
         //
         return false;
      }

      #endregion

      #region Select

      /// <summary>
      /// This method selects from the database the item identified by its keys.
      /// </summary>
      /// <param name="item">The item to be selected found.</param>
      /// <param name="orm">The orm.</param>
      /// <param name="mustBeFound">If true the data must be selceted found otherwise an exception is thrown.</param>
      public static bool Select(this AlertTemplateAutoAssignment item, IOrm orm
         , bool mustBeFound)
      {
         // Passes null for the field list.
         return Select(item, orm, mustBeFound, null);
      }

      /// <summary>
      /// This method selects from the database the item identified by its keys.
      /// </summary>
      /// <param name="item">The item to be selected found.</param>
      /// <param name="orm">The orm.</param>
      /// <param name="mustBeFound">If true the data must be selceted found otherwise an exception is thrown.</param>
      public static System.Threading.Tasks.Task<bool> SelectAsync(this AlertTemplateAutoAssignment item, IOrm orm
         , bool mustBeFound)
      {
         // Passes null for the field list.
         return SelectAsync(item, orm, mustBeFound, null);
      }

      /// <summary>
      /// This method selects from the database the item identified by its keys.
      /// </summary>
      /// <param name="item">The item to be selected found.</param>
      /// <param name="orm">The orm.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be selected found. Other fields
      /// values will not be changed.</param>
      /// <param name="mustBeFound">If true the data must be selceted found otherwise an exception is thrown.</param>
      public static bool Select(this AlertTemplateAutoAssignment item, IOrm orm
         , bool mustBeFound
         , System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes)
      {
         // The row is located from the key fields already held in item.RecordData. Set them with
         // SetKey before calling. Only the listed fields are written back into the item.
         return orm.Select(
            item.RecordData,
            mustBeFound,
            "AlertTemplateAutoAssignment",
            Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      /// <summary>
      /// This method selects from the database the item identified by its keys.
      /// </summary>
      /// <param name="item">The item to be selected found.</param>
      /// <param name="orm">The orm.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be selected found. Other fields
      /// values will not be changed.</param>
      /// <param name="mustBeFound">If true the data must be selceted found otherwise an exception is thrown.</param>
      public static System.Threading.Tasks.Task<bool> SelectAsync(this AlertTemplateAutoAssignment item, IOrm orm
         , bool mustBeFound
         , System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes)
      {
         // Same call as Select, but the Task is returned directly without awaiting, so any
         // exception surfaces when the caller awaits it.
         return orm.SelectAsync(
            item.RecordData,
            mustBeFound,
            "AlertTemplateAutoAssignment",
            Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      #endregion

      #region AddNew

      /// <summary>
      /// This method inserts the item's data into the database.
      /// </summary>
      /// <param name="item">The source of the data to be inserted.</param>
      /// <param name="orm">The orm.</param>
      public static void AddNew(this AlertTemplateAutoAssignment item, IOrm orm)
      {
         // Passes null for the field list.
         AddNew(item, orm, null);
      }

      /// <summary>
      /// This method inserts the item's data into the database.
      /// </summary>
      /// <param name="item">The source of the data to be inserted.</param>
      /// <param name="orm">The orm.</param>
      public static async System.Threading.Tasks.Task AddNewAsync(this AlertTemplateAutoAssignment item, IOrm orm)
      {
         // Passes null for the field list.
         await AddNewAsync(item, orm, null);
      }

      /// <summary>
      /// This method inserts the item's data into the database.
      /// </summary>
      /// <param name="item">The source of the data to be inserted.</param>
      /// <param name="orm">The orm.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be inserted. Other fields
      /// will be set to their default values.</param>
      public static void AddNew(this AlertTemplateAutoAssignment item, IOrm orm, System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes)
      {
         // The whole RecordData is handed over, key fields included. Only the field list limits
         // which columns are written.
         orm.Insert(
            item.RecordData,
            Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      /// <summary>
      /// This method inserts the item's data into the database.
      /// </summary>
      /// <param name="item">The source of the data to be inserted.</param>
      /// <param name="orm">The orm.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be inserted. Other fields
      /// will be set to their default values.</param>
      public static async System.Threading.Tasks.Task AddNewAsync(this AlertTemplateAutoAssignment item, IOrm orm, System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes)
      {
         // Awaited here because the method is async, unlike the other wrappers, which return the
         // Task unchanged.
         await orm.InsertAsync(
            item.RecordData,
            Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      #endregion

      #region Update

      /// <summary>
      /// This method updates the item's data in the database.
      /// </summary>
      /// <param name="item">The source of the data to be updated.</param>
      /// <param name="orm">The orm.</param>
      public static bool Update(this AlertTemplateAutoAssignment item, IOrm orm)
      {
         // Passes null for the field list.
         return Update(item, orm, null);
      }

      /// <summary>
      /// This method updates the item's data in the database.
      /// </summary>
      /// <param name="item">The source of the data to be updated.</param>
      /// <param name="orm">The orm.</param>
      public static System.Threading.Tasks.Task<bool> UpdateAsync(this AlertTemplateAutoAssignment item, IOrm orm)
      {
         // Passes null for the field list.
         return UpdateAsync(item, orm, null);
      }

      /// <summary>
      /// This method updates the item's data in the database.
      /// </summary>
      /// <param name="item">The source of the data to be updated.</param>
      /// <param name="orm">The orm.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be updated. Other fields
      /// will not be changed in the database.</param>
      public static bool Update(this AlertTemplateAutoAssignment item, IOrm orm, System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes)
      {
         // The row to change is identified by the key in item.RecordData. The bool result comes
         // straight from the orm.
         return orm.Update(
            item.RecordData,
            Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      /// <summary>
      /// This method updates the item's data in the database.
      /// </summary>
      /// <param name="item">The source of the data to be updated.</param>
      /// <param name="orm">The orm.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be updated. Other fields
      /// will not be changed in the database.</param>
      public static System.Threading.Tasks.Task<bool> UpdateAsync(this AlertTemplateAutoAssignment item, IOrm orm, System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes)
      {
         // The Task is returned without awaiting, so errors appear when the caller awaits it.
         return orm.UpdateAsync(
            item.RecordData,
            Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      #endregion

      #region InsertOrUpdate

      /// <summary>
      /// This method inserts the item's data into the database's table or, if the record
      /// already exists, updates the existing record.
      /// </summary>
      /// <param name="item">The source of the data to be inserted or updated.</param>
      /// <param name="orm">The orm.</param>
      public static bool InsertOrUpdate(this AlertTemplateAutoAssignment item, IOrm orm)
      {
         // Passes null for the field list.
         return InsertOrUpdate(item, orm, null);
      }

      /// <summary>
      /// This method inserts the item's data into the database's table or, if the record
      /// already exists, updates the existing record.
      /// </summary>
      /// <param name="item">The source of the data to be inserted or updated.</param>
      /// <param name="orm">The orm.</param>
      public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this AlertTemplateAutoAssignment item, IOrm orm)
      {
         // Passes null for the field list.
         return InsertOrUpdateAsync(item, orm, null);
      }

      /// <summary>
      /// This method inserts the item's data into the database's table or, if the record
      /// already exists, updates the existing record.
      /// </summary>
      /// <param name="item">The source of the data to be inserted or updated.</param>
      /// <param name="orm">The orm.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be inserted or updated.</param>
      public static bool InsertOrUpdate(this AlertTemplateAutoAssignment item, IOrm orm, System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes)
      {
         // The choice between insert and update is left to the orm, based on the key in
         // item.RecordData.
         return orm.InsertOrUpdate(
            item.RecordData,
            Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      /// <summary>
      /// This method inserts the item's data into the database's table or, if the record
      /// already exists, updates the existing record.
      /// </summary>
      /// <param name="item">The source of the data to be inserted or updated.</param>
      /// <param name="orm">The orm.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be inserted or updated.</param>
      public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this AlertTemplateAutoAssignment item, IOrm orm, System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes)
      {
         // The Task is returned without awaiting, so errors appear when the caller awaits it.
         return orm.InsertOrUpdateAsync(
            item.RecordData,
            Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      #endregion

      #region Delete

      /// <summary>
      /// This method deletes the row from the database's table.
      /// </summary>
      /// <param name="item">The source of the data to be deleted.</param>
      /// <param name="orm">The orm.</param>
      /// <param name="mustSucceed">If true the delete must succeed otherwise an exception is thrown.</param>
      public static bool Delete(this AlertTemplateAutoAssignment item, IOrm orm, bool mustSucceed)
      {
         // The row is identified by the key in item.RecordData. With mustSucceed true a failed
         // delete raises an exception instead of returning false.
         return orm.Delete(item.RecordData, mustSucceed);
      }

      /// <summary>
      /// This method deletes the row from the database's table.
      /// </summary>
      /// <param name="item">The source of the data to be deleted.</param>
      /// <param name="orm">The orm.</param>
      /// <param name="mustSucceed">If true the delete must succeed otherwise an exception is thrown.</param>
      public static System.Threading.Tasks.Task<bool> DeleteAsync(this AlertTemplateAutoAssignment item, IOrm orm, bool mustSucceed)
      {
         // The Task is returned without awaiting, so errors appear when the caller awaits it.
         return orm.DeleteAsync(item.RecordData, mustSucceed);
      }

      /// <summary>
      /// This method deletes the specified item from the table.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="alertTemplateId">The value of the AlertTemplateId key used to delete the item.</param>
      /// <param name="regionId">The value of the RegionId key used to delete the item.</param>
      /// <param name="roleId">The value of the RoleId key used to delete the item.</param>
      /// <param name="mustSucceed">If true the delete must succeed otherwise an exception is thrown.</param>
      public static bool Delete(IOrm orm, int alertTemplateId, int regionId, int roleId, bool mustSucceed)
      {
         // A new item is used only to carry the key. No other field is needed to delete the row.
         AlertTemplateAutoAssignment item = new AlertTemplateAutoAssignment();

         // All three key parts must be set, because the table's key is made of AlertTemplateId,
         // RegionId and RoleId together.
         SetKey(item, alertTemplateId, regionId, roleId);

         return Delete(item, orm, mustSucceed);
      }

      /// <summary>
      /// This method deletes the specified item from the table.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="alertTemplateId">The value of the AlertTemplateId key used to delete the item.</param>
      /// <param name="regionId">The value of the RegionId key used to delete the item.</param>
      /// <param name="roleId">The value of the RoleId key used to delete the item.</param>
      /// <param name="mustSucceed">If true the delete must succeed otherwise an exception is thrown.</param>
      public static System.Threading.Tasks.Task<bool> DeleteAsync(IOrm orm, int alertTemplateId, int regionId, int roleId, bool mustSucceed)
      {
         // A new item carries only the key, as in the synchronous Delete.
         AlertTemplateAutoAssignment item = new AlertTemplateAutoAssignment();

         // All three key parts must be set before the delete, because together they identify the
         // row.
         SetKey(item, alertTemplateId, regionId, roleId);

         return DeleteAsync(item, orm, mustSucceed);
      }

      #endregion

      #endregion

      #region Public Keys Methods

      /// <summary>
      /// This method sets the key or partial key values in the item.
      /// </summary>
      /// <param name="item">The value(s) are saved here.</param>
      /// <param name="alertTemplateId">The value of the AlertTemplateId key.</param>
      /// <param name="regionId">The value of the RegionId key.</param>
      /// <param name="roleId">The value of the RoleId key.</param>
      public static void SetKey(this AlertTemplateAutoAssignment item, int alertTemplateId, int regionId, int roleId)
      {
        // The three values are written straight into the item with no check. Find and Delete
        // depend on all three being set together.
        item.AlertTemplateId = alertTemplateId;
        item.RegionId = regionId;
        item.RoleId = roleId;
      }

      /// <summary>
      /// This method gets the key or partial key values from the item.
      /// </summary>
      /// <param name="item">The value(s) are read from here.</param>
      /// <param name="alertTemplateId">The value of the AlertTemplateId key.</param>
      /// <param name="regionId">The value of the RegionId key.</param>
      /// <param name="roleId">The value of the RoleId key.</param>
      public static void GetKey(this AlertTemplateAutoAssignment item, out int alertTemplateId, out int regionId, out int roleId)
      {
        // Returns the item's current key parts in the same order SetKey takes them, so the two
        // calls pair up in Find.
        alertTemplateId = item.AlertTemplateId;
        regionId = item.RegionId;
        roleId = item.RoleId;
      }

      #endregion

      #region Data Set Methods

      /// <summary>
      /// This method finds All records in the database's table identified by its metadata and
      /// input data.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be read.</param>
      /// <param name="sqlCondition">The sql string condition added to where in Select.</param>
      /// <param name="orderByFieldIndexes">The list of field by which the result will be sorted.It will sort by the same sequence as they specified.</param>
      /// <param name="topLimitCount">If greater than zero directs there to be no more than this number of rows returned in total (not including the fixed rows).</param>
      public static AlertTemplateAutoAssignment[] FindAll(IOrm orm, System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> orderByFieldIndexes, int topLimitCount)
      {
         // Passes false for distinct.
         return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
      }

      /// <summary>
      /// This method finds All records in the database's table identified by its metadata and
      /// input data.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be read.</param>
      /// <param name="sqlCondition">The sql string condition added to where in Select.</param>
      /// <param name="orderByFieldIndexes">The list of field by which the result will be sorted.It will sort by the same sequence as they specified.</param>
      /// <param name="topLimitCount">If greater than zero directs there to be no more than this number of rows returned in total (not including the fixed rows).</param>
      public static System.Threading.Tasks.Task<AlertTemplateAutoAssignment[]> FindAllAsync(IOrm orm, System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> orderByFieldIndexes, int topLimitCount)
      {
         // Passes false for distinct.
         return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
      }

      /// <summary>
      /// This method finds All records in the database's table identified by its metadata and
      /// input data.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be read.</param>
      /// <param name="sqlCondition">The sql string condition added to where in Select.</param>
      /// <param name="orderByFieldIndexes">The list of field by which the result will be sorted.It will sort by the same sequence as they specified.</param>
      /// <param name="topLimitCount">If greater than zero directs there to be no more than this number of rows returned in total (not including the fixed rows).</param>
      /// <param name="distinct">If true directs distinct rows to be returned. (Should only be used in custom selects)</param>
      public static AlertTemplateAutoAssignment[] FindAll(IOrm orm, System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
      {
         // Rows are read using the table metadata. Each RecordData returned is wrapped by
         // AlertTemplateAutoAssignment.Create. A topLimitCount of zero or less sets no row limit.
         return Utilities.ConvertAll(
            orm.ReadAll(
               AlertTemplateAutoAssignmentMetadata.Invariant
               , Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
               , sqlCondition
               , Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt)
               , topLimitCount
               , distinct)
            , AlertTemplateAutoAssignment.Create);
      }

      /// <summary>
      /// This method finds All records in the database's table identified by its metadata and
      /// input data.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be read.</param>
      /// <param name="sqlCondition">The sql string condition added to where in Select.</param>
      /// <param name="orderByFieldIndexes">The list of field by which the result will be sorted.It will sort by the same sequence as they specified.</param>
      /// <param name="topLimitCount">If greater than zero directs there to be no more than this number of rows returned in total (not including the fixed rows).</param>
      /// <param name="distinct">If true directs distinct rows to be returned. (Should only be used in custom selects)</param>
      public static async System.Threading.Tasks.Task<AlertTemplateAutoAssignment[]> FindAllAsync(IOrm orm, System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
      {
         // The read is awaited before the conversion, because ConvertAll needs the finished array
         // of rows.
         return Utilities.ConvertAll(
            await orm.ReadAllAsync(
               AlertTemplateAutoAssignmentMetadata.Invariant
               , Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt)
               , sqlCondition
               , Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt)
               , topLimitCount
               , distinct)
            , AlertTemplateAutoAssignment.Create);
      }

      #endregion

      #region Collection Methods

      /// <summary>
      /// This method inserts a collection of records into a table in the database.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="items">The collection of items to be inserted.</param>
      public static int InsertAll(IOrm orm
         , System.Collections.Generic.IList<AlertTemplateAutoAssignment> items)
      {
         // Passes null for the field list.
         return InsertAll(orm, items, null);
      }

      /// <summary>
      /// This method inserts a collection of records into a table in the database.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="items">The collection of items to be inserted.</param>
      public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm
         , System.Collections.Generic.IList<AlertTemplateAutoAssignment> items)
      {
         // Passes null for the field list.
         return InsertAllAsync(orm, items, null);
      }

      /// <summary>
      /// This method inserts a collection of records into a table in the database.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be inserted. Other fields
      /// will be set to their default values.</param>
      /// <param name="items">The collection of items to be inserted.</param>
      public static int InsertAll(IOrm orm
         , System.Collections.Generic.IList<AlertTemplateAutoAssignment> items
         , System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes)
      {
         // Each item is reduced to its RecordData before the call. The int returned comes from the
         // orm.
         return orm.InsertAll(
            Utilities.ConvertAll(items, GetRecordData),
            Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      /// <summary>
      /// This method inserts a collection of records into a table in the database.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be inserted. Other fields
      /// will be set to their default values.</param>
      /// <param name="items">The collection of items to be inserted.</param>
      public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm
         , System.Collections.Generic.IList<AlertTemplateAutoAssignment> items
         , System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes)
      {
         // The Task is returned without awaiting, so errors appear when the caller awaits it.
         return orm.InsertAllAsync(
            Utilities.ConvertAll(items, GetRecordData),
            Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      /// <summary>
      /// This method updates a collection of records in a table in the database.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="items">The collection of items to be updated.</param>
      public static int UpdateAll(IOrm orm
         , System.Collections.Generic.IList<AlertTemplateAutoAssignment> items)
      {
         // Passes null for the field list.
         return UpdateAll(orm, items, null);
      }

      /// <summary>
      /// This method updates a collection of records in a table in the database.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="items">The collection of items to be updated.</param>
      public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm
         , System.Collections.Generic.IList<AlertTemplateAutoAssignment> items)
      {
         // Passes null for the field list.
         return UpdateAllAsync(orm, items, null);
      }

      /// <summary>
      /// This method updates a collection of records in a table in the database.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be updated.</param>
      /// <param name="items">The collection of items to be updated.</param>
      public static int UpdateAll(IOrm orm
         , System.Collections.Generic.IList<AlertTemplateAutoAssignment> items
         , System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes)
      {
         // Each row is matched by the key held in that item's RecordData.
         return orm.UpdateAll(
            Utilities.ConvertAll(items, GetRecordData),
            Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      /// <summary>
      /// This method updates a collection of records in a table in the database.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be updated.</param>
      /// <param name="items">The collection of items to be updated.</param>
      public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm
         , System.Collections.Generic.IList<AlertTemplateAutoAssignment> items
         , System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes)
      {
         // The Task is returned without awaiting, so errors appear when the caller awaits it.
         return orm.UpdateAllAsync(
            Utilities.ConvertAll(items, GetRecordData),
            Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      /// <summary>
      /// This method inserts or updates a collection of records in a table in the database.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="items">The collection of items to be inserted or updated.</param>
      public static int InsertOrUpdateAll(IOrm orm
         , System.Collections.Generic.IList<AlertTemplateAutoAssignment> items)
      {
         // Passes null for the field list.
         return InsertOrUpdateAll(orm, items, null);
      }

      /// <summary>
      /// This method inserts or updates a collection of records in a table in the database.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="items">The collection of items to be inserted or updated.</param>
      public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm
         , System.Collections.Generic.IList<AlertTemplateAutoAssignment> items)
      {
         // Passes null for the field list.
         return InsertOrUpdateAllAsync(orm, items, null);
      }

      /// <summary>
      /// This method inserts or updates a collection of records in a table in the database.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be inserted or updated.</param>
      /// <param name="items">The collection of items to be inserted or updated.</param>
      public static int InsertOrUpdateAll(IOrm orm
         , System.Collections.Generic.IList<AlertTemplateAutoAssignment> items
         , System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes)
      {
         // The choice between insert and update is made by the orm for each record.
         return orm.InsertOrUpdateAll(
            Utilities.ConvertAll(items, GetRecordData),
            Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      /// <summary>
      /// This method inserts or updates a collection of records in a table in the database.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="fieldIndexes">The list of field in the dataset which are to be inserted or updated.</param>
      /// <param name="items">The collection of items to be inserted or updated.</param>
      public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm
         , System.Collections.Generic.IList<AlertTemplateAutoAssignment> items
         , System.Collections.Generic.IEnumerable<AlertTemplateAutoAssignmentFieldIndex> fieldIndexes)
      {
         // The Task is returned without awaiting, so errors appear when the caller awaits it.
         return orm.InsertOrUpdateAllAsync(
            Utilities.ConvertAll(items, GetRecordData),
            Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
      }

      /// <summary>
      /// This method deletes a collection of records from a table in the database.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="items">The collection of items to be deleted.</param>
      public static int DeleteAll(IOrm orm
         , System.Collections.Generic.IList<AlertTemplateAutoAssignment> items)
      {
         // Only the key in each RecordData matters for the delete. The result is the count the orm
         // returns.
         return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
      }

      /// <summary>
      /// This method deletes a collection of records from a table in the database.
      /// </summary>
      /// <param name="orm">The orm.</param>
      /// <param name="items">The collection of items to be deleted.</param>
      public static System.Threading.Tasks.Task<int> DeleteAllAsync(IOrm orm
         , System.Collections.Generic.IList<AlertTemplateAutoAssignment> items)
      {
         // The Task is returned without awaiting, so errors appear when the caller awaits it.
         return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
      }

      #endregion

      #region Private Methods

      /// <summary>
      /// The orm works with plain int field positions. This cast is the single place where the enum
      /// becomes an int, so the enum values must match those positions.
      /// </summary>
      private static int CastFieldIndexToInt(AlertTemplateAutoAssignmentFieldIndex index)
      {
         return (int)index;
      }

      /// <summary>
      /// Used as a converter so the collection methods can pass the records to the orm rather than
      /// the wrapper items.
      /// </summary>
      private static RecordData GetRecordData(AlertTemplateAutoAssignment item)
      {
         return item.RecordData;
      }
      #endregion

   }
}
