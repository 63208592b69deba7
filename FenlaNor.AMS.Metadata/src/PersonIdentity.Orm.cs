using DalneTor.Metadata;
using DalneTor.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Extension methods over PersonIdentity that pass its RecordData to an IOrm under the table
	/// name "PersonIdentity". Each operation comes as a sync and async pair, and the shorter
	/// overloads pass null for the field list, so every field is used.
	/// </summary>
	public static class PersonIdentityOrm
	{

		/// <summary>
		/// Finds one PersonIdentity.  The ORM connection is used for finding the row.
		/// </summary>
		/// <param name="item">The PersonIdentity instance to find.</param>
		/// <param name="orm">The database connection to use for the find.</param>
		/// <param name="personIdentityId">The value of the PersonIdentityId key to find using.</param>
		/// <param name="mustBeFound">Whether an exception will be thrown if the row is not found.</param>
		/// <returns>True if the PersonIdentity row was found.</returns>
		public static bool Find(this PersonIdentity item, IOrm orm, int personIdentityId, bool mustBeFound)
			=> Find(item, orm, personIdentityId, mustBeFound, null);

		/// <summary>
		/// Finds one PersonIdentity.  The ORM connection is used for finding the row.
		/// </summary>
		/// <param name="item">The PersonIdentity instance to find.</param>
		/// <param name="orm">The database connection to use for the find.</param>
		/// <param name="personIdentityId">The value of the PersonIdentityId key to find using.</param>
		/// <param name="mustBeFound">Whether an exception will be thrown if the row is not found.</param>
		/// <returns>True if the PersonIdentity row was found.</returns>
		public static Task<bool> FindAsync(this PersonIdentity item, IOrm orm, int personIdentityId, bool mustBeFound)
			=> FindAsync(item, orm, personIdentityId, mustBeFound, null);

		/// <summary>
		/// Finds one PersonIdentity.  The ORM connection is used for finding the row.
		/// </summary>
		/// <param name="item">The PersonIdentity instance to find.</param>
		/// <param name="orm">The database connection to use for the find.</param>
		/// <param name="personIdentityId">The value of the PersonIdentityId key to find using.</param>
		/// <param name="mustBeFound">Whether an exception will be thrown if the row is not found.</param>
		/// <param name="fieldIndexes">The specific fields to retrieve.</param>
		/// <returns>True if the PersonIdentity row was found.</returns>
		public static bool Find(this PersonIdentity item, IOrm orm, int personIdentityId, bool mustBeFound, IEnumerable<PersonIdentityFieldIndex> fieldIndexes)
		{
			// The caller's key is saved first, because the lookup works by writing the requested
			// id into the item itself before selecting.
			int savedPersonIdentityId;
			GetKey(item, out savedPersonIdentityId);
			// Select reads the key from item.RecordData, so the id must be set on the item before
			// the call. For example, an item holding id 7 that is asked to find id 12 is switched
			// to 12 here.
			SetKey(item, personIdentityId);
			// When mustBeFound is true, a missing row is left to the ORM to report as an
			// exception. In that case the key restore below never runs and the item keeps the
			// requested id.
			if (Select(item, orm, mustBeFound, fieldIndexes))
			{
				return true;
			}
			// Select failed to find a row, so restore the key. Since the other values
			// may or may not have been changed, there's nothing else to do.
			SetKey(item, savedPersonIdentityId);
			// Returning false only promises that the old key is back. Other fields may already
			// hold values from the failed select.
			return false;
		}

		/// <summary>
		/// Finds one PersonIdentity.  The ORM connection is used for finding the row.
		/// </summary>
		/// <param name="item">The PersonIdentity instance to find.</param>
		/// <param name="orm">The database connection to use for the find.</param>
		/// <param name="personIdentityId">The value of the PersonIdentityId key to find using.</param>
		/// <param name="mustBeFound">Whether an exception will be thrown if the row is not found.</param>
		/// <param name="fieldIndexes">The specific fields to retrieve.</param>
		/// <returns>True if the PersonIdentity row was found.</returns>
		public static async Task<bool> FindAsync(this PersonIdentity item, IOrm orm, int personIdentityId, bool mustBeFound, IEnumerable<PersonIdentityFieldIndex> fieldIndexes)
		{
			// This follows the same save, set and restore order as the sync Find. The item is
			// changed across the await, so it must not be shared with other work while the call is
			// pending.
			GetKey(item, out var savedPersonIdentityId);
			SetKey(item, personIdentityId);
			if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
			{
				return true;
			}
			// Select failed to find a row, so restore the key. Since the other values
			// may or may not have been changed, there's nothing else to do.
			SetKey(item, savedPersonIdentityId);
			return false;
		}

		/// <summary>
		/// Selects all fields of a given PersonIdentity.  The ORM connection is used for the database access.
		/// </summary>
		/// <param name="item">The PersonIdentity instance being selected.</param>
		/// <param name="orm">The database connection to use for the select.</param>
		/// <param name="mustBeFound">Will cause an exception to be throw if the PersonIdentity cannot be selected.</param>
		/// <returns>True if the PersonIdentity row was found.</returns>
		public static bool Select(this PersonIdentity item, IOrm orm, bool mustBeFound)
			=> Select(item, orm, mustBeFound, null);

		/// <summary>
		/// Selects all fields of a given PersonIdentity.  The ORM connection is used for the database access.
		/// </summary>
		/// <param name="item">The PersonIdentity instance being selected.</param>
		/// <param name="orm">The database connection to use for the select.</param>
		/// <param name="mustBeFound">Will cause an exception to be throw if the PersonIdentity cannot be selected.</param>
		/// <returns>True if the PersonIdentity row was found.</returns>
		public static Task<bool> SelectAsync(this PersonIdentity item, IOrm orm, bool mustBeFound)
			=> SelectAsync(item, orm, mustBeFound, null);

		/// <summary>
		/// Selects specific fields of a given PersonIdentity.  The ORM connection is used for the database access.
		/// </summary>
		/// <param name="item">The PersonIdentity instance being selected.</param>
		/// <param name="orm">The database connection to use for the select.</param>
		/// <param name="mustBeFound">Will cause an exception to be throw if the PersonIdentity cannot be selected.</param>
		/// <param name="fieldIndexes">The specific fields to retrieve.</param>
		/// <returns>True if the PersonIdentity row was found.</returns>
		public static bool Select(this PersonIdentity item, IOrm orm, bool mustBeFound, IEnumerable<PersonIdentityFieldIndex> fieldIndexes)
			=> orm.Select(item.RecordData, mustBeFound, "PersonIdentity", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		/// <summary>
		/// Selects specific fields of a given PersonIdentity.  The ORM connection is used for the database access.
		/// </summary>
		/// <param name="item">The PersonIdentity instance being selected.</param>
		/// <param name="orm">The database connection to use for the select.</param>
		/// <param name="mustBeFound">Will cause an exception to be throw if the PersonIdentity cannot be selected.</param>
		/// <param name="fieldIndexes">The specific fields to retrieve.</param>
		/// <returns>True if the PersonIdentity row was found.</returns>
		public static Task<bool> SelectAsync(this PersonIdentity item, IOrm orm, bool mustBeFound, IEnumerable<PersonIdentityFieldIndex> fieldIndexes)
			=> orm.SelectAsync(item.RecordData, mustBeFound, "PersonIdentity", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		/// <summary>
		/// Inserts all of the field values of a PersonIdentity as a new row.  The ORM connection is used for the database access.
		/// </summary>
		/// <param name="item">The PersonIdentity instance to insert.</param>
		/// <param name="orm">The database connection to use for the insert.</param>
		public static void AddNew(this PersonIdentity item, IOrm orm)
			=> AddNew(item, orm, null);

		/// <summary>
		/// Inserts all of the field values of a PersonIdentity as a new row.  The ORM connection is used for the database access.
		/// </summary>
		/// <param name="item">The PersonIdentity instance to insert.</param>
		/// <param name="orm">The database connection to use for the insert.</param>
		public static Task AddNewAsync(this PersonIdentity item, IOrm orm)
			=> AddNewAsync(item, orm, null);

		/// <summary>
		/// Inserts specific field values of a PersonIdentity as a new row.  The ORM connection is used for the database access.
		/// </summary>
		/// <param name="item">The PersonIdentity instance to insert.</param>
		/// <param name="orm">The database connection to use for the insert.</param>
		/// <param name="fieldIndexes">The specific fields to insert the values of.</param>
		public static void AddNew(this PersonIdentity item, IOrm orm, IEnumerable<PersonIdentityFieldIndex> fieldIndexes)
			=> orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		/// <summary>
		/// Inserts specific field values of a PersonIdentity as a new row.  The ORM connection is used for the database access.
		/// </summary>
		/// <param name="item">The PersonIdentity instance to insert.</param>
		/// <param name="orm">The database connection to use for the insert.</param>
		/// <param name="fieldIndexes">The specific fields to insert the values of.</param>
		public static async Task AddNewAsync(this PersonIdentity item, IOrm orm, IEnumerable<PersonIdentityFieldIndex> fieldIndexes)
			=> await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		/// <summary>
		/// Updates all of the field values of a PersonIdentity row.  The ORM connection is used for the database access.
		/// </summary>
		/// <param name="item">The PersonIdentity instance to update.</param>
		/// <param name="orm">The database connection to use for the update.</param>
		/// <returns>True if the row was updated.</returns>
		public static bool Update(this PersonIdentity item, IOrm orm)
			=> Update(item, orm, null);

		/// <summary>
		/// Updates all of the field values of a PersonIdentity row.  The ORM connection is used for the database access.
		/// </summary>
		/// <param name="item">The PersonIdentity instance to update.</param>
		/// <param name="orm">The database connection to use for the update.</param>
		/// <returns>True if the row was updated.</returns>
		public static Task<bool> UpdateAsync(this PersonIdentity item, IOrm orm)
			=> UpdateAsync(item, orm, null);

		/// <summary>
		/// Updates specific field values of a PersonIdentity row.  The ORM connection is used for the database access.
		/// </summary>
		/// <param name="item">The PersonIdentity instance to update.</param>
		/// <param name="orm">The database connection to use for the update.</param>
		/// <param name="fieldIndexes">The specific fields to update the values of.</param>
		/// <returns>True if the row was updated.</returns>
		public static bool Update(this PersonIdentity item, IOrm orm, IEnumerable<PersonIdentityFieldIndex> fieldIndexes)
			=> orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		/// <summary>
		/// Updates specific field values of a PersonIdentity row.  The ORM connection is used for the database access.
		/// </summary>
		/// <param name="item">The PersonIdentity instance to update.</param>
		/// <param name="orm">The database connection to use for the update.</param>
		/// <param name="fieldIndexes">The specific fields to update the values of.</param>
		/// <returns>True if the row was updated.</returns>
		public static Task<bool> UpdateAsync(this PersonIdentity item, IOrm orm, IEnumerable<PersonIdentityFieldIndex> fieldIndexes)
			=> orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		/// <summary>
		/// Insert or updates all of the field values of a PersonIdentity row.  The ORM connection is used for the database access.
		/// </summary>
		/// <param name="item">The PersonIdentity instance to insert or update.</param>
		/// <param name="orm">The database connection to use.</param>
		/// <returns>True if the row was updated.</returns>
		public static bool InsertOrUpdate(this PersonIdentity item, IOrm orm)
			=> InsertOrUpdate(item, orm, null);

		/// <summary>
		/// Insert or updates all of the field values of a PersonIdentity row.  The ORM connection is used for the database access.
		/// </summary>
		/// <param name="item">The PersonIdentity instance to insert or update.</param>
		/// <param name="orm">The database connection to use.</param>
		/// <returns>True if the row was updated.</returns>
		public static Task<bool> InsertOrUpdateAsync(this PersonIdentity item, IOrm orm)
			=> InsertOrUpdateAsync(item, orm, null);

		/// <summary>
		/// Insert or updates specific field values of a PersonIdentity row.  The ORM connection is used for the database access.
		/// </summary>
		/// <param name="item">The PersonIdentity instance to insert or update.</param>
		/// <param name="orm">The database connection to use.</param>
		/// <param name="fieldIndexes">The specific fields to insert or update the values of.</param>
		/// <returns>True if the row was updated.</returns>
		public static bool InsertOrUpdate(this PersonIdentity item, IOrm orm, IEnumerable<PersonIdentityFieldIndex> fieldIndexes)
			=> orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		/// <summary>
		/// Insert or updates specific field values of a PersonIdentity row.  The ORM connection is used for the database access.
		/// </summary>
		/// <param name="item">The PersonIdentity instance to insert or update.</param>
		/// <param name="orm">The database connection to use.</param>
		/// <param name="fieldIndexes">The specific fields to insert or update the values of.</param>
		/// <returns>True if the row was updated.</returns>
		public static Task<bool> InsertOrUpdateAsync(this PersonIdentity item, IOrm orm, IEnumerable<PersonIdentityFieldIndex> fieldIndexes)
			=> orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		/// <summary>
		/// Deletes the corresponding record of a PersonIdentity from the database.
		/// </summary>
		/// <param name="item">The PersonIdentity whose corresponding record is to be deleted.</param>
		/// <param name="orm">The database connection used for the deletion.</param>
		/// <param name="mustSucceed">Whether an exception is thrown if the delete fails.</param>
		/// <returns>True if the record was deleted.</returns>
		public static bool Delete(this PersonIdentity item, IOrm orm, bool mustSucceed)
			=> orm.Delete(item.RecordData, mustSucceed);

		/// <summary>
		/// Deletes the corresponding record of a PersonIdentity from the database.
		/// </summary>
		/// <param name="item">The PersonIdentity whose corresponding record is to be deleted.</param>
		/// <param name="orm">The database connection used for the deletion.</param>
		/// <param name="mustSucceed">Whether an exception is thrown if the delete fails.</param>
		/// <returns>True if the record was deleted.</returns>
		public static Task<bool> DeleteAsync(this PersonIdentity item, IOrm orm, bool mustSucceed)
			=> orm.DeleteAsync(item.RecordData, mustSucceed);

		/// <summary>
		/// Deletes the corresponding record of a PersonIdentity from the database.
		/// </summary>
		/// <param name="orm">The database connection used for the deletion.</param>
		/// <param name="personIdentityId">The value of the PersonIdentityId key of the the record being deleted.</param>
		/// <param name="mustSucceed">Whether an exception is thrown if the delete fails.</param>
		/// <returns>True if the record was deleted.</returns>
		public static bool Delete(IOrm orm, int personIdentityId, bool mustSucceed)
		{
			// A throwaway instance carries only the key. Deleting by id therefore never requires
			// loading the row first.
			var item = new PersonIdentity();
			// Only PersonIdentityId is set, so the delete depends on the key alone and every other
			// field keeps its default.
			SetKey(item, personIdentityId);
			return Delete(item, orm, mustSucceed);
		}

		/// <summary>
		/// Deletes the corresponding record of a PersonIdentity from the database.
		/// </summary>
		/// <param name="orm">The database connection used for the deletion.</param>
		/// <param name="personIdentityId">The value of the PersonIdentityId key of the the record being deleted.</param>
		/// <param name="mustSucceed">Whether an exception is thrown if the delete fails.</param>
		/// <returns>True if the record was deleted.</returns>
		public static Task<bool> DeleteAsync(IOrm orm, int personIdentityId, bool mustSucceed)
		{
			// This matches the sync overload. The key-only instance exists just for the duration
			// of the delete call.
			var item = new PersonIdentity();
			SetKey(item, personIdentityId);
			return DeleteAsync(item, orm, mustSucceed);
		}

		/// <summary>
		/// Sets all the key fields of a PersonIdentity.
		/// </summary>
		/// <param name="item">The PersonIdentity instance being updated.</param>
		public static void SetKey(this PersonIdentity item, int personIdentityId)
		{
			// The key has a single field, so setting PersonIdentityId is all that SetKey does. A
			// composite key would need more parameters here and in GetKey.
			item.PersonIdentityId = personIdentityId;
		}

		/// <summary>
		/// Gets all the key fields of a PersonIdentity.
		/// </summary>
		/// <param name="item">The PersonIdentity instance being retrieved.</param>
		public static void GetKey(this PersonIdentity item, out int personIdentityId)
		{
			// Find relies on GetKey and SetKey being exact inverses so that it can restore the key
			// after a miss.
			personIdentityId = item.PersonIdentityId;
		}

		/// <summary>
		/// Retrieves all PersonIdentitys from the database that meet the supplied conditions.
		/// </summary>
		/// <param name="orm">The database connection to use for the selection.</param>
		/// <param name="fieldIndexes">The fields to retrieve. If no indexes are specified, all fields are retrieved.</param>
		/// <param name="sqlCondition">The optional where-clause to filter the rows.</param>
		/// <param name="orderByFieldIndexes">The optional order-by clause to use.</param>
		/// <param name="topLimitCount">The limit count used in the top clause.</param>
		public static PersonIdentity[] FindAll(IOrm orm, IEnumerable<PersonIdentityFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<PersonIdentityFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
			=> FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);

		/// <summary>
		/// Retrieves all PersonIdentitys from the database that meet the supplied conditions.
		/// </summary>
		/// <param name="orm">The database connection to use for the selection.</param>
		/// <param name="fieldIndexes">The fields to retrieve. If no indexes are specified, all fields are retrieved.</param>
		/// <param name="sqlCondition">The optional where-clause to filter the rows.</param>
		/// <param name="orderByFieldIndexes">The optional order-by clause to use.</param>
		/// <param name="topLimitCount">The limit count used in the top clause.</param>
		public static Task<PersonIdentity[]> FindAllAsync(IOrm orm, IEnumerable<PersonIdentityFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PersonIdentityFieldIndex> orderByFieldIndexes, int topLimitCount)
			=> FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);

		/// <summary>
		/// Retrieves all PersonIdentitys from the database that meet the supplied conditions.
		/// </summary>
		/// <param name="orm">The database connection to use for the selection.</param>
		/// <param name="fieldIndexes">The fields to retrieve. If no indexes are specified, all fields are retrieved.</param>
		/// <param name="sqlCondition">The optional where-clause to filter the rows.</param>
		/// <param name="orderByFieldIndexes">The optional order-by clause to use.</param>
		/// <param name="topLimitCount">The limit count used in the top clause.</param>
		/// <param name="distinct">Whether to use the distinct keyword.</param>
		public static PersonIdentity[] FindAll(IOrm orm, IEnumerable<PersonIdentityFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PersonIdentityFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
			=> orm.ReadAll(PersonIdentityMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(PersonIdentity.Create);

		/// <summary>
		/// Retrieves all PersonIdentitys from the database that meet the supplied conditions.
		/// </summary>
		/// <param name="orm">The database connection to use for the selection.</param>
		/// <param name="fieldIndexes">The fields to retrieve. If no indexes are specified, all fields are retrieved.</param>
		/// <param name="sqlCondition">The optional where-clause to filter the rows.</param>
		/// <param name="orderByFieldIndexes">The optional order-by clause to use.</param>
		/// <param name="topLimitCount">The limit count used in the top clause.</param>
		/// <param name="distinct">Whether to use the distinct keyword.</param>
		public static async Task<PersonIdentity[]> FindAllAsync(IOrm orm, IEnumerable<PersonIdentityFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PersonIdentityFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
			=> (await orm.ReadAllAsync(PersonIdentityMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(PersonIdentity.Create);

		/// <summary>
		/// Inserts a list of PersonIdentitys.
		/// </summary>
		/// <param name="orm">The database connection to use for the insertion.</param>
		/// <param name="items">The list of items to insert.</param>
		public static int InsertAll(IOrm orm, IList<PersonIdentity> items)
			=> InsertAll(orm, items, null);

		/// <summary>
		/// Inserts a list of PersonIdentitys.
		/// </summary>
		/// <param name="orm">The database connection to use for the insertion.</param>
		/// <param name="items">The list of items to insert.</param>
		public static Task<int> InsertAllAsync(IOrm orm, IList<PersonIdentity> items)
			=> InsertAllAsync(orm, items, null);

		/// <summary>
		/// Inserts the sub-set of fields on a list of PersonIdentitys.
		/// </summary>
		/// <param name="orm">The database connection to use for the insertion.</param>
		/// <param name="items">The list of items to insert.</param>
		/// <param name="fieldIndexes">The optional field indexes to use. If null, all values will be inserted.</param>
		public static int InsertAll(IOrm orm, IList<PersonIdentity> items, IEnumerable<PersonIdentityFieldIndex> fieldIndexes)
			=> orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		/// <summary>
		/// Inserts the sub-set of fields on a list of PersonIdentitys.
		/// </summary>
		/// <param name="orm">The database connection to use for the insertion.</param>
		/// <param name="items">The list of items to insert.</param>
		/// <param name="fieldIndexes">The optional field indexes to use. If null, all values will be inserted.</param>
		public static Task<int> InsertAllAsync(IOrm orm, IList<PersonIdentity> items, IEnumerable<PersonIdentityFieldIndex> fieldIndexes)
			=> orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		/// <summary>
		/// Updates a list of PersonIdentitys.
		/// </summary>
		/// <param name="orm">The database connection to use for the update.</param>
		/// <param name="items">The list of items to update.</param>
		public static int UpdateAll(IOrm orm, IList<PersonIdentity> items)
			=> UpdateAll(orm, items, null);

		/// <summary>
		/// Updates a list of PersonIdentitys.
		/// </summary>
		/// <param name="orm">The database connection to use for the update.</param>
		/// <param name="items">The list of items to update.</param>
		public static Task<int> UpdateAllAsync(IOrm orm, IList<PersonIdentity> items)
			=> UpdateAllAsync(orm, items, null);

		/// <summary>
		/// Updates the sub-set of fields on a list of PersonIdentitys.
		/// </summary>
		/// <param name="orm">The database connection to use for the update.</param>
		/// <param name="items">The list of items to update.</param>
		/// <param name="fieldIndexes">The optional field indexes to use. If null, all values will be updated.</param>
		public static int UpdateAll(IOrm orm, IList<PersonIdentity> items, IEnumerable<PersonIdentityFieldIndex> fieldIndexes)
			=> orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		/// <summary>
		/// Updates the sub-set of fields on a list of PersonIdentitys.
		/// </summary>
		/// <param name="orm">The database connection to use for the update.</param>
		/// <param name="items">The list of items to update.</param>
		/// <param name="fieldIndexes">The optional field indexes to use. If null, all values will be updated.</param>
		public static Task<int> UpdateAllAsync(IOrm orm, IList<PersonIdentity> items, IEnumerable<PersonIdentityFieldIndex> fieldIndexes)
			=> orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		/// <summary>
		/// Inserts or updates a list of PersonIdentitys.
		/// </summary>
		/// <param name="orm">The database connection to use for the insertion or update.</param>
		/// <param name="items">The list of items to insert or update.</param>
		public static int InsertOrUpdateAll(IOrm orm, IList<PersonIdentity> items)
			=> InsertOrUpdateAll(orm, items, null);

		/// <summary>
		/// Inserts or updates a list of PersonIdentitys.
		/// </summary>
		/// <param name="orm">The database connection to use for the insertion or update.</param>
		/// <param name="items">The list of items to insert or update.</param>
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PersonIdentity> items)
			=> InsertOrUpdateAllAsync(orm, items, null);

		/// <summary>
		/// Inserts or updates the sub-set of fields on a list of PersonIdentitys.
		/// </summary>
		/// <param name="orm">The database connection to use for the insertion or update.</param>
		/// <param name="items">The list of items to insert or update.</param>
		/// <param name="fieldIndexes">The optional field indexes to use. If null, all values will be inserted or updated.</param>
		public static int InsertOrUpdateAll(IOrm orm, IList<PersonIdentity> items, IEnumerable<PersonIdentityFieldIndex> fieldIndexes)
			=> orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		/// <summary>
		/// Inserts or updates the sub-set of fields on a list of PersonIdentitys.
		/// </summary>
		/// <param name="orm">The database connection to use for the insertion or update.</param>
		/// <param name="items">The list of items to insert or update.</param>
		/// <param name="fieldIndexes">The optional field indexes to use. If null, all values will be inserted or updated.</param>
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PersonIdentity> items, IEnumerable<PersonIdentityFieldIndex> fieldIndexes)
			=> orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		/// <summary>
		/// Deletes an entire list of PersonIdentitys.
		/// </summary>
		/// <param name="orm">The database connection used for the deletion.</param>
		/// <param name="items">The list of PersonIdentitys to delete.</param>
		public static int DeleteAll(IOrm orm, IList<PersonIdentity> items)
			=> orm.DeleteAll(items.ConvertAll(GetRecordData));

		/// <summary>
		/// Deletes an entire list of PersonIdentitys.
		/// </summary>
		/// <param name="orm">The database connection used for the deletion.</param>
		/// <param name="items">The list of PersonIdentitys to delete.</param>
		public static Task<int> DeleteAllAsync(IOrm orm, IList<PersonIdentity> items)
			=> orm.DeleteAllAsync(items.ConvertAll(GetRecordData));

		/// <summary>
		/// The ORM works with plain int field positions, so each enum value is passed through by
		/// its numeric value. Enum members must therefore match the field order in the metadata.
		/// </summary>
		private static int CastFieldIndexToInt(PersonIdentityFieldIndex index)
			=> (int)index;

		/// <summary>
		/// This is a method group for ConvertAll. The batch calls hand over each item's own
		/// RecordData rather than a copy, so the ORM works on the caller's objects.
		/// </summary>
		private static RecordData GetRecordData(PersonIdentity item)
			=> item.RecordData;
	}
}
