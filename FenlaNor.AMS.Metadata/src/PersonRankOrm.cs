/*
 * Extension and static helpers that run PersonRank persistence through an IOrm. Each call passes
 * the item's RecordData, the literal "PersonRank" for selects, or PersonRankMetadata.Invariant for
 * reads. PersonRankFieldIndex sequences are mapped to ints for the orm. Overloads without field
 * indexes forward null to the full versions, and the static Delete and batch helpers build or
 * convert items first. Find changes the item's key before selecting and puts the old key back when
 * nothing is found.
 */
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Data;

namespace FenlaNor.AMS.Metadata {
	public static class PersonRankOrm {
		
		#region Without field indexes... -------------------------------------------
		/// <summary>
		/// Each overload in this region only supplies null for the field-index list and defers to
		/// its counterpart below.
		/// </summary>
		public static bool Find(this PersonRank item, IOrm orm, int personRankId, bool mustBeFound) {
			return item.Find(orm, personRankId, mustBeFound, null);
		}
		public static Task<bool> FindAsync(this PersonRank item, IOrm orm, int personRankId, bool mustBeFound) {
			return item.FindAsync(orm, personRankId, mustBeFound, null);
		}
		public static bool Select(this PersonRank item, IOrm orm, bool mustBeFound) {
			return item.Select(orm, mustBeFound, null);
		}
		public static Task<bool> SelectAsync(this PersonRank item, IOrm orm, bool mustBeFound) {
			return item.SelectAsync(orm, mustBeFound, null);
		}
		public static void AddNew(this PersonRank item, IOrm orm) {
			item.AddNew(orm, null);
		}
		public static Task AddNewAsync(this PersonRank item, IOrm orm) {
			return item.AddNewAsync(orm, null);
		}
		public static bool Update(this PersonRank item, IOrm orm) {
			return item.Update(orm, null);
		}
		public static Task<bool> UpdateAsync(this PersonRank item, IOrm orm) {
			return item.UpdateAsync(orm, null);
		}
		public static bool InsertOrUpdate(this PersonRank item, IOrm orm) {
			return item.InsertOrUpdate(orm, null);
		}
		public static Task<bool> InsertOrUpdateAsync(this PersonRank item, IOrm orm) {
			return item.InsertOrUpdateAsync(orm, null);
		}

		#endregion
		
