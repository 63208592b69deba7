#pragma warning disable 665     // Assignment in conditional expression is always constant; possibly you meant to use == instead of = ... Ignore !
#pragma warning disable 219     // The variable '...' is assigned but its value is never used
#pragma warning disable 162     // Unreachable code detected
#pragma warning disable 1570 1584 1591

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// ORM extension methods for the <see cref="AssessmentField" /> class.
	/// </summary>
	public static class AssessmentFieldOrm
	{
		/// <summary>
		/// Loads a record from the database using the given primary key.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="testId">Test unique identifier.</param>
		/// <param name="id">Identifier.</param>
		/// <param name="mustBeFound">Whether the specified record must be found in the database.</param>
		/// <returns>Whether the record was found.</returns>
		public static bool Find
		(
			this AssessmentField item,
			IOrm orm,
			int testId,
			int id,
			bool mustBeFound
		)
		{
			return item.Find(orm, testId, id, mustBeFound, null);
		}

		/// <summary>
		/// Asynchronously loads a record from the database using the given primary key.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="testId">Test unique identifier.</param>
		/// <param name="id">Identifier.</param>
		/// <param name="mustBeFound">Whether the specified record must be found in the database.</param>
		/// <returns>Whether the record was found.</returns>
		public static Task<bool> FindAsync
		(
			this AssessmentField item,
			IOrm orm,
			int testId,
			int id,
			bool mustBeFound
		)
		{
			return item.FindAsync(orm, testId, id, mustBeFound, null);
		}

		/// <summary>
		/// Loads a record from the database using the given primary key.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="testId">Test unique identifier.</param>
		/// <param name="id">Identifier.</param>
		/// <param name="mustBeFound">Whether the specified record must be found in the database.</param>
		/// <param name="fieldIndexes">The field indexes to read. If null, read all fields.</param>
		/// <returns>Whether the record was found.</returns>
		public static bool Find
		(
			this AssessmentField item,
			IOrm orm,
			int testId,
			int id,
			bool mustBeFound,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes
		)
		{
			// Both parts of the current key are saved before being overwritten, so a failed lookup
			// can put them back and leave the item keyed as it was.
			int id_saved;
			int test_id_saved;
			item.GetKey(out test_id_saved, out id_saved);
			// The key is written onto the item itself because Select reads the primary key from
			// the item's record data; Find has no other way to pass the key in.
			item.SetKey(testId, id);
			// On success the item keeps the new key and whatever fields Select loaded. When
			// mustBeFound is set, a miss may surface through the ORM rather than as false.
			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;
			else
			{
				// The old key comes back only on a miss. Any non-key fields Select may have
				// written before failing are not restored here.
				item.SetKey(test_id_saved, id_saved);
				return false;
			}
		}



		/// <summary>
		/// Asynchronously loads a record from the database using the given primary key.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="testId">Test unique identifier.</param>
		/// <param name="id">Identifier.</param>
		/// <param name="mustBeFound">Whether the specified record must be found in the database.</param>
		/// <param name="fieldIndexes">The field indexes to read. If null, read all fields.</param>
		/// <returns>Whether the record was found.</returns>
		public static async Task<bool> FindAsync
		(
			this AssessmentField item,
			IOrm orm,
			int testId,
			int id,
			bool mustBeFound,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes
		)
		{
			// This is the same save-and-restore order as the synchronous Find. The old key must be
			// read before SetKey overwrites it.
			int id_saved;
			int test_id_saved;

			item.GetKey(out test_id_saved, out id_saved);
			item.SetKey(testId, id);

			// The item's key stays switched to the requested one while the select is awaited, so
			// other code sharing this item sees the new key until the task completes.
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;

			// A miss restores the previous key pair so that the item is not left pointing at a
			// record that does not exist.
			item.SetKey(test_id_saved, id_saved);
			return false;
		}

		/// <summary>
		/// Loads a record from the database using the already set primary key field values.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="mustBeFound">Whether the specified record must be found in the database.</param>
		/// <returns>Whether the record was found.</returns>
		public static bool Select
		(
			this AssessmentField item,
			IOrm orm,
			bool mustBeFound
		)
		{
			return item.Select(orm, mustBeFound, null);
		}

		/// <summary>
		/// Asynchronously loads a record from the database using the already set primary key field values.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="mustBeFound">Whether the specified record must be found in the database.</param>
		/// <returns>Whether the record was found.</returns>
		public static Task<bool> SelectAsync
		(
			this AssessmentField item,
			IOrm orm,
			bool mustBeFound
		)
		{
			return item.SelectAsync(orm, mustBeFound, null);
		}

		/// <summary>
		/// Loads a record from the database using the already set primary key field values.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="mustBeFound">Whether the specified record must be found in the database.</param>
		/// <param name="fieldIndexes">The field indexes to read. If null, read all fields.</param>
		/// <returns>Whether the record was found.</returns>
		public static bool Select
		(
			this AssessmentField item,
			IOrm orm,
			bool mustBeFound,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes
		)
		{
			// The table name passed here is "AssessmentField", while the batch comments call the
			// table tblAssessmentField; the ORM receives this literal as is. A null fieldIndexes
			// stays null through NullableConvertAll, which means all fields.
			return orm.Select(item.RecordData, mustBeFound, "AssessmentField", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronously loads a record from the database using the already set primary key field values.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="mustBeFound">Whether the specified record must be found in the database.</param>
		/// <param name="fieldIndexes">The field indexes to read. If null, read all fields.</param>
		/// <returns>Whether the record was found.</returns>
		public static Task<bool> SelectAsync
		(
			this AssessmentField item,
			IOrm orm,
			bool mustBeFound,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes
		)
		{
			// Same call as Select, with the same table literal and the same null-means-all-fields
			// rule.
			return orm.SelectAsync(item.RecordData, mustBeFound, "AssessmentField", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Inserts a record into the database using all the given all the loaded field values.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		public static void AddNew
		(
			this AssessmentField item,
			IOrm orm
		)
		{
			item.AddNew(orm, null);
		}

		/// <summary>
		/// Inserts a record into the database asynchronously using all the given all the loaded field values.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		public static Task AddNewAsync
		(
			this AssessmentField item,
			IOrm orm
		)
		{
			return item.AddNewAsync(orm, null);
		}

		/// <summary>
		/// Inserts a record into the database using all the field values specified as loaded.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="fieldIndexes">The field indexes to insert. If null, inserts all fields that have a loaded value.</param>
		public static void AddNew
		(
			this AssessmentField item,
			IOrm orm,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes
		)
		{
			// The field indexes become plain ints through CastFieldIndexToInt. A null list passes
			// through as null, so every loaded field is inserted.
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Inserts a record into the database asynchronously using all the field values specified as loaded.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="fieldIndexes">The field indexes to insert. If null, inserts all fields that have a loaded value.</param>
		public static async Task AddNewAsync
		(
			this AssessmentField item,
			IOrm orm,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes
		)
		{
			// The async method awaits only this insert, so any fault from the ORM surfaces on the
			// returned task.
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Updates a database record using all field values loaded.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <returns>Whether the update succeeded.</returns>
		public static bool Update
		(
			this AssessmentField item,
			IOrm orm
		)
		{
			return item.Update(orm, null);
		}

		/// <summary>
		/// Updates a database record asynchronously using all field values loaded.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <returns>Whether the update succeeded.</returns>
		public static Task<bool> UpdateAsync
		(
			this AssessmentField item,
			IOrm orm
		)
		{
			return item.UpdateAsync(orm, null);
		}

		/// <summary>
		/// Updates a database record using the field values loaded and specified as the given field indexes.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="fieldIndexes">The field indexes to update. If null, updates all fields that have a loaded value.</param>
		/// <returns>Whether the update succeeded.</returns>
		public static bool Update
		(
			this AssessmentField item,
			IOrm orm,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes
		)
		{
			// The row to update is picked by the key fields already set on the item; only the
			// listed field indexes, or all loaded ones when null, are written.
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Updates a database record asynchronously using the field values loaded and specified as the given field indexes.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="fieldIndexes">The field indexes to update. If null, updates all fields that have a loaded value.</param>
		/// <returns>Whether the update succeeded.</returns>
		public static Task<bool> UpdateAsync
		(
			this AssessmentField item,
			IOrm orm,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes
		)
		{
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Attempts to insert a database record. If a record with the primary key already exists, the
		/// record is updated instead.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <returns>Whether the operation succeeded.</returns>
		public static bool InsertOrUpdate
		(
			this AssessmentField item,
			IOrm orm
		)
		{
			return item.InsertOrUpdate(orm, null);
		}

		/// <summary>
		/// Asynchronously attempts to insert a database record. If a record with the primary key already
		/// exists, the record is updated instead.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <returns>Whether the operation succeeded.</returns>
		public static Task<bool> InsertOrUpdateAsync
		(
			this AssessmentField item,
			IOrm orm
		)
		{
			return item.InsertOrUpdateAsync(orm, null);
		}

		/// <summary>
		/// Attempts to insert a database record. If a record with the primary key already exists, the
		/// record is updated instead.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="fieldIndexes">The field indexes to insert/update. If null, considers all fields that have a loaded value.</param>
		/// <returns>Whether the operation succeeded.</returns>
		public static bool InsertOrUpdate
		(
			this AssessmentField item,
			IOrm orm,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes
		)
		{
			// Whether to insert or update is decided by the ORM, keyed on the item's current
			// TestId and Id.
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronously attempts to insert a database record. If a record with the primary key already
		/// exists, the record is updated instead.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="fieldIndexes">The field indexes to insert/update. If null, considers all fields that have a loaded value.</param>
		/// <returns>Whether the operation succeeded.</returns>
		public static Task<bool> InsertOrUpdateAsync
		(
			this AssessmentField item,
			IOrm orm,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes
		)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Deletes the database record with the primary key field values of this DAO instance.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="mustSucceed">Whether deletion must succeed (e.g. that the record is found.</param>
		/// <returns>Whether the operation succeeded.</returns>
		public static bool Delete
		(
			this AssessmentField item,
			IOrm orm,
			bool mustSucceed
		)
		{
			// The record is matched by the item's key fields; other loaded values take no part in
			// picking the record.
			return orm.Delete(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Asynchronously deletes the database record with the primary key field values of this DAO instance.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="mustSucceed">Whether deletion must succeed (e.g. that the record is found.</param>
		/// <returns>Whether the operation succeeded.</returns>
		public static Task<bool> DeleteAsync
		(
			this AssessmentField item,
			IOrm orm,
			bool mustSucceed
		)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes a database record with the given primary key.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="testId">Test unique identifier.</param>
		/// <param name="id">Identifier.</param>
		/// <param name="mustSucceed">Whether deletion must succeed (e.g. that the record is found.</param>
		/// <returns>Whether the operation succeeded.</returns>
		public static bool Delete
		(
			IOrm orm,
			int testId,
			int id,
			bool mustSucceed
		)
		{
			// A throwaway item carries just the key pair, which is all that delete needs to match
			// a record.
			var item = new AssessmentField();
			item.SetKey(testId, id);
			return item.Delete(orm, mustSucceed);
		}

		/// <summary>
		/// Asynchronously deletes a database record with the given primary key.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="testId">Test unique identifier.</param>
		/// <param name="id">Identifier.</param>
		/// <param name="mustSucceed">Whether deletion must succeed (e.g. that the record is found.</param>
		/// <returns>Whether the operation succeeded.</returns>
		public static Task<bool> DeleteAsync
		(
			IOrm orm,
			int testId,
			int id,
			bool mustSucceed
		)
		{
			// This works like the synchronous keyed Delete: a fresh item holding only testId and
			// id is passed to the instance delete.
			var item = new AssessmentField();
			item.SetKey(testId, id);
			return item.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// Sets the primary key fields for this DAO instance.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="testId">Test unique identifier.</param>
		/// <param name="id">Identifier.</param>
		public static void SetKey
		(
			this AssessmentField item,
			int testId,
			int id
		)
		{
			// TestId and Id together form the primary key, and Find, Delete and the batch calls
			// all rely on both being set here.
			item.TestId = testId;
			item.Id = id;
		}

		/// <summary>
		/// Gets the primary key fields for this DAO instance.
		/// </summary>
		/// <param name="item">The extended object.</param>
		/// <param name="testId">Test unique identifier.</param>
		/// <param name="id">Identifier.</param>
		/// <returns>The key.</returns>
		public static void GetKey
		(
			this AssessmentField item,
			out int testId,
			out int id
		)
		{
			// The values come back in the same order SetKey takes them, testId first and then id.
			testId = item.TestId;
			id = item.Id;
		}

		/// <summary>
		/// Loads all records for the given field indexes that match the given condition and ordered accordingly.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="fieldIndexes">The field indexes to read. If null, read all fields.</param>
		/// <param name="sqlCondition">The WHERE condition. If null, reads all records.</param>
		/// <param name="orderByFieldIndexes">The field indexes to sort on. If null, does not sort (most likely ordered by primary key.</param>
		/// <param name="topLimitCount">If greater than zero, specifies the maximum number of records to return.</param>
		/// <returns>The array of loaded records (may be empty if none match condition).</returns>
		public static AssessmentField[] FindAll
		(
			IOrm orm,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes = null,
			string sqlCondition = null,
			IEnumerable<AssessmentFieldFieldIndex> orderByFieldIndexes = null,
			int topLimitCount = -1
		)
		{
			// This overload always asks for non-distinct rows.
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Asynchronously loads all records for the given field indexes that match the given condition and ordered accordingly.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="fieldIndexes">The field indexes to read. If null, read all fields.</param>
		/// <param name="sqlCondition">The WHERE condition. If null, reads all records.</param>
		/// <param name="orderByFieldIndexes">The field indexes to sort on. If null, does not sort (most likely ordered by primary key.</param>
		/// <param name="topLimitCount">If greater than zero, specifies the maximum number of records to return.</param>
		/// <returns>The array of loaded records (may be empty if none match condition).</returns>
		public static Task<AssessmentField[]> FindAllAsync
		(
			IOrm orm,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes,
			string sqlCondition,
			IEnumerable<AssessmentFieldFieldIndex> orderByFieldIndexes,
			int topLimitCount
		)
		{
			// This overload always asks for non-distinct rows, like its synchronous counterpart.
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Loads all records for the given field indexes that match the given condition and ordered accordingly.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="fieldIndexes">The field indexes to read. If null, read all fields.</param>
		/// <param name="sqlCondition">The WHERE condition. If null, reads all records.</param>
		/// <param name="orderByFieldIndexes">The field indexes to sort on. If null, does not sort (most likely ordered by primary key.</param>
		/// <param name="topLimitCount">If greater than zero, specifies the maximum number of records to return.</param>
		/// <param name="distinct">Whether to only return distinct rows.</param>
		/// <returns>The array of loaded records (may be empty if none match condition).</returns>
		public static AssessmentField[] FindAll
		(
			IOrm orm,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes,
			string sqlCondition,
			IEnumerable<AssessmentFieldFieldIndex> orderByFieldIndexes,
			int topLimitCount,
			bool distinct
		)
		{
			// Each raw record read back is wrapped through AssessmentField.Create into a typed
			// item. sqlCondition goes to the ORM as is, and a topLimitCount of zero or less
			// returns every match.
			return Utilities.ConvertAll(orm.ReadAll(AssessmentFieldMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), AssessmentField.Create);
		}

		/// <summary>
		/// Asynchronously loads all records for the given field indexes that match the given condition and ordered accordingly.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="fieldIndexes">The field indexes to read. If null, read all fields.</param>
		/// <param name="sqlCondition">The WHERE condition. If null, reads all records.</param>
		/// <param name="orderByFieldIndexes">The field indexes to sort on. If null, does not sort (most likely ordered by primary key.</param>
		/// <param name="topLimitCount">If greater than zero, specifies the maximum number of records to return.</param>
		/// <param name="distinct">Whether to only return distinct rows.</param>
		/// <returns>The array of loaded records (may be empty if none match condition).</returns>
		public static async Task<AssessmentField[]> FindAllAsync
		(
			IOrm orm,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes,
			string sqlCondition,
			IEnumerable<AssessmentFieldFieldIndex> orderByFieldIndexes,
			int topLimitCount,
			bool distinct
		)
		{
			// The read is awaited before the rows are converted, so the conversion runs only on a
			// completed result.
			return Utilities.ConvertAll(await orm.ReadAllAsync(AssessmentFieldMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), AssessmentField.Create);
		}

		/// <summary>
		/// Inserts a collection of tblAssessmentField into the database using the field values loaded in the items.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="items">The items to insert.</param>
		/// <returns>The number of records affected.</returns>
		public static int InsertAll
		(
			IOrm orm,
			IList<AssessmentField> items
		)
		{
			return InsertAll(orm, items, null);
		}

		/// <summary>
		/// Asynchronously inserts a collection of tblAssessmentField into the database using the field values loaded in the items.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="items">The items to insert.</param>
		/// <returns>The number of records affected.</returns>
		public static Task<int> InsertAllAsync
		(
			IOrm orm,
			IList<AssessmentField> items
		)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Inserts a collection of tblAssessmentField into the database using the field values loaded in the items and
		/// using the given field indexes.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="items">The items to insert.</param>
		/// <param name="fieldIndexes">The field indexes to insert. If null, inserts all fields that have a loaded value.</param>
		/// <returns>The number of records affected.</returns>
		public static int InsertAll
		(
			IOrm orm,
			IList<AssessmentField> items,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes
		)
		{
			// Each item contributes its own RecordData instance, not a copy, so values the ORM
			// writes back land on the caller's items. The returned count is the ORM's count of
			// affected records.
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronously inserts a collection of tblAssessmentField into the database using the field values loaded in the items and
		/// using the given field indexes.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="items">The items to insert.</param>
		/// <param name="fieldIndexes">The field indexes to insert. If null, inserts all fields that have a loaded value.</param>
		/// <returns>The number of records affected.</returns>
		public static Task<int> InsertAllAsync
		(
			IOrm orm,
			IList<AssessmentField> items,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes
		)
		{
			// Items map to their RecordData the same way as in the synchronous InsertAll.
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Updates a collection of tblAssessmentField in the database using the field values loaded in the items.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="items">The items to update.</param>
		/// <returns>The number of records affected.</returns>
		public static int UpdateAll
		(
			IOrm orm,
			IList<AssessmentField> items
		)
		{
			return UpdateAll(orm, items, null);
		}

		/// <summary>
		/// Asynchronously updates a collection of tblAssessmentField in the database using the field values loaded in the items.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="items">The items to update.</param>
		/// <returns>The number of records affected.</returns>
		public static Task<int> UpdateAllAsync
		(
			IOrm orm,
			IList<AssessmentField> items
		)
		{
			return UpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Updates a collection of tblAssessmentField in the database using the field values loaded in the items and
		/// using the given field indexes.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="items">The items to update.</param>
		/// <param name="fieldIndexes">The field indexes to insert. If null, updates all fields that have a loaded value.</param>
		/// <returns>The number of records affected.</returns>
		public static int UpdateAll
		(
			IOrm orm,
			IList<AssessmentField> items,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes
		)
		{
			// Each record is matched by the key fields set on its item.
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronously updates a collection of tblAssessmentField in the database using the field values loaded in the items and
		/// using the given field indexes.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="items">The items to update.</param>
		/// <param name="fieldIndexes">The field indexes to insert. If null, updates all fields that have a loaded value.</param>
		/// <returns>The number of records affected.</returns>
		public static Task<int> UpdateAllAsync
		(
			IOrm orm,
			IList<AssessmentField> items,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes
		)
		{
			// Same mapping as UpdateAll, with the ORM's async batch update returning the affected
			// count.
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Attempts to insert a collection of tblAssessmentField into the database. For items that already exist, updates their values.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="items">The items to update.</param>
		/// <returns>The number of records affected.</returns>
		public static int InsertOrUpdateAll
		(
			IOrm orm,
			IList<AssessmentField> items
		)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		/// <summary>
		/// Asynchronously attempts to insert a collection of tblAssessmentField into the database. For items that already exist, updates their values.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="items">The items to update.</param>
		/// <returns>The number of records affected.</returns>
		public static Task<int> InsertOrUpdateAllAsync
		(
			IOrm orm,
			IList<AssessmentField> items
		)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Attempts to insert a collection of tblAssessmentField into the database. For items that already exist, updates their values.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="items">The items to update.</param>
		/// <param name="fieldIndexes">The field indexes to insert/update. If null, considers all fields that have a loaded value.</param>
		/// <returns>The number of records affected.</returns>
		public static int InsertOrUpdateAll
		(
			IOrm orm,
			IList<AssessmentField> items,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes
		)
		{
			// The ORM decides insert or update per item, using each item's key.
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronously attempts to insert a collection of tblAssessmentField into the database. For items that already exist, updates their values.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="items">The items to update.</param>
		/// <param name="fieldIndexes">The field indexes to insert/update. If null, considers all fields that have a loaded value.</param>
		/// <returns>The number of records affected.</returns>
		public static Task<int> InsertOrUpdateAllAsync
		(
			IOrm orm,
			IList<AssessmentField> items,
			IEnumerable<AssessmentFieldFieldIndex> fieldIndexes
		)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Deletes a collection of tblAssessmentField from the database.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="items">The items to delete.</param>
		/// <returns>The number of records affected.</returns>
		public static int DeleteAll
		(
			IOrm orm,
			IList<AssessmentField> items
		)
		{
			// There is no field index list here, since deletion is matched on key fields only.
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		/// <summary>
		/// Asynchronously deletes a collection of tblAssessmentField from the database.
		/// </summary>
		/// <param name="orm">The ORM to use to access database.</param>
		/// <param name="items">The items to delete.</param>
		/// <returns>The number of records affected.</returns>
		public static Task<int> DeleteAllAsync
		(
			IOrm orm,
			IList<AssessmentField> items
		)
		{
			// The same key-only deletion as DeleteAll, run asynchronously.
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}

		/// <summary>
		/// The cast gives the enum member's underlying value, which this code passes to the ORM as
		/// a field index.
		/// </summary>
		private static int CastFieldIndexToInt(AssessmentFieldFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// This serves as a method-group converter for ConvertAll and returns the item's live data.
		/// </summary>
		private static RecordData GetRecordData(AssessmentField item)
		{
			return item.RecordData;
		}
	}
}
