using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Provides an extension class for reading and writing data from and to the "Assessment field group history" record in the database.
	/// </summary>
	public static class AssessmentFieldGroupHistoryOrm
	{
		/// <summary>
		/// Reads into this record data structure the "Assessment field group history" record from the database that has the specified key.
		/// </summary>
		/// <param name="item">The record to read into.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="assessmentHistoryId">The value of the "Assessment history id" field for the record to read.</param>
		/// <param name="assessmentId">The value of the "Assessment id" field for the record to read.</param>
		/// <param name="id">The value of the "Id" field for the record to read.</param>
		/// <param name="mustBeFound">Whether to throw an exception if the record cannot be found in the database given the specified key.</param>
		/// <returns>Whether the record was found in the database.</returns>
		public static bool Find(this AssessmentFieldGroupHistory item, IOrm orm, int assessmentHistoryId, int assessmentId, int id, bool mustBeFound)
		{
			return Find(item, orm, assessmentHistoryId, assessmentId, id, mustBeFound, null);
		}

		/// <summary>
		/// Asynchronously reads into this record data structure the "Assessment field group history" record from the database that has the specified key.
		/// </summary>
		/// <param name="item">The record to read into.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="assessmentHistoryId">The value of the "Assessment history id" field for the record to read.</param>
		/// <param name="assessmentId">The value of the "Assessment id" field for the record to read.</param>
		/// <param name="id">The value of the "Id" field for the record to read.</param>
		/// <param name="mustBeFound">Whether to throw an exception if the record cannot be found in the database given the specified key.</param>
		/// <returns>Whether the record was found in the database.</returns>
		public static Task<bool> FindAsync(this AssessmentFieldGroupHistory item, IOrm orm, int assessmentHistoryId, int assessmentId, int id, bool mustBeFound)
		{
			return FindAsync(item, orm, assessmentHistoryId, assessmentId, id, mustBeFound, null);
		}

		/// <summary>
		/// Reads into this record data structure the "Assessment field group history" record from the database that has the specified key.
		/// </summary>
		/// <param name="item">The record to read into.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="assessmentHistoryId">The value of the "Assessment history id" field for the record to read.</param>
		/// <param name="assessmentId">The value of the "Assessment id" field for the record to read.</param>
		/// <param name="id">The value of the "Id" field for the record to read.</param>
		/// <param name="mustBeFound">Whether to throw an exception if the record cannot be found in the database given the specified key.</param>
		/// <param name="fieldIndexes">The fields to read.</param>
		/// <returns>Whether the record was found in the database.</returns>
		public static bool Find(this AssessmentFieldGroupHistory item, IOrm orm, int assessmentHistoryId, int assessmentId, int id, bool mustBeFound, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes)
		{
			// Find works by writing the requested key into the record itself and then selecting by
			// that key, so the key the caller had before must be captured first or it could not be
			// put back on a miss.
			int savedAssessmentHistoryId;
			int savedAssessmentId;
			int savedId;
			item.GetKey(out savedAssessmentHistoryId, out savedAssessmentId, out savedId);
			item.SetKey(assessmentHistoryId, assessmentId, id);
			// When the select succeeds the new key is kept, so the record ends up holding both the
			// found data and the key it was found by. If the select throws because mustBeFound is
			// true, the restore below is skipped and the record keeps the requested key, not the
			// saved one.
			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;
			// On a miss the earlier key is put back, so a failed lookup leaves the key fields as
			// they were. Other fields are not restored here; whether the select changed them
			// depends on the ORM.
			item.SetKey(savedAssessmentHistoryId, savedAssessmentId, savedId);
			return false;
		}

		/// <summary>
		/// Asynchronously reads into this record data structure the "Assessment field group history" record from the database that has the specified key.
		/// </summary>
		/// <param name="item">The record to read into.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="assessmentHistoryId">The value of the "Assessment history id" field for the record to read.</param>
		/// <param name="assessmentId">The value of the "Assessment id" field for the record to read.</param>
		/// <param name="id">The value of the "Id" field for the record to read.</param>
		/// <param name="mustBeFound">Whether to throw an exception if the record cannot be found in the database given the specified key.</param>
		/// <param name="fieldIndexes">The fields to read.</param>
		/// <returns>Whether the record was found in the database.</returns>
		public static async Task<bool> FindAsync(this AssessmentFieldGroupHistory item, IOrm orm, int assessmentHistoryId, int assessmentId, int id, bool mustBeFound, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes)
		{
			// Same save, set and restore sequence as the synchronous Find; the saved key must be
			// read before SetKey overwrites it.
			int savedAssessmentHistoryId;
			int savedAssessmentId;
			int savedId;
			item.GetKey(out savedAssessmentHistoryId, out savedAssessmentId, out savedId);
			item.SetKey(assessmentHistoryId, assessmentId, id);
			// The key stays set across the await, so the record must not be used by other code
			// until the task completes, or it would see the requested key rather than its own.
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;
			// Restored only on a clean miss; an exception thrown from SelectAsync leaves the
			// requested key in place.
			item.SetKey(savedAssessmentHistoryId, savedAssessmentId, savedId);
			return false;
		}

		/// <summary>
		/// Reads into this record data structure the "Assessment field group history" record from the database that has the specified key.
		/// </summary>
		/// <param name="item">The record to read into.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="mustBeFound">Whether to throw an exception if the record cannot be found in the database given the key in this record data structure.</param>
		/// <returns>Whether the record was found in the database.</returns>
		public static bool Select(this AssessmentFieldGroupHistory item, IOrm orm, bool mustBeFound)
		{
			return item.Select(orm, mustBeFound, null);
		}

		/// <summary>
		/// Asynchronously reads into this record data structure the "Assessment field group history" record from the database that has the specified key.
		/// </summary>
		/// <param name="item">The record to read into.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="mustBeFound">Whether to throw an exception if the record cannot be found in the database given the key in this record data structure.</param>
		/// <returns>Whether the record was found in the database.</returns>
		public static Task<bool> SelectAsync(this AssessmentFieldGroupHistory item, IOrm orm, bool mustBeFound)
		{
			return item.SelectAsync(orm, mustBeFound, null);
		}

		/// <summary>
		/// Reads into this record data structure the "Assessment field group history" record from the database that has the specified key.
		/// </summary>
		/// <param name="item">The record to read into.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="mustBeFound">Whether to throw an exception if the record cannot be found in the database given the key in this record data structure.</param>
		/// <param name="fieldIndexes">The fields to read.</param>
		/// <returns>Whether the record was found in the database.</returns>
		public static bool Select(this AssessmentFieldGroupHistory item, IOrm orm, bool mustBeFound, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes)
		{
			// Passing null for fieldIndexes is the shared convention of every overload without a
			// field list in this class; NullableConvertAll is expected to carry the null through
			// rather than turn it into an empty list, so the ORM can tell "all fields" apart from
			// "no fields". The table name string is given separately from the metadata.
			return orm.Select(item.RecordData, mustBeFound, "AssessmentFieldGroupHistory", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronously reads into this record data structure the "Assessment field group history" record from the database that has the specified key.
		/// </summary>
		/// <param name="item">The record to read into.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="mustBeFound">Whether to throw an exception if the record cannot be found in the database given the key in this record data structure.</param>
		/// <param name="fieldIndexes">The fields to read.</param>
		/// <returns>Whether the record was found in the database.</returns>
		public static Task<bool> SelectAsync(this AssessmentFieldGroupHistory item, IOrm orm, bool mustBeFound, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes)
		{
			// Returns the ORM task directly instead of awaiting it, so exceptions from argument
			// conversion surface at the call, while database failures surface when the task is
			// awaited.
			return orm.SelectAsync(item.RecordData, mustBeFound, "AssessmentFieldGroupHistory", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Creates a new record in the database for this record data structure that contains an "Assessment field group history".
		/// </summary>
		/// <param name="item">The record to create.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		public static void AddNew(this AssessmentFieldGroupHistory item, IOrm orm)
		{
			item.AddNew(orm, null);
		}

		/// <summary>
		/// Asynchronously creates a new record in the database for this record data structure that contains an "Assessment field group history".
		/// </summary>
		/// <param name="item">The record to create.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		public static Task AddNewAsync(this AssessmentFieldGroupHistory item, IOrm orm)
		{
			return item.AddNewAsync(orm, null);
		}

		/// <summary>
		/// Creates a new record in the database for this record data structure that contains an "Assessment field group history".
		/// </summary>
		/// <param name="item">The record to create.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="fieldIndexes">The fields to create.</param>
		public static void AddNew(this AssessmentFieldGroupHistory item, IOrm orm, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes)
		{
			// The field list limits which columns are written; a null list leaves the choice of
			// columns to the ORM.
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronously creates a new record in the database for this record data structure that contains an "Assessment field group history".
		/// </summary>
		/// <param name="item">The record to create.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="fieldIndexes">The fields to create.</param>
		public static async Task AddNewAsync(this AssessmentFieldGroupHistory item, IOrm orm, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes)
		{
			// Unlike the other async wrappers, this one awaits, so any exception, including one
			// from the field conversion, is carried on the returned task.
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Updates a record that already exists in the database for this record data structure that contains an "Assessment field group history".
		/// </summary>
		/// <param name="item">The record to update.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <returns>Whether any records were changed in the database.</returns>
		public static bool Update(this AssessmentFieldGroupHistory item, IOrm orm)
		{
			return item.Update(orm, null);
		}

		/// <summary>
		/// Asynchronously updates a record that already exists in the database for this record data structure that contains an "Assessment field group history".
		/// </summary>
		/// <param name="item">The record to update.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <returns>Whether any records were changed in the database.</returns>
		public static Task<bool> UpdateAsync(this AssessmentFieldGroupHistory item, IOrm orm)
		{
			return item.UpdateAsync(orm, null);
		}

		/// <summary>
		/// Updates a record that already exists in the database for this record data structure that contains an "Assessment field group history".
		/// </summary>
		/// <param name="item">The record to update.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="fieldIndexes">The fields to update.</param>
		/// <returns>Whether any records were changed in the database.</returns>
		public static bool Update(this AssessmentFieldGroupHistory item, IOrm orm, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes)
		{
			// The key fields in the record pick the row to change, so SetKey or a prior read must
			// have set them; false means no row matched.
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronously updates a record that already exists in the database for this record data structure that contains an "Assessment field group history".
		/// </summary>
		/// <param name="item">The record to update.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="fieldIndexes">The fields to update.</param>
		/// <returns>Whether any records were changed in the database.</returns>
		public static Task<bool> UpdateAsync(this AssessmentFieldGroupHistory item, IOrm orm, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Creates a new record in the database for this record data structure that contains an "Assessment field group history", or if one already exists for the key, then update that record.
		/// </summary>
		/// <param name="item">The record to insert or update.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <returns>Whether a new record was inserted in the database, as opposed to updating a record that already existed.</returns>
		public static bool InsertOrUpdate(this AssessmentFieldGroupHistory item, IOrm orm)
		{
			return item.InsertOrUpdate(orm, null);
		}

		/// <summary>
		/// Asynchronously creates a new record in the database for this record data structure that contains an "Assessment field group history", or if one already exists for the key, then update that record.
		/// </summary>
		/// <param name="item">The record to insert or update.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <returns>Whether a new record was inserted in the database, as opposed to updating a record that already existed.</returns>
		public static Task<bool> InsertOrUpdateAsync(this AssessmentFieldGroupHistory item, IOrm orm)
		{
			return item.InsertOrUpdateAsync(orm, null);
		}

		/// <summary>
		/// Creates a new record in the database for this record data structure that contains an "Assessment field group history", or if one already exists for the key, then update that record.
		/// </summary>
		/// <param name="item">The record to insert or update.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="fieldIndexes">The fields to insert or update.</param>
		/// <returns>Whether a new record was inserted in the database, as opposed to updating a record that already existed.</returns>
		public static bool InsertOrUpdate(this AssessmentFieldGroupHistory item, IOrm orm, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes)
		{
			// True means a row was inserted and false means an existing row with the same key was
			// updated.
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronously creates a new record in the database for this record data structure that contains an "Assessment field group history", or if one already exists for the key, then update that record.
		/// </summary>
		/// <param name="item">The record to insert or update.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="fieldIndexes">The fields to insert or update.</param>
		/// <returns>Whether a new record was inserted in the database, as opposed to updating a record that already existed.</returns>
		public static Task<bool> InsertOrUpdateAsync(this AssessmentFieldGroupHistory item, IOrm orm, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Deletes from the database the record that has the same key as this record data structure that contains an "Assessment field group history".
		/// </summary>
		/// <param name="item">The record to delete.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="mustSucceed">Whether to throw an exception if the delete fails, such as from a foreign key constraint failure.</param>
		/// <returns>Whether the record was deleted from the database.</returns>
		public static bool Delete(this AssessmentFieldGroupHistory item, IOrm orm, bool mustSucceed)
		{
			// With mustSucceed false, a failure such as a foreign key conflict is reported as
			// false instead of an exception.
			return orm.Delete(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Asynchronously deletes from the database the record that has the same key as this record data structure that contains an "Assessment field group history".
		/// </summary>
		/// <param name="item">The record to delete.</param>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="mustSucceed">Whether to throw an exception if the delete fails, such as from a foreign key constraint failure.</param>
		/// <returns>Whether the record was deleted from the database.</returns>
		public static Task<bool> DeleteAsync(this AssessmentFieldGroupHistory item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes from the database the record that has the same key as this record data structure that contains an "Assessment field group history".
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="assessmentHistoryId">The "Assessment history id" portion of the record's key to delete.</param>
		/// <param name="assessmentId">The "Assessment id" portion of the record's key to delete.</param>
		/// <param name="id">The "Id" portion of the record's key to delete.</param>
		/// <param name="mustSucceed">Whether to throw an exception if the delete fails, such as from a foreign key constraint failure.</param>
		/// <returns>Whether the record was deleted from the database.</returns>
		public static bool Delete(IOrm orm, int assessmentHistoryId, int assessmentId, int id, bool mustSucceed)
		{
			// A fresh record is built only to carry the three key values; none of its other fields
			// are set, and nothing else is needed for a delete by key.
			AssessmentFieldGroupHistory item = new AssessmentFieldGroupHistory();
			item.SetKey(assessmentHistoryId, assessmentId, id);
			return item.Delete(orm, mustSucceed);
		}

		/// <summary>
		/// Asynchronously deletes from the database the record that has the same key as this record data structure that contains an "Assessment field group history".
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="assessmentHistoryId">The "Assessment history id" portion of the record's key to delete.</param>
		/// <param name="assessmentId">The "Assessment id" portion of the record's key to delete.</param>
		/// <param name="id">The "Id" portion of the record's key to delete.</param>
		/// <param name="mustSucceed">Whether to throw an exception if the delete fails, such as from a foreign key constraint failure.</param>
		/// <returns>Whether the record was deleted from the database.</returns>
		public static Task<bool> DeleteAsync(IOrm orm, int assessmentHistoryId, int assessmentId, int id, bool mustSucceed)
		{
			// The temporary record is referenced by the returned task, so it lives until the
			// delete finishes.
			AssessmentFieldGroupHistory item = new AssessmentFieldGroupHistory();
			item.SetKey(assessmentHistoryId, assessmentId, id);
			return item.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// Sets the primary key fields in this record data structure to have the specified values.
		/// </summary>
		/// <param name="item">The record to set the key fields.</param>
		/// <param name="assessmentHistoryId">The "Assessment history id" portion of the record's key to set.</param>
		/// <param name="assessmentId">The "Assessment id" portion of the record's key to set.</param>
		/// <param name="id">The "Id" portion of the record's key to set.</param>
		public static void SetKey(this AssessmentFieldGroupHistory item, int assessmentHistoryId, int assessmentId, int id)
		{
			// The three fields together form the key; all three must be set, because any left
			// unchanged would target a different row.
			item.AssessmentHistoryId = assessmentHistoryId;
			item.AssessmentId = assessmentId;
			item.Id = id;
		}

		/// <summary>
		/// Gets the key from the primary key fields in this record data structure
		/// </summary>
		/// <param name="item">The record to get the key fields.</param>
		/// <param name="assessmentHistoryId">The "Assessment history id" portion of the record's key to get.</param>
		/// <param name="assessmentId">The "Assessment id" portion of the record's key to get.</param>
		/// <param name="id">The "Id" portion of the record's key to get.</param>
		public static void GetKey(this AssessmentFieldGroupHistory item, out int assessmentHistoryId, out int assessmentId, out int id)
		{
			assessmentHistoryId = item.AssessmentHistoryId;
			assessmentId = item.AssessmentId;
			id = item.Id;
		}

		/// <summary>
		/// Gets all the database records as data structures.
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="fieldIndexes">The fields to read.</param>
		/// <param name="sqlCondition">The SQL conditional phrase to match.</param>
		/// <param name="orderByFieldIndexes">The fields to order by.</param>
		/// <param name="topLimitCount">The maximum number of records to return.</param>
		/// <returns>An array of each matching record.</returns>
		public static AssessmentFieldGroupHistory[] FindAll(IOrm orm, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			// Defaults distinct to false, so duplicate rows are kept.
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Asynchronously gets all the database records as data structures.
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="fieldIndexes">The fields to read.</param>
		/// <param name="sqlCondition">The SQL conditional phrase to match.</param>
		/// <param name="orderByFieldIndexes">The fields to order by.</param>
		/// <param name="topLimitCount">The maximum number of records to return.</param>
		/// <returns>An array of each matching record.</returns>
		public static Task<AssessmentFieldGroupHistory[]> FindAllAsync(IOrm orm, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Gets all the database records as data structures.
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="fieldIndexes">The fields to read.</param>
		/// <param name="sqlCondition">The SQL conditional phrase to match.</param>
		/// <param name="orderByFieldIndexes">The fields to order by.</param>
		/// <param name="topLimitCount">The maximum number of records to return.</param>
		/// <param name="distinct">Whether to filter out duplicates and return only distinct values.</param>
		/// <returns>An array of each matching record.</returns>
		public static AssessmentFieldGroupHistory[] FindAll(IOrm orm, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// Both field lists are turned into plain ints for the ORM, and each returned row is
			// wrapped by AssessmentFieldGroupHistory.Create, so the array length equals the number
			// of rows read. sqlCondition is passed on as given.
			return orm.ReadAll(AssessmentFieldGroupHistoryMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(AssessmentFieldGroupHistory.Create);
		}

		/// <summary>
		/// Asynchronously gets all the database records as data structures.
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="fieldIndexes">The fields to read.</param>
		/// <param name="sqlCondition">The SQL conditional phrase to match.</param>
		/// <param name="orderByFieldIndexes">The fields to order by.</param>
		/// <param name="topLimitCount">The maximum number of records to return.</param>
		/// <param name="distinct">Whether to filter out duplicates and return only distinct values.</param>
		/// <returns>An array of each matching record.</returns>
		public static async Task<AssessmentFieldGroupHistory[]> FindAllAsync(IOrm orm, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// The parentheses make the conversion run on the awaited array, not on the task.
			return (await orm.ReadAllAsync(AssessmentFieldGroupHistoryMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(AssessmentFieldGroupHistory.Create);
		}

		/// <summary>
		/// Creates each new record in the database for the set of data structures each one containing an "Assessment field group history".
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="items">The records to create.</param>
		/// <returns>The number of rows changed in the database.</returns>
		public static int InsertAll(IOrm orm, IList<AssessmentFieldGroupHistory> items)
		{
			return InsertAll(orm, items, null);
		}

		/// <summary>
		/// Asynchronously creates each new record in the database for the set of data structures each one containing an "Assessment field group history".
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="items">The records to create.</param>
		/// <returns>The number of rows changed in the database.</returns>
		public static Task<int> InsertAllAsync(IOrm orm, IList<AssessmentFieldGroupHistory> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Creates each new record in the database for the set of data structures each one containing an "Assessment field group history".
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="items">The records to create.</param>
		/// <param name="fieldIndexes">The fields to create.</param>
		/// <returns>The number of rows changed in the database.</returns>
		public static int InsertAll(IOrm orm, IList<AssessmentFieldGroupHistory> items, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes)
		{
			// Each item is reduced to its RecordData before the batch call; a null entry in items
			// would fail inside GetRecordData. The result is a row count, not per-item success.
			return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronously creates each new record in the database for the set of data structures each one containing an "Assessment field group history".
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="items">The records to create.</param>
		/// <param name="fieldIndexes">The fields to create.</param>
		/// <returns>The number of rows changed in the database.</returns>
		public static Task<int> InsertAllAsync(IOrm orm, IList<AssessmentFieldGroupHistory> items, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Updates each new record in the database for the set of data structures each one containing an "Assessment field group history".
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="items">The records to update.</param>
		/// <returns>The number of rows changed in the database.</returns>
		public static int UpdateAll(IOrm orm, IList<AssessmentFieldGroupHistory> items)
		{
			return UpdateAll(orm, items, null);
		}

		/// <summary>
		/// Asynchronously updates each new record in the database for the set of data structures each one containing an "Assessment field group history".
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="items">The records to update.</param>
		/// <returns>The number of rows changed in the database.</returns>
		public static Task<int> UpdateAllAsync(IOrm orm, IList<AssessmentFieldGroupHistory> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Updates each new record in the database for the set of data structures each one containing an "Assessment field group history".
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="items">The records to update.</param>
		/// <param name="fieldIndexes">The fields to update.</param>
		/// <returns>The number of rows changed in the database.</returns>
		public static int UpdateAll(IOrm orm, IList<AssessmentFieldGroupHistory> items, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes)
		{
			// Rows are matched by the key in each item; items whose key matches no row add nothing
			// to the returned count.
			return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronously updates each new record in the database for the set of data structures each one containing an "Assessment field group history".
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="items">The records to update.</param>
		/// <param name="fieldIndexes">The fields to update.</param>
		/// <returns>The number of rows changed in the database.</returns>
		public static Task<int> UpdateAllAsync(IOrm orm, IList<AssessmentFieldGroupHistory> items, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Creates each new record in the database for the set of data structures each one containing an "Assessment field group history", or if one already exists for that key, then update the record.
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="items">The records to insert or update.</param>
		/// <returns>The number of rows changed in the database.</returns>
		public static int InsertOrUpdateAll(IOrm orm, IList<AssessmentFieldGroupHistory> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		/// <summary>
		/// Asynchronously creates each new record in the database for the set of data structures each one containing an "Assessment field group history", or if one already exists for that key, then update the record.
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="items">The records to insert or update.</param>
		/// <returns>The number of rows changed in the database.</returns>
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<AssessmentFieldGroupHistory> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		/// <summary>
		/// Creates each new record in the database for the set of data structures each one containing an "Assessment field group history", or if one already exists for that key, then update the record.
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="items">The records to insert or update.</param>
		/// <param name="fieldIndexes">The fields to insert or update.</param>
		/// <returns>The number of rows changed in the database.</returns>
		public static int InsertOrUpdateAll(IOrm orm, IList<AssessmentFieldGroupHistory> items, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes)
		{
			// The count reflects changed rows, so it cannot tell inserts from updates the way the
			// single-record InsertOrUpdate does.
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Asynchronously creates each new record in the database for the set of data structures each one containing an "Assessment field group history", or if one already exists for that key, then update the record.
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="items">The records to insert or update.</param>
		/// <param name="fieldIndexes">The fields to insert or update.</param>
		/// <returns>The number of rows changed in the database.</returns>
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<AssessmentFieldGroupHistory> items, IEnumerable<AssessmentFieldGroupHistoryFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Deletes each record in the database that has the same key for the set of data structures each one containing an "Assessment field group history".
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="items">The records to delete.</param>
		/// <returns>The number of rows changed in the database.</returns>
		public static int DeleteAll(IOrm orm, IList<AssessmentFieldGroupHistory> items)
		{
			// Only the key fields of each item matter for finding the rows to delete.
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}

		/// <summary>
		/// Asynchronously deletes each record in the database that has the same key for the set of data structures each one containing an "Assessment field group history".
		/// </summary>
		/// <param name="orm">A low-level ORM that abstracts the underlying database logic.</param>
		/// <param name="items">The records to delete.</param>
		/// <returns>The number of rows changed in the database.</returns>
		public static Task<int> DeleteAllAsync(IOrm orm, IList<AssessmentFieldGroupHistory> items)
		{
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}

		/// <summary>
		/// Relies on the field index enum values matching the field positions the ORM expects, so
		/// reordering that enum would shift every field list.
		/// </summary>
		private static int CastFieldIndexToInt(AssessmentFieldGroupHistoryFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Used as the ConvertAll callback so the batch methods pass the ORM the underlying
		/// records, not the wrappers.
		/// </summary>
		private static RecordData GetRecordData(AssessmentFieldGroupHistory item)
		{
			return item.RecordData;
		}
	}
}
