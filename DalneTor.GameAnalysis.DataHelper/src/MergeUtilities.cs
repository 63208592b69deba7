/*
 * Merges one integer entity id into another across database tables. MergeFieldInInt32PrimaryKey
 * handles tables where the id is one field of a composite primary key: rows that would collide
 * with an existing target row are folded into that row and deleted, and the rest are renamed by a
 * bulk UPDATE. MergeNonKeyField(s) rename plain reference columns with one UPDATE each.
 * FinalizeMerge handles the entity's own row, keyed by parent values plus the id in the last
 * primary key field: it merges external ids into the target, then deletes or renames the source
 * row.
 */
using System;
using System.Collections.Generic;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
  {
  /// <summary>
  /// FinalizeMerge calls this with the source and target rows; returning true makes it save newData
  /// with a null field list instead of only the external id fields.
  /// </summary>
  internal delegate bool FinalizeMerge( RecordData oldData, RecordData newData );
  internal static class MergeUtilities
    {
    public static void MergeFieldInInt32PrimaryKey(
      DBDatabase db,
      RecordInvariantMetadata invariantMetadata,
      int mergePrimaryKeyFieldIndex,
      int[] externalIdFieldIndexes,
      int fromId,
      int toId
      )
      {
      // move externalIdFieldIndexes to end
      int primaryKeyFieldCount = invariantMetadata.PrimaryKey.FieldCount;
      int externalIdsCount = ( externalIdFieldIndexes == null ) ? 0 : externalIdFieldIndexes.Length;
      // Assumes the primary key fields are the first field indexes; a two-field key with external
      // ids {5, 6} gives the read list {0, 1, 5, 6}.
      var fieldIndexes = new int[ primaryKeyFieldCount + externalIdsCount ];
      for ( int i = 0; i < primaryKeyFieldCount; i++ )
        fieldIndexes[i] = i;
      for ( int i = 0; i < externalIdsCount; i++ )
        fieldIndexes[primaryKeyFieldCount + i] = externalIdFieldIndexes[i];

      // find all records with fromId
      string mergePrimaryKeyFieldName = invariantMetadata.Fields[mergePrimaryKeyFieldIndex].Name;
      SqlBuilder sql = db.CreateSqlBuilder();
      sql.Length = 0;
      sql.AppendNameEqualsValue( mergePrimaryKeyFieldName, fromId );
      RecordData[] fromData = db.Orm.ReadAll( invariantMetadata, fieldIndexes, sql.ToString(), null, -1, false );

      // match records with toId
      if ( fromData.Length != 0 )
        {
        sql.Length = 0;
        sql.AppendNameEqualsValue( mergePrimaryKeyFieldName, toId );
        RecordData[] toData = db.Orm.ReadAll( invariantMetadata, fieldIndexes, sql.ToString(), null, -1, false );
        if ( toData.Length != 0 )
          {
          var toDataToUpdate = new List<RecordData>();
          var fromDataToDelete = new List<RecordData>();
          // Reused for every source row; the merge field's slot is skipped both when filled and
          // when compared, so its stale value never matters.
          var entityKeys = new int[primaryKeyFieldCount];
          foreach ( RecordData fData in fromData )
            {
            // get the other key values for this entity
            for ( int i = 0; i < primaryKeyFieldCount; i++ )
              {
              if ( i == mergePrimaryKeyFieldIndex )
                continue;
              entityKeys[i] = fData.GetInt32( i );
              }
            // find a corresponding .toData
            RecordData tData = null;
            // A target row matches when every key field except the merge field equals the source
            // row's; with key fields (A, B) merged on B, source (3, fromId) pairs with target (3,
            // toId).
            foreach ( RecordData toData1 in toData )
              {
              bool match = true;
              for ( int i = 0; i < primaryKeyFieldCount; i++ )
                {
                if ( i == mergePrimaryKeyFieldIndex )
                  continue;
                if ( toData1.GetInt32( i ) == entityKeys[i] )
                  continue;
                match = false;
                break;
                }
              if ( !match )
                continue;
              tData = toData1;
              break;
              }
            // No target row shares the other key values, so this source row is left for the bulk
            // UPDATE below.
            if ( tData == null )
              continue;

            // update the .toData entries with merged external ids
            if ( externalIdsCount > 0 )
              {
              // The source row's external ids are folded into the target, which is queued so that
              // only those fields are written back.
              ExternalIdsHelper.MergeAllExternalIds( fData, tData, externalIdFieldIndexes );
              toDataToUpdate.Add( tData );
              }
            // save the .fromData to be deleted
            fromDataToDelete.Add( fData );
            }

          // save all
          using ( RecordDataDBTransaction transaction = RecordDataDB.PrepareTransaction( db ) )
            {
            if ( externalIdsCount > 0 )
              transaction.UpdateAll( toDataToUpdate, externalIdFieldIndexes ); // update matching external ids only
            // These deletes must happen before the final UPDATE, because renaming the paired
            // source rows to toId would duplicate their target rows' primary keys.
            transaction.DeleteAll( fromDataToDelete ); // delete duplicated from records
            transaction.Commit();
            }
          }
        }

      // update remaining records
      sql = db.CreateSqlBuilder();
      sql.Append( "UPDATE " ).AppendName( invariantMetadata.Name ).Append( " SET" );
      sql.Append( ' ' ).AppendName( mergePrimaryKeyFieldName ).Append( '=' ).AppendValue( toId );
      sql.Append( " WHERE " ).AppendNameEqualsValue( mergePrimaryKeyFieldName, fromId );
      // Renames every source row still present: those without a matching target, or all of them
      // when no target rows existed. If there were no source rows, nothing changes.
      db.Execute( sql.ToString() );
      }

    public static void MergeNonKeyFields( DBDatabase db, string tableName, IEnumerable<string> fieldNames, int fromId, int toId )
      {
      foreach ( string fieldName in fieldNames )
        MergeNonKeyField( db, tableName, fieldName, fromId, toId );
      }

    /// <summary>
    /// Builds UPDATE table SET field=toId WHERE field=fromId and does no collision handling.
    /// </summary>
    public static void MergeNonKeyField( DBDatabase db, string tableName, string fieldName, int fromId, int toId )
      {
      var sql = db.CreateSqlBuilder();
      sql.Append( "UPDATE " ).AppendName( tableName ).Append( " SET" );
      sql.Append( ' ' ).AppendName( fieldName ).Append( '=' ).AppendValue( toId );
      sql.Append( " WHERE " ).AppendNameEqualsValue( fieldName, fromId );
      db.Execute( sql.ToString() );
      }

    public static void FinalizeMerge(
      DBDatabase db,
      RecordInvariantMetadata invariantMetadata,
      FinalizeMerge optionalFinalizeMerge,
      int[] externalIdFieldIndexes, // or null
      int[] parentKeyFieldValues, // or null
      int fromId,
      int toId
      )
      {
      // Without this guard, the source and target would be the same row and the DELETE branch
      // below would remove it.
      if ( fromId == toId )
        throw new System.ArgumentException( string.Format( "Attempt to merge entity with itself = {0}", toId ), "toId" );

      int parentKeyFieldCount;
      if ( parentKeyFieldValues == null )
        parentKeyFieldCount = 0;
      else
        parentKeyFieldCount = parentKeyFieldValues.Length;

      // check parentKeyFieldValues
      int primaryKeyFieldCount = invariantMetadata.PrimaryKey.FieldCount;
      // The entity id sits in the last primary key field and the parent values fill the fields
      // before it, so exactly FieldCount - 1 values are needed; a single-field key takes null or
      // an empty array.
      if ( parentKeyFieldCount != primaryKeyFieldCount - 1 )
        throw new System.ArgumentException( "Invalid parent key field value count = " + parentKeyFieldCount + " (expected " + ( invariantMetadata.PrimaryKey.FieldCount - 1 ) + ")", "parentKeyFieldValues" );

      // get record data
      var fromRecordData = new RecordData( invariantMetadata );
      var toRecordData = new RecordData( invariantMetadata );
      for ( int i = 0; i < parentKeyFieldCount; i++ )
        {
        fromRecordData.SetInt32( i, parentKeyFieldValues[i] );
        toRecordData.SetInt32( i, parentKeyFieldValues[i] );
        }
      fromRecordData.SetInt32( primaryKeyFieldCount - 1, fromId );
      toRecordData.SetInt32( primaryKeyFieldCount - 1, toId );
      // The read is restricted to the external id fields only when there is no delegate; otherwise
      // null is passed.
      var fieldIndexesToRead = optionalFinalizeMerge == null ? externalIdFieldIndexes : null;
      // If the source row is not found, the method changes nothing.
      bool fromRecordDataExists = RecordDataDB.Select( fromRecordData, db, false, "Item", fieldIndexesToRead );
      if ( fromRecordDataExists )
        {
        // check to see if toRecordData exists
        bool toRecordDataExists = RecordDataDB.Select( toRecordData, db, false, "Item", fieldIndexesToRead );
        if ( toRecordDataExists )
          {
          // finalise the merge entity by executing the optional finalize merge (if there is one)
          bool fromWasMergedIntoTo = false;
          int[] fieldIndexesToCopy = null;
          if ( optionalFinalizeMerge != null )
            fromWasMergedIntoTo = optionalFinalizeMerge( fromRecordData, toRecordData );

          // update the external ids we've merged
          if ( externalIdFieldIndexes != null && externalIdFieldIndexes.Length > 0 )
            {
            ExternalIdsHelper.MergeAllExternalIds( fromRecordData, toRecordData, externalIdFieldIndexes );
            // A true result from the delegate wins and leaves fieldIndexesToCopy null; otherwise
            // only the merged external id fields are written.
            if ( !fromWasMergedIntoTo )
              {
              fromWasMergedIntoTo = true;
              fieldIndexesToCopy = externalIdFieldIndexes;
              }
            }

          // update the merge-into entity
          if ( fromWasMergedIntoTo )
            RecordDataDB.Update( toRecordData, db, fieldIndexesToCopy );
          }

        // update the entity records
        string toFieldName = invariantMetadata.Fields[primaryKeyFieldCount - 1].Name;
        SqlBuilder sql = db.CreateSqlBuilder();
        // When the target row exists, the source row is deleted; otherwise it is renamed to toId.
        if ( toRecordDataExists )
          {
          sql.Append( "DELETE" );
          sql.Append( "  FROM " ).AppendName( invariantMetadata.Name );
          }
        else
          {
          sql.Append( "UPDATE " ).AppendName( invariantMetadata.Name ).Append( " SET" );
          sql.Append( ' ' ).AppendName( toFieldName ).Append( '=' ).AppendValue( toId );
          }
        string sep = " WHERE ";
        // Adds one condition per parent key, so parent values {7} on a two-field key give WHERE
        // <field0>=7 AND <field1>=fromId. With no parents, only the id condition is used and the
        // null array is never indexed.
        for ( int i = 0; i < primaryKeyFieldCount - 1; i++ )
          {
          sql.Append( sep ).AppendNameEqualsValue( invariantMetadata.Fields[i].Name, parentKeyFieldValues[i] );
          sep = " AND ";
          }
        sql.Append( sep ).AppendNameEqualsValue( toFieldName, fromId );
        db.Execute( sql.ToString() );
        }
      }

    }
  }
