using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Extension helpers that adapt AutoNumber to the generic IOrm calls, turning each typed field
	/// index into the Int32 the ORM expects and passing the item's RecordData rather than the item
	/// itself.
	/// </summary>
	public static class AutoNumberOrm
	{
		/// <summary> Finds the record that has the specified data. </summary>
		public static Boolean Find
			( this AutoNumber item, IOrm orm, AutoNumberType numberType, Boolean mustBeFound )
		{
			// A null field list means every available field is read.
			return Find( item, orm, numberType, mustBeFound, null );
		}

		/// <summary> Finds the record that has the specified data. </summary>
		public static Task < Boolean > FindAsync
			( this AutoNumber item, IOrm orm, AutoNumberType numberType, Boolean mustBeFound )
		{
			return FindAsync( item, orm, numberType, mustBeFound, null );
		}

		/// <summary> Finds the record that has the specified data. </summary>
		/// <param name="fieldIndexes"> The field indexes to read into the item.
		/// Specify null to read all available fields. </param>
		/// <returns> True if found, false if not. </returns>
		public static Boolean Find
			(
			this AutoNumber item,
			IOrm orm,
			AutoNumberType numberType,
			Boolean mustBeFound,
			IEnumerable < AutoNumberFieldIndex > fieldIndexes )
		{
			// The current key is kept so a failed lookup can leave the item keyed as it was before
			// the call.
			AutoNumberType savedNumberType;
			GetKey( item, out savedNumberType );
			// The key has to be set before Select, because Select finds the row by the key held in
			// RecordData.
			SetKey( item, numberType );
			// On success the key stays set to numberType and the fields read are written into the
			// item.
			if( Select( item, orm, mustBeFound, fieldIndexes ) )
				return true;

			// Only the key is restored. Any other field that Select may have written during a
			// failed read is left as it is.
			SetKey( item, savedNumberType );

			return false;
		}

		/// <summary> Finds the record that has the specified data. </summary>
		/// <param name="fieldIndexes"> The field indexes to read into the item.
		/// Specify null to read all available fields. </param>
		/// <returns> True if found, false if not. </returns>
		public static async Task < Boolean > FindAsync
			(
			this AutoNumber item,
			IOrm orm,
			AutoNumberType numberType,
			Boolean mustBeFound,
			IEnumerable < AutoNumberFieldIndex > fieldIndexes )
		{
			// Same steps as the synchronous Find: save the key, try the lookup, and put the old
			// key back if nothing is found.
			AutoNumberType savedNumberType;
			GetKey( item, out savedNumberType );
			SetKey( item, numberType );
			// The old key is restored only after the awaited select finishes, so the item should
			// not be changed by anyone else while this call is pending.
			if( await SelectAsync( item, orm, mustBeFound, fieldIndexes ) )
				return true;

			SetKey( item, savedNumberType );

			return false;
		}

		/// <summary> Reads this record from the database. </summary>
		public static Boolean Select( this AutoNumber item, IOrm orm, Boolean mustBeFound )
		{
			return Select( item, orm, mustBeFound, null );
		}

		/// <summary> Reads this record from the database. </summary>
		public static Task < Boolean > SelectAsync( this AutoNumber item, IOrm orm, Boolean mustBeFound )
		{
			return SelectAsync( item, orm, mustBeFound, null );
		}

		/// <summary> Reads this record from the database. </summary>
		/// <param name="fieldIndexes"> The field indexes to read into the item.
		/// Specify null to ignore field indexes. </param>
		public static Boolean Select( this AutoNumber item, IOrm orm, Boolean mustBeFound, IEnumerable < AutoNumberFieldIndex > fieldIndexes )
		{
			// "AutoNumber" is handed to the ORM with the record, next to the mustBeFound flag.
			return orm.Select( item.RecordData, mustBeFound, "AutoNumber",
				Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
		}

		/// <summary> Reads this record from the database. </summary>
		/// <param name="fieldIndexes"> The field indexes to read into the item.
		/// Specify null to ignore field indexes. </param>
		public static Task < Boolean > SelectAsync( this AutoNumber item, IOrm orm, Boolean mustBeFound,
			IEnumerable < AutoNumberFieldIndex > fieldIndexes )
		{
			return orm.SelectAsync( item.RecordData, mustBeFound, "AutoNumber",
				Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
		}

		/// <summary> Inserts this record into the database. </summary>
		public static void AddNew( this AutoNumber item, IOrm orm )
		{
			AddNew( item, orm, null );
		}

		/// <summary> Inserts this record into the database. </summary>
		public static Task AddNewAsync( this AutoNumber item, IOrm orm )
		{
			return AddNewAsync( item, orm, null );
		}

		/// <summary> Inserts this record into the database. </summary>
		/// <param name="fieldIndexes"> The field indexes for the field(s) to be inserted.
		/// Specify null to ignore field indexes. </param>
		public static void AddNew( this AutoNumber item, IOrm orm, IEnumerable < AutoNumberFieldIndex > fieldIndexes )
		{
			// NullableConvertAll lets null through as null, so "ignore field indexes" reaches the
			// ORM unchanged and is not turned into an empty list.
			orm.Insert( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
		}

		/// <summary> Inserts this record into the database. </summary>
		/// <param name="fieldIndexes"> The field indexes for the field(s) to be inserted.
		/// Specify null to ignore field indexes. </param>
		public static async Task AddNewAsync( this AutoNumber item, IOrm orm, IEnumerable < AutoNumberFieldIndex > fieldIndexes )
		{
			await orm.InsertAsync( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
		}

		/// <summary> Updates this record in the database. </summary>
		public static Boolean Update( this AutoNumber item, IOrm orm )
		{
			return Update( item, orm, null );
		}

		/// <summary> Updates this record in the database. </summary>
		public static Task < Boolean > UpdateAsync( this AutoNumber item, IOrm orm )
		{
			return UpdateAsync( item, orm, null );
		}

		/// <summary> Updates this record in the database. </summary>
		/// <param name="fieldIndexes"> The field indexes for the field(s) to be updated.
		/// You may include the primary key fields, if any, but specifying your field list
		/// as a variation of the default field list is much easier.
		/// Specify null to ignore field indexes. </param>
		/// <returns> True if successful, false if the record somehow does not exist
		/// (e.g. another row with the same primary key value exists). </returns>
		public static Boolean Update( this AutoNumber item, IOrm orm, IEnumerable < AutoNumberFieldIndex > fieldIndexes )
		{
			// Returns false, without throwing, when no row with the item's primary key was
			// updated.
			return orm.Update( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
		}

		/// <summary> Updates this record in the database. </summary>
		/// <param name="fieldIndexes"> The field indexes for the field(s) to be updated.
		/// You may include the primary key fields, if any, but specifying your field list
		/// as a variation of the default field list is much easier.
		/// Specify null to ignore field indexes. </param>
		/// <returns> True if successful, false if the record somehow does not exist
		/// (e.g. another row with the same primary key value exists). </returns>
		public static Task < Boolean > UpdateAsync( this AutoNumber item, IOrm orm, IEnumerable < AutoNumberFieldIndex > fieldIndexes )
		{
			return orm.UpdateAsync( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
		}

		/// <summary> Inserts or updates this record into/in the database. </summary>
		/// <returns> True if updated existing record, false if inserted a new record. </returns>
		public static Boolean InsertOrUpdate( this AutoNumber item, IOrm orm )
		{
			return InsertOrUpdate( item, orm, null );
		}

		/// <summary> Inserts or updates this record into/in the database. </summary>
		/// <returns> True if updated existing record, false if inserted a new record. </returns>
		public static Task < Boolean > InsertOrUpdateAsync( this AutoNumber item, IOrm orm )
		{
			return InsertOrUpdateAsync( item, orm, null );
		}

		/// <summary> Inserts or updates this record into/in the database. </summary>
		/// <param name="fieldIndexes"> The field indexes for the field(s) to be inserted or updated.
		/// For negligible benefit (performance and concurrency),
		/// specifying your field list as a variation of the default field list is much easier.
		/// All fields must be nullable or have a default value. Only the primary key is updated
		/// if you specify an empty list.
		/// Specify null to ignore field indexes. </param>
		/// <returns> True if updated existing record, false if inserted a new record. </returns>
		public static Boolean InsertOrUpdate( this AutoNumber item, IOrm orm, IEnumerable < AutoNumberFieldIndex > fieldIndexes )
		{
			// An empty field list is not the same as null: empty updates only the primary key,
			// while null uses the ORM's default fields.
			return orm.InsertOrUpdate( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
		}

		/// <summary> Inserts or updates this record into/in the database. </summary>
		/// <param name="fieldIndexes"> The field indexes for the field(s) to be inserted or updated.
		/// For negligible benefit (performance and concurrency),
		/// specifying your field list as a variation of the default field list is much easier.
		/// All fields must be nullable or have a default value. Only the primary key is updated
		/// if you specify an empty list.
		/// Specify null to ignore field indexes. </param>
		/// <returns> True if updated existing record, false if inserted a new record. </returns>
		public static Task < Boolean > InsertOrUpdateAsync( this AutoNumber item, IOrm orm, IEnumerable < AutoNumberFieldIndex > fieldIndexes )
		{
			return orm.InsertOrUpdateAsync( item.RecordData, Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
		}

		/// <summary> Deletes this record from the database. </summary>
		public static Boolean Delete( this AutoNumber item, IOrm orm, Boolean mustSucceed )
		{
			// With mustSucceed false, a missing row gives false instead of a failure.
			return orm.Delete( item.RecordData, mustSucceed );
		}

		/// <summary> Deletes this record from the database. </summary>
		public static Task < Boolean > DeleteAsync( this AutoNumber item, IOrm orm, Boolean mustSucceed )
		{
			return orm.DeleteAsync( item.RecordData, mustSucceed );
		}

		/// <summary> Deletes this record from the database. </summary>
		public static Boolean Delete( IOrm orm, AutoNumberType numberType, Boolean mustSucceed )
		{
			// Only the key is filled in on a fresh item, since deleting needs nothing but the
			// primary key.
			var item = new AutoNumber();
			// numberType is the whole primary key, so this one field is enough to pick out the
			// row.
			SetKey( item, numberType );

			return Delete( item, orm, mustSucceed );
		}

		/// <summary> Deletes this record from the database. </summary>
		public static Task < Boolean > DeleteAsync( IOrm orm, AutoNumberType numberType, Boolean mustSucceed )
		{
			var item = new AutoNumber();
			SetKey( item, numberType );

			return DeleteAsync( item, orm, mustSucceed );
		}

		/// <summary> Sets the complete primary key in the item with the specified parameters. </summary>
		public static void SetKey( this AutoNumber item, AutoNumberType numberType )
		{
			// Changing NumberType changes which row later Select, Update and Delete calls work on.
			item.NumberType = numberType;
		}

		/// <summary> Gets the complete primary key from the item. </summary>
		public static void GetKey( this AutoNumber item, out AutoNumberType numberType )
		{
			numberType = item.NumberType;
		}

		/// <summary> Reads items from the database based on the specified parameters. </summary>
		/// <param name="orm"> The object relational mapper to use. </param>
		/// <param name="fieldIndexes"> The field indexes to read.
		/// Specify null to read the default field list. </param>
		/// <param name="sqlCondition"> The SQL condition to append after 'where' within the command.
		/// Specify null to disable. </param>
		/// <param name="orderByFieldIndexes"> The field indexes to order by.
		/// Specify null to disable sorting. </param>
		/// <param name="topLimitCount"> Number of rows to limit, or 0 to disable and return all rows. </param>
		public static AutoNumber[] FindAll
			(
			IOrm orm,
			IEnumerable < AutoNumberFieldIndex > fieldIndexes = null,
			String sqlCondition = null,
			IEnumerable < AutoNumberFieldIndex > orderByFieldIndexes = null,
			Int32 topLimitCount = -1 )
		{
			// distinct defaults to false, so duplicate rows are returned as they are stored.
			return FindAll( orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false );
		}

		/// <summary> Reads items from the database based on the specified parameters. </summary>
		/// <param name="orm"> The object relational mapper to use. </param>
		/// <param name="fieldIndexes"> The field indexes to read.
		/// Specify null to read the default field list. </param>
		/// <param name="sqlCondition"> The SQL condition to append after 'where' within the command.
		/// Specify null to disable. </param>
		/// <param name="orderByFieldIndexes"> The field indexes to order by.
		/// Specify null to disable sorting. </param>
		/// <param name="topLimitCount"> Number of rows to limit, or 0 to disable and return all rows. </param>
		/// <param name="distinct"> Whether DISTINCT results will be selected. </param>
		public static AutoNumber[] FindAll
			(
			IOrm orm,
			IEnumerable < AutoNumberFieldIndex > fieldIndexes,
			String sqlCondition,
			IEnumerable < AutoNumberFieldIndex > orderByFieldIndexes,
			Int32 topLimitCount,
			Boolean distinct )
		{
			// Each RecordData row read is wrapped through AutoNumber.Create. A topLimitCount of 0
			// returns every row.
			return Utilities.ConvertAll( orm.ReadAll( AutoNumberMetadata.Invariant, Utilities.NullableConvertAll(
				fieldIndexes, CastFieldIndexToInt ), sqlCondition, Utilities.NullableConvertAll( orderByFieldIndexes,
				CastFieldIndexToInt ), topLimitCount, distinct ), AutoNumber.Create );
		}

		/// <summary> Reads items from the database based on the specified parameters. </summary>
		/// <param name="orm"> The object relational mapper to use. </param>
		/// <param name="fieldIndexes"> The field indexes to read.
		/// Specify null to read the default field list. </param>
		/// <param name="sqlCondition"> The SQL condition to append after 'where' within the command.
		/// Specify null to disable. </param>
		/// <param name="orderByFieldIndexes"> The field indexes to order by.
		/// Specify null to disable sorting. </param>
		/// <param name="topLimitCount"> Number of rows to limit, or 0 to disable and return all rows. </param>
		public static Task < AutoNumber[] > FindAllAsync
			(
			IOrm orm,
			IEnumerable < AutoNumberFieldIndex > fieldIndexes,
			String sqlCondition,
			IEnumerable < AutoNumberFieldIndex > orderByFieldIndexes,
			Int32 topLimitCount )
		{
			return FindAllAsync( orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false );
		}

		/// <summary> Reads items from the database based on the specified parameters. </summary>
		/// <param name="orm"> The object relational mapper to use. </param>
		/// <param name="fieldIndexes"> The field indexes to read.
		/// Specify null to read the default field list. </param>
		/// <param name="sqlCondition"> The SQL condition to append after 'where' within the command.
		/// Specify null to disable. </param>
		/// <param name="orderByFieldIndexes"> The field indexes to order by.
		/// Specify null to disable sorting. </param>
		/// <param name="topLimitCount"> Number of rows to limit, or 0 to disable and return all rows. </param>
		/// <param name="distinct"> Whether DISTINCT results will be selected. </param>
		public static async Task < AutoNumber[] > FindAllAsync
			(
			IOrm orm,
			IEnumerable < AutoNumberFieldIndex > fieldIndexes,
			String sqlCondition,
			IEnumerable < AutoNumberFieldIndex > orderByFieldIndexes,
			Int32 topLimitCount,
			Boolean distinct )
		{
			// The read is awaited first, so wrapping into AutoNumber runs after the rows have
			// arrived.
			return Utilities.ConvertAll( await orm.ReadAllAsync( AutoNumberMetadata.Invariant, Utilities.NullableConvertAll(
				fieldIndexes, CastFieldIndexToInt ), sqlCondition, Utilities.NullableConvertAll( orderByFieldIndexes,
				CastFieldIndexToInt ), topLimitCount, distinct ), AutoNumber.Create );
		}

		/// <summary> Save all the items. </summary>
		public static Int32 InsertAll( IOrm orm, IList < AutoNumber > items )
		{
			return InsertAll( orm, items, null );
		}

		/// <summary> Save all the items. </summary>
		public static Task < Int32 > InsertAllAsync( IOrm orm, IList < AutoNumber > items )
		{
			return InsertAllAsync( orm, items, null );
		}

		/// <summary> Save all the items.
		/// <param name="fieldIndexes"> The field indexes for the field(s) to be inserted.
		/// Specify null to ignore field indexes. </param>
		/// </summary>
		public static Int32 InsertAll( IOrm orm, IList < AutoNumber > items, IEnumerable < AutoNumberFieldIndex > fieldIndexes )
		{
			// The items are turned into their RecordData before the call, so the ORM sees only the
			// underlying data. The count it returns is passed back to the caller.
			return orm.InsertAll( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
		}

		/// <summary> Save all the items.
		/// <param name="fieldIndexes"> The field indexes for the field(s) to be inserted.
		/// Specify null to ignore field indexes. </param>
		/// </summary>
		public static Task < Int32 > InsertAllAsync( IOrm orm, IList < AutoNumber > items, IEnumerable < AutoNumberFieldIndex > fieldIndexes )
		{
			return orm.InsertAllAsync( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
		}

		/// <summary> Save all the items. </summary>
		public static Int32 UpdateAll( IOrm orm, IList < AutoNumber > items )
		{
			return UpdateAll( orm, items, null );
		}

		/// <summary> Save all the items. </summary>
		public static Task < Int32 > UpdateAllAsync( IOrm orm, IList < AutoNumber > items )
		{
			return UpdateAllAsync( orm, items, null );
		}

		/// <summary> Save all the items.
		/// <param name="fieldIndexes"> The field indexes for the field(s) to be updated.
		/// You may include the primary key fields, if any, but specifying your field list
		/// as a variation of the default field list is much easier.
		/// Specify null to ignore field indexes. </param>
		/// </summary>
		public static Int32 UpdateAll( IOrm orm, IList < AutoNumber > items, IEnumerable < AutoNumberFieldIndex > fieldIndexes )
		{
			return orm.UpdateAll( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
		}

		/// <summary> Save all the items.
		/// <param name="fieldIndexes"> The field indexes for the field(s) to be updated.
		/// You may include the primary key fields, if any, but specifying your field list
		/// as a variation of the default field list is much easier.
		/// Specify null to ignore field indexes. </param>
		/// </summary>
		public static Task < Int32 > UpdateAllAsync( IOrm orm, IList < AutoNumber > items, IEnumerable < AutoNumberFieldIndex > fieldIndexes )
		{
			return orm.UpdateAllAsync( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
		}

		/// <summary> Save (insert or update) all the items. </summary>
		public static Int32 InsertOrUpdateAll( IOrm orm, IList < AutoNumber > items )
		{
			return InsertOrUpdateAll( orm, items, null );
		}

		/// <summary> Save (insert or update) all the items. </summary>
		public static Task < Int32 > InsertOrUpdateAllAsync( IOrm orm, IList < AutoNumber > items )
		{
			return InsertOrUpdateAllAsync( orm, items, null );
		}

		/// <summary> Save (insert or update) all the items.
		/// <param name="fieldIndexes"> The field indexes for the field(s) to be inserted or updated.
		/// For negligible benefit (performance and concurrency),
		/// specifying your field list as a variation of the default field list is much easier.
		/// All fields must be nullable or have a default value. Only the primary key is updated
		/// if you specify an empty list.
		/// Specify null to ignore field indexes. </param>
		/// </summary>
		public static Int32 InsertOrUpdateAll( IOrm orm, IList < AutoNumber > items, IEnumerable < AutoNumberFieldIndex > fieldIndexes )
		{
			// Each item is inserted or updated on its own primary key. An empty field list touches
			// only the key fields, as in the single-item form.
			return orm.InsertOrUpdateAll( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
		}

		/// <summary> Save (insert or update) all the items.
		/// <param name="fieldIndexes"> The field indexes for the field(s) to be inserted or updated.
		/// For negligible benefit (performance and concurrency),
		/// specifying your field list as a variation of the default field list is much easier.
		/// All fields must be nullable or have a default value. Only the primary key is updated
		/// if you specify an empty list.
		/// Specify null to ignore field indexes. </param>
		/// </summary>
		public static Task < Int32 > InsertOrUpdateAllAsync( IOrm orm, IList < AutoNumber > items, IEnumerable < AutoNumberFieldIndex > fieldIndexes )
		{
			return orm.InsertOrUpdateAllAsync( Utilities.ConvertAll( items, GetRecordData ), Utilities.NullableConvertAll( fieldIndexes, CastFieldIndexToInt ) );
		}

		/// <summary> Delete all the items. </summary>
		public static Int32 DeleteAll( IOrm orm, IList < AutoNumber > items )
		{
			// Rows are matched by each item's primary key. The count the ORM returns is handed
			// back unchanged.
			return orm.DeleteAll( Utilities.ConvertAll( items, GetRecordData ) );
		}

		/// <summary> Delete all the items. </summary>
		public static Task < Int32 > DeleteAllAsync( IOrm orm, IList < AutoNumber > items )
		{
			return orm.DeleteAllAsync( Utilities.ConvertAll( items, GetRecordData ) );
		}

		/// <summary>
		/// Field index enum values are taken as the field positions used by the ORM, so their order
		/// must match the field array in the metadata.
		/// </summary>
		private static Int32 CastFieldIndexToInt( AutoNumberFieldIndex index )
		{
			return (Int32)index;
		}

		private static RecordData GetRecordData( AutoNumber item )
		{
			return item.RecordData;
		}
	}
}