		#region With field indexes... ----------------------------------------------
		public static bool Find(this PersonRank item, IOrm orm, int personRankId, bool mustBeFound, IEnumerable<PersonRankFieldIndex> fieldIndexes) {
			// Saves the previous values.
			int savedPersonRankId;
			// The current key is captured first so that a miss can leave the item's key as it was.
			// For example, if the item holds key 5 and Find is called with 9 and returns false,
			// the item ends with key 5 again.
			item.GetKey(out savedPersonRankId);

			// Sets the new given values.
			item.SetKey(personRankId);
			// On success the new key stays in place and true is returned. Only the key is restored
			// on a miss; nothing else is saved.
			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;

			// Restores the previous values.
			item.SetKey(savedPersonRankId);
			return false;
		}
		public static async Task<bool> FindAsync(this PersonRank item, IOrm orm, int personRankId, bool mustBeFound, IEnumerable<PersonRankFieldIndex> fieldIndexes) {
			// Saves the previous values.
			int savedPersonRankId;
			item.GetKey(out savedPersonRankId);
			
			// Sets the new given values.
			item.SetKey(personRankId);
			// Same save, set and restore sequence as Find, with the restore running only after the
			// awaited select completes.
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;

			// Restores the previous values.
			item.SetKey(savedPersonRankId);
			return false;
		}
		public static bool Select(this PersonRank item, IOrm orm, bool mustBeFound, IEnumerable<PersonRankFieldIndex> fieldIndexes) {
			// Passes the item's own RecordData, so the orm works directly on the record this item
			// reads its properties from.
			return orm.Select(item.RecordData, mustBeFound, 
				"PersonRank", 
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<bool> SelectAsync(this PersonRank item, IOrm orm, bool mustBeFound, IEnumerable<PersonRankFieldIndex> fieldIndexes) {
			return orm.SelectAsync(item.RecordData, mustBeFound, 
				"PersonRank", 
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static void AddNew(this PersonRank item, IOrm orm, IEnumerable<PersonRankFieldIndex> fieldIndexes) {
			// Returns nothing. Any outcome of the insert comes only from what orm.Insert does with
			// the record.
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static async Task AddNewAsync(this PersonRank item, IOrm orm, IEnumerable<PersonRankFieldIndex> fieldIndexes) {
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static bool Update(this PersonRank item, IOrm orm, IEnumerable<PersonRankFieldIndex> fieldIndexes) {
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<bool> UpdateAsync(this PersonRank item, IOrm orm, IEnumerable<PersonRankFieldIndex> fieldIndexes) {
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static bool InsertOrUpdate(this PersonRank item, IOrm orm, IEnumerable<PersonRankFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<bool> InsertOrUpdateAsync(this PersonRank item, IOrm orm, IEnumerable<PersonRankFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static bool Delete(this PersonRank item, IOrm orm, bool mustSucceed) {
			return orm.Delete(item.RecordData, mustSucceed);
		}
		public static Task<bool> DeleteAsync(this PersonRank item, IOrm orm, bool mustSucceed) {
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}
		/// <summary>
		/// Builds a fresh PersonRank whose only assigned value is the key, then reuses the instance
		/// Delete. The other fields keep whatever the parameterless constructor gives them.
		/// </summary>
		public static bool Delete(IOrm orm, int personRankId, bool mustSucceed) {
			PersonRank item = new PersonRank();
			item.SetKey(personRankId);
			return item.Delete(orm, mustSucceed);
		}
		public static Task<bool> DeleteAsync(IOrm orm, int personRankId, bool mustSucceed) {
			PersonRank item = new PersonRank();
			item.SetKey(personRankId);
			return item.DeleteAsync(orm, mustSucceed);
		}

		#endregion
		
		/// <summary>
		/// PersonRank has a single int key. Find, FindAsync and the static Delete overloads all set
		/// and read it only through these two methods.
		/// </summary>
		public static void SetKey(this PersonRank item, int personRankId) {
			item.PersonRankId = personRankId;
		}
		public static void GetKey(this PersonRank item, out int personRankId) {
			personRankId = item.PersonRankId;
		}

		/// <summary>
		/// This overload gives defaults to every filter: null field lists, null condition, -1 for
		/// topLimitCount and distinct false. The -1 is passed on to ReadAll unchanged. The matching
		/// async overload has no defaults.
		/// </summary>
		public static PersonRank[] FindAll(IOrm orm,
			IEnumerable<PersonRankFieldIndex> fieldIndexes = null,
			string sqlCondition = null,
			IEnumerable<PersonRankFieldIndex> orderByFieldIndexes = null,
			int topLimitCount = -1) {
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}
		public static Task<PersonRank[]> FindAllAsync(IOrm orm,
			IEnumerable<PersonRankFieldIndex> fieldIndexes,
			string sqlCondition,
			IEnumerable<PersonRankFieldIndex> orderByFieldIndexes,
			int topLimitCount) {
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}
		public static PersonRank[] FindAll(IOrm orm,
			IEnumerable<PersonRankFieldIndex> fieldIndexes,
			string sqlCondition,
			IEnumerable<PersonRankFieldIndex> orderByFieldIndexes,
			int topLimitCount, bool distinct) {
			// The raw records from ReadAll are wrapped one by one through PersonRank.Create, so
			// each one is validated against PersonRank's metadata.
			return Utilities.ConvertAll(
				orm.ReadAll(PersonRankMetadata.Invariant, 
					fieldIndexes.NullableConvertAll(CastFieldIndexToInt), 
					sqlCondition,
					orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), 
					topLimitCount, distinct),
				PersonRank.Create);
		}
		public static async Task<PersonRank[]> FindAllAsync(IOrm orm,
			IEnumerable<PersonRankFieldIndex> fieldIndexes,
			string sqlCondition,
			IEnumerable<PersonRankFieldIndex> orderByFieldIndexes,
			int topLimitCount, bool distinct) {
			// The conversion to PersonRank objects happens only after the awaited read has
			// returned.
			return Utilities.ConvertAll(
				await orm.ReadAllAsync(PersonRankMetadata.Invariant, 
					fieldIndexes.NullableConvertAll(CastFieldIndexToInt), 
					sqlCondition,
					orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), 
					topLimitCount, distinct),
				PersonRank.Create);
		}
		/// <summary>
		/// The batch helpers convert the items list to their RecordData objects and return whatever
		/// count the orm reports. Overloads without field indexes forward null.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<PersonRank> items) {
			return InsertAll(orm, items, null);
		}
		public static Task<int> InsertAllAsync(IOrm orm, IList<PersonRank> items) {
			return InsertAllAsync(orm, items, null);
		}
		public static int InsertAll(IOrm orm, IList<PersonRank> items,
			IEnumerable<PersonRankFieldIndex> fieldIndexes) {
			return orm.InsertAll(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<int> InsertAllAsync(IOrm orm, IList<PersonRank> items,
			IEnumerable<PersonRankFieldIndex> fieldIndexes) {
			return orm.InsertAllAsync(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static int UpdateAll(IOrm orm, IList<PersonRank> items) {
			return UpdateAll(orm, items, null);
		}
		public static Task<int> UpdateAllAsync(IOrm orm, IList<PersonRank> items) {
			return UpdateAllAsync(orm, items, null);
		}
		public static int UpdateAll(IOrm orm, IList<PersonRank> items,
			IEnumerable<PersonRankFieldIndex> fieldIndexes) {
			return orm.UpdateAll(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<int> UpdateAllAsync(IOrm orm, IList<PersonRank> items,
			IEnumerable<PersonRankFieldIndex> fieldIndexes) {
			return orm.UpdateAllAsync(items.ConvertAll(GetRecordData),
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static int InsertOrUpdateAll(IOrm orm, IList<PersonRank> items) {
			return InsertOrUpdateAll(orm, items, null);
		}
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PersonRank> items) {
			return InsertOrUpdateAllAsync(orm, items, null);
		}
		public static int InsertOrUpdateAll(IOrm orm, IList<PersonRank> items,
			IEnumerable<PersonRankFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), 
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<PersonRank> items,
			IEnumerable<PersonRankFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), 
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}
		/// <summary>
		/// Delete in a batch takes no field-index list, only the items' records.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<PersonRank> items) {
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
		}
		public static Task<int> DeleteAllAsync(IOrm orm, IList<PersonRank> items) {
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
		}

		/// <summary>
		/// The enum's numeric values are exactly what the orm receives as field positions, so they
		/// have to match the slot numbers of PersonRank's metadata.
		/// </summary>
		private static int CastFieldIndexToInt(PersonRankFieldIndex index) { return (int)index; }
		private static RecordData GetRecordData(PersonRank item) { return item.RecordData; }
	}
}
