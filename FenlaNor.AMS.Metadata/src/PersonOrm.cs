/*
 * Gives Person records their database operations as extension and static methods that all forward
 * to an IOrm. Each call hands over the Person's RecordData. Each PersonFieldIndex list is
 * converted to plain ints through CastFieldIndexToInt and NullableConvertAll before it reaches the
 * orm. Every operation has a synchronous and an async twin with the same steps, and the shorter
 * overloads only fill in null for the field list. Find is the one method that changes the Person's
 * own state beyond the orm call: it swaps the key in, selects, and puts the old key back when the
 * select returns false. The batch methods map a list of Person to RecordData with GetRecordData.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace FenlaNor.AMS.Metadata
{
#pragma warning disable 1591

	public static class PersonOrm
	{
		/// <summary>
		/// The shorter overload passes null as the field list; NullableConvertAll and the orm
		/// decide what null selects.
		/// </summary>
		public static bool Find(this Person item, IOrm orm, int personId, bool mustBeFound)
		{
			return Find(item, orm, personId, mustBeFound, null);
		}
		public static Task<bool> FindAsync(this Person item, IOrm orm, int personId, bool mustBeFound)
		{
			return FindAsync(item, orm, personId, mustBeFound, null);
		}
		/// <summary>
		/// Only three field indexes are handed to the select: the key field plus last and first
		/// name.
		/// </summary>
		public static bool FindPersonIdAndName(this Person item, IOrm orm, int personId, bool mustBeFound)
		{
			return Find(item, orm, personId, mustBeFound, new PersonFieldIndex[] { PersonFieldIndex.fldPerson, PersonFieldIndex.fldLastName, PersonFieldIndex.fldFirstName });
		}
		public static Task<bool> FindPersonIdAndNameAsync(this Person item, IOrm orm, int personId, bool mustBeFound)
		{
			return FindAsync(item, orm, personId, mustBeFound, new PersonFieldIndex[] { PersonFieldIndex.fldPerson, PersonFieldIndex.fldLastName, PersonFieldIndex.fldFirstName });
		}
		/// <summary>
		/// Find runs in three steps: it remembers the current key, writes personId as the key, and
		/// selects by that key. Example: the item holds key 7 and Find(orm, 42, …) runs. If the
		/// select returns false, the key goes back to 7; if it returns true, the key stays 42.
		/// </summary>
		public static bool Find(this Person item, IOrm orm, int personId, bool mustBeFound, IEnumerable<PersonFieldIndex> fieldIndexes)
		{
			int savedPersonId;
			item.GetKey(out savedPersonId);
			item.SetKey(personId);
			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;
			// Restoring the key keeps a failed lookup from leaving the item pointing at the
			// requested id.
			item.SetKey(savedPersonId);
			return false;
		}
		/// <summary>
		/// Follows the same steps as Find, but the item already carries the new key while the
		/// select is being awaited.
		/// </summary>
		public static async Task<bool> FindAsync(this Person item, IOrm orm, int personId, bool mustBeFound, IEnumerable<PersonFieldIndex> fieldIndexes)
		{
			int savedPersonId;
			item.GetKey(out savedPersonId);
			item.SetKey(personId);
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;
			item.SetKey(savedPersonId);
			return false;
		}
		public static bool Select(this Person item, IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}
		public static Task<bool> SelectAsync(this Person item, IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}
		/// <summary>
		/// Select has no id parameter: it reads by whatever key is already in RecordData, under the
		/// record name "Person".
		/// </summary>
		public static bool Select(this Person item, IOrm orm, bool mustBeFound, IEnumerable<PersonFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "Person", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<bool> SelectAsync(this Person item, IOrm orm, bool mustBeFound, IEnumerable<PersonFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "Person", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static void AddNew(this Person item, IOrm orm)
		{
			AddNew(item, orm, null);
		}
		public static Task AddNewAsync(this Person item, IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}
		/// <summary>
		/// Insert returns nothing here, so any result of the insert is not passed back to the
		/// caller.
		/// </summary>
		public static void AddNew(this Person item, IOrm orm, IEnumerable<PersonFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static async Task AddNewAsync(this Person item, IOrm orm, IEnumerable<PersonFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static bool Update(this Person item, IOrm orm)
		{
			return Update(item, orm, null);
		}
		public static Task<bool> UpdateAsync(this Person item, IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}
		public static bool Update(this Person item, IOrm orm, IEnumerable<PersonFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<bool> UpdateAsync(this Person item, IOrm orm, IEnumerable<PersonFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static bool InsertOrUpdate(this Person item, IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}
		public static Task<bool> InsertOrUpdateAsync(this Person item, IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}
		public static bool InsertOrUpdate(this Person item, IOrm orm, IEnumerable<PersonFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<bool> InsertOrUpdateAsync(this Person item, IOrm orm, IEnumerable<PersonFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static bool Delete(this Person item, IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}
		public static Task<bool> DeleteAsync(this Person item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}
		/// <summary>
		/// Builds a new Person whose only assigned value is the key, then deletes it through the
		/// instance overload. The caller needs no loaded record.
		/// </summary>
		public static bool Delete(IOrm orm, int personId, bool mustSucceed)
		{
			var item = new Person();
			item.SetKey(personId);
			return item.Delete(orm, mustSucceed);
		}
		public static Task<bool> DeleteAsync(IOrm orm, int personId, bool mustSucceed)
		{
			var item = new Person();
			item.SetKey(personId);
			return item.DeleteAsync(orm, mustSucceed);
		}
		/// <summary>
		/// The key is the single int PersonId; Find uses SetKey and GetKey to swap it in and
		/// restore it.
		/// </summary>
		public static void SetKey(this Person item, int personId)
		{
			item.PersonId = personId;
		}
		public static void GetKey(this Person item, out int personId)
		{
			personId = item.PersonId;
		}
		/// <summary>
		/// All filters default to null, topLimitCount defaults to -1 and distinct is false.
		/// FindAllAsync has no defaults, so callers must pass every argument.
		/// </summary>
		public static Person[] FindAll(IOrm orm, IEnumerable<PersonFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<PersonFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}
		public static Task<Person[]> FindAllAsync(IOrm orm, IEnumerable<PersonFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PersonFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}
		/// <summary>
		/// ReadAll works from PersonMetadata.Invariant. Each returned record is then wrapped in a
		/// Person by Person.Create, so the array order is the order the orm returns.
		/// </summary>
		public static Person[] FindAll(IOrm orm, IEnumerable<PersonFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PersonFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return orm.ReadAll(PersonMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(Person.Create);
		}
		public static async Task<Person[]> FindAllAsync(IOrm orm, IEnumerable<PersonFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<PersonFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return (await orm.ReadAllAsync(PersonMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct)).ConvertAll(Person.Create);
		}
		public static int InsertAll(IOrm orm, IList<Person> items)
		{
			return InsertAll(orm, items, null);
		}
		public static Task<int> InsertAllAsync(IOrm orm, IList<Person> items)
		{
			return InsertAllAsync(orm, items, null);
		}
		/// <summary>
		/// Each Person is reduced to its RecordData before the orm sees the list; the int returned
		/// is the orm's result, passed through unchanged.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<Person> items, IEnumerable<PersonFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<int> InsertAllAsync(IOrm orm, IList<Person> items, IEnumerable<PersonFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static int UpdateAll(IOrm orm, IList<Person> items)
		{
			return UpdateAll(orm, items, null);
		}
		public static Task<int> UpdateAllAsync(IOrm orm, IList<Person> items)
		{
			return UpdateAllAsync(orm, items, null);
		}
		public static int UpdateAll(IOrm orm, IList<Person> items, IEnumerable<PersonFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<int> UpdateAllAsync(IOrm orm, IList<Person> items, IEnumerable<PersonFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static int InsertOrUpdateAll(IOrm orm, IList<Person> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Person> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}
		public static int InsertOrUpdateAll(IOrm orm, IList<Person> items, IEnumerable<PersonFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Person> items, IEnumerable<PersonFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		/// <summary>
		/// DeleteAll takes no field list, since only the records themselves are handed over.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<Person> items)
		{
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}
		public static Task<int> DeleteAllAsync(IOrm orm, IList<Person> items)
		{
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}
		/// <summary>
		/// The int sent to the orm is the enum member's numeric value, so PersonFieldIndex values
		/// act directly as field positions in the orm calls.
		/// </summary>
		static int CastFieldIndexToInt(PersonFieldIndex index)
		{
			return (int)index;
		}
		/// <summary>
		/// Named method used as the converter passed to ConvertAll in every batch operation.
		/// </summary>
		static RecordData GetRecordData(Person item)
		{
			return item.RecordData;
		}
	}
}
