/*
 * Extension and static methods that carry a Coach's RecordData through an IOrm for single-record
 * find, insert, update, upsert and delete, plus batch reads and writes over lists of coaches. Each
 * convenience overload, sync or async, forwards to one full-parameter form. That form converts the
 * optional CoachFieldIndex lists to ints with CastFieldIndexToInt and then calls the matching IOrm
 * method. Single-record writes stamp UpdateDateTimeUtc and, when a positive licence number is
 * given, UpdateLicenceNumber on the item before sending it. Find swaps the item's key in and out
 * with GetKey and SetKey around the select.
 */
using System;

using DalneTor.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
	#region IOrm extension.

	/// <summary>
	/// Each sync method has an async twin that follows the same steps, so a change to one needs
	/// mirroring in the other.
	/// </summary>
	public static class CoachOrm
	{
		#region Find methods.

    /// <summary>
    /// Passes null field indexes to the full-parameter Find.
    /// </summary>
    public static bool Find(this Coach item, IOrm orm, int coachId, bool mustBeFound)
    {
      return item.Find(orm, coachId, mustBeFound, null);
    }
    public static System.Threading.Tasks.Task<bool> FindAsync(this Coach item, IOrm orm, int coachId, bool mustBeFound)
    {
      return item.FindAsync(orm, coachId, mustBeFound, null);
    }

    /// <summary>
    /// Loads the record for coachId into item, saving the current key first so that a miss leaves
    /// item keyed as before, while a hit leaves it keyed to coachId. Example: item keyed 7,
    /// Find(orm, 12, false) with no row 12, Select returns false, key is reset to 7, and false is
    /// returned.
    /// </summary>
    public static bool Find(this Coach item, IOrm orm, int coachId, bool mustBeFound, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes)
		{
			int savedCoachId;
			item.GetKey(out savedCoachId);
			item.SetKey(coachId);

      if (item.Select(orm, mustBeFound, fieldIndexes))
			{
				return true;
			}
			else
			{
				// Without this restore, a failed lookup would leave item carrying coachId with
				// data that was never loaded for it.
				item.SetKey(savedCoachId);
				return false;
			}
		}

    /// <summary>
    /// Same save, set and restore sequence as Find; the restore runs only after the awaited select
    /// completes.
    /// </summary>
    public static async System.Threading.Tasks.Task<bool> FindAsync(this Coach item, IOrm orm, int coachId, bool mustBeFound, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes)
    {
      int savedCoachId;
      item.GetKey(out savedCoachId);
      item.SetKey(coachId);

      if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
      {
        return true;
      }
      else
      {
        item.SetKey(savedCoachId);
        return false;
      }
    }

    public static bool Select(this Coach item, IOrm orm, bool mustBeFound)
    {
      return item.Select(orm, mustBeFound, null);
    }
    public static System.Threading.Tasks.Task<bool> SelectAsync(this Coach item, IOrm orm, bool mustBeFound)
    {
      return item.SelectAsync(orm, mustBeFound, null);
    }

    /// <summary>
    /// Selects by whatever key item currently holds, so callers set it first (as Find does). The
    /// table name goes as the literal "Coach", and fieldIndexes, possibly null, go through
    /// NullableConvertAll to the int form IOrm takes.
    /// </summary>
    public static bool Select(this Coach item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes)
    {
      return orm.Select(item.RecordData, mustBeFound, "Coach", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    public static System.Threading.Tasks.Task<bool> SelectAsync(this Coach item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes)
    {
      return orm.SelectAsync(item.RecordData, mustBeFound, "Coach", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

		#endregion

		#region AddNew methods.

    /// <summary>
    /// Passes 0 as the licence number, which the full overload treats as leaving
    /// UpdateLicenceNumber unchanged, since it assigns only values greater than zero.
    /// </summary>
    public static void AddNew(this Coach item, IOrm orm)
    {
      item.AddNew(orm, default(System.Collections.Generic.IEnumerable<CoachFieldIndex>), 0);
    }
    public static System.Threading.Tasks.Task AddNewAsync(this Coach item, IOrm orm)
    {
      return item.AddNewAsync(orm, default(System.Collections.Generic.IEnumerable<CoachFieldIndex>), 0);
    }

    public static void AddNew(this Coach item, IOrm orm, int licenceNumber)
    {
      item.AddNew(orm, default(System.Collections.Generic.IEnumerable<CoachFieldIndex>), licenceNumber);
    }
    public static System.Threading.Tasks.Task AddNewAsync(this Coach item, IOrm orm, int licenceNumber)
    {
      return item.AddNewAsync(orm, default(System.Collections.Generic.IEnumerable<CoachFieldIndex>), licenceNumber);
    }

    public static void AddNew(this Coach item, IOrm orm, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes)
    {
      item.AddNew(orm, fieldIndexes, 0);
    }
    public static System.Threading.Tasks.Task AddNewAsync(this Coach item, IOrm orm, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes)
    {
      return item.AddNewAsync(orm, fieldIndexes, 0);
    }

    /// <summary>
    /// Stamps the audit fields on item itself before the insert, so the caller's object holds what
    /// was sent. licenceNumber 5 sets UpdateLicenceNumber to 5, while 0 or -1 keeps its current
    /// value. UpdateDateTimeUtc is set to the current UTC time on every call.
    /// </summary>
    public static void AddNew(this Coach item, IOrm orm, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes, int licenceNumber)
    {
      if (licenceNumber > 0) { item.UpdateLicenceNumber = licenceNumber; }
      item.UpdateDateTimeUtc = System.DateTime.UtcNow;

      orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    public static async System.Threading.Tasks.Task AddNewAsync(this Coach item, IOrm orm, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes, int licenceNumber)
    {
      if (licenceNumber > 0) { item.UpdateLicenceNumber = licenceNumber; }
      item.UpdateDateTimeUtc = System.DateTime.UtcNow;

      await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

		#endregion

		#region Update methods.

    /// <summary>
    /// Passes no original item, so the full overload skips the audit stamp and writes item as it
    /// stands.
    /// </summary>
    public static bool Update(this Coach item, IOrm orm)
    {
      return item.Update(orm, default(System.Collections.Generic.IEnumerable<CoachFieldIndex>), default(Coach), 0);
    }
    public static System.Threading.Tasks.Task<bool> UpdateAsync(this Coach item, IOrm orm)
    {
      return item.UpdateAsync(orm, default(System.Collections.Generic.IEnumerable<CoachFieldIndex>), default(Coach), 0);
    }

    public static bool Update(this Coach item, IOrm orm, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes)
    {
      return item.Update(orm, fieldIndexes, default(Coach), 0);
    }
    public static System.Threading.Tasks.Task<bool> UpdateAsync(this Coach item, IOrm orm, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes)
    {
      return item.UpdateAsync(orm, fieldIndexes, default(Coach), 0);
    }

    public static bool Update(this Coach item, IOrm orm, Coach originalItem, int licenceNumber)
    {
      return item.Update(orm, default(System.Collections.Generic.IEnumerable<CoachFieldIndex>), originalItem, licenceNumber);
    }
    public static System.Threading.Tasks.Task<bool> UpdateAsync(this Coach item, IOrm orm, Coach originalItem, int licenceNumber)
    {
      return item.UpdateAsync(orm, default(System.Collections.Generic.IEnumerable<CoachFieldIndex>), originalItem, licenceNumber);
    }

    /// <summary>
    /// Stamps the audit fields only when originalItem is given and a comparer built over
    /// CoachMetadata.Invariant and the same field indexes finds item and originalItem different.
    /// With originalItem null there is no stamp. If they are equal on the compared fields, Compare
    /// returns 0 and there is no stamp. If they differ, the time is set, and the licence is set
    /// when licenceNumber &gt; 0. orm.Update runs in all three cases and its bool is returned.
    /// </summary>
    public static bool Update(this Coach item, IOrm orm, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes, Coach originalItem, int licenceNumber)
    {
      if (originalItem != null && new RecordDataComparer(CoachMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData) != 0)
      {
        if (licenceNumber > 0) { item.UpdateLicenceNumber = licenceNumber; }
        item.UpdateDateTimeUtc = System.DateTime.UtcNow;
      }

      return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    /// <summary>
    /// Mirrors Update; the stamping check runs synchronously before the update task is created and
    /// returned.
    /// </summary>
    public static System.Threading.Tasks.Task<bool> UpdateAsync(this Coach item, IOrm orm, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes, Coach originalItem, int licenceNumber)
    {
      if (originalItem != null && new RecordDataComparer(CoachMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)).Compare(item.RecordData, originalItem.RecordData) != 0)
      {
        if (licenceNumber > 0) { item.UpdateLicenceNumber = licenceNumber; }
        item.UpdateDateTimeUtc = System.DateTime.UtcNow;
      }

      return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

		#endregion

		#region InsertOrUpdate methods.

    public static bool InsertOrUpdate(this Coach item, IOrm orm)
    {
      return item.InsertOrUpdate(orm, default(System.Collections.Generic.IEnumerable<CoachFieldIndex>), 0);
    }
    public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this Coach item, IOrm orm)
    {
      return item.InsertOrUpdateAsync(orm, default(System.Collections.Generic.IEnumerable<CoachFieldIndex>), 0);
    }

    public static bool InsertOrUpdate(this Coach item, IOrm orm, int licenceNumber)
    {
      return item.InsertOrUpdate(orm, default(System.Collections.Generic.IEnumerable<CoachFieldIndex>), licenceNumber);
    }
    public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this Coach item, IOrm orm, int licenceNumber)
    {
      return item.InsertOrUpdateAsync(orm, default(System.Collections.Generic.IEnumerable<CoachFieldIndex>), licenceNumber);
    }

    public static bool InsertOrUpdate(this Coach item, IOrm orm, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes)
    {
      return item.InsertOrUpdate(orm, fieldIndexes, 0);
    }
    public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this Coach item, IOrm orm, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes)
    {
      return item.InsertOrUpdateAsync(orm, fieldIndexes, 0);
    }

    /// <summary>
    /// Unlike Update, stamps UpdateDateTimeUtc unconditionally, with no comparison against an
    /// earlier state, before handing the record to orm.InsertOrUpdate.
    /// </summary>
    public static bool InsertOrUpdate(this Coach item, IOrm orm, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes, int licenceNumber)
    {
      if (licenceNumber > 0) { item.UpdateLicenceNumber = licenceNumber; }
      item.UpdateDateTimeUtc = System.DateTime.UtcNow;

      return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this Coach item, IOrm orm, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes, int licenceNumber)
    {
      if (licenceNumber > 0) { item.UpdateLicenceNumber = licenceNumber; }
      item.UpdateDateTimeUtc = System.DateTime.UtcNow;

      return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

		#endregion

		#region Delete methods.

    /// <summary>
    /// Deletes by the record's data; mustSucceed is forwarded to IOrm and its bool result is
    /// returned unchanged.
    /// </summary>
    public static bool Delete(this Coach item, IOrm orm, bool mustSucceed)
    {
      return orm.Delete(item.RecordData, mustSucceed);
    }
    public static System.Threading.Tasks.Task<bool> DeleteAsync(this Coach item, IOrm orm, bool mustSucceed)
    {
      return orm.DeleteAsync(item.RecordData, mustSucceed);
    }

    /// <summary>
    /// Deletes by key without loading the row: a new Coach receives only coachId through SetKey,
    /// and that record goes to the instance Delete.
    /// </summary>
    public static bool Delete(IOrm orm, int coachId, bool mustSucceed)
		{
			Coach item = new Coach();
			item.SetKey(coachId);

      return Delete(item, orm, mustSucceed);
		}
    public static System.Threading.Tasks.Task<bool> DeleteAsync(IOrm orm, int coachId, bool mustSucceed)
    {
      Coach item = new Coach();
      item.SetKey(coachId);

      return DeleteAsync(item, orm, mustSucceed);
    }

    #endregion

    #region Key related methods.

    /// <summary>
    /// The single place that maps the key parameter onto CoachId; Find and the key-based Delete
    /// depend on it, so a key change belongs here and in GetKey.
    /// </summary>
    public static void SetKey(this Coach item, int coachId)
    {
      item.CoachId = coachId;
    }

    /// <summary>
    /// Out-parameter counterpart of SetKey; Find uses it to save the key before overwriting it.
    /// </summary>
    public static void GetKey(this Coach item, out int coachId)
    {
      coachId = item.CoachId;
    }

    #endregion

    #region Batch operations.

    /// <summary>
    /// Plain (non-distinct) read: forwards false for distinct.
    /// </summary>
    public static Coach[] FindAll(IOrm orm, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<CoachFieldIndex> orderByFieldIndexes, int topLimitCount)
    {
      return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }
    public static System.Threading.Tasks.Task<Coach[]> FindAllAsync(IOrm orm, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<CoachFieldIndex> orderByFieldIndexes, int topLimitCount)
    {
      return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
    }

    /// <summary>
    /// Reads RecordData rows for CoachMetadata.Invariant, filtered by sqlCondition, ordered by
    /// orderByFieldIndexes and capped by topLimitCount, then wraps each row with Coach.Create.
    /// sqlCondition is passed to IOrm as text without change.
    /// </summary>
    public static Coach[] FindAll(IOrm orm, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<CoachFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
    {
      return orm.ReadAll(CoachMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct).ConvertAll(Coach.Create);
    }
    public static async System.Threading.Tasks.Task<Coach[]> FindAllAsync(IOrm orm, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<CoachFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
    {
      RecordData[] datas = await orm.ReadAllAsync(CoachMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct);
      return datas.ConvertAll(Coach.Create);
    }

    /// <summary>
    /// Forwards null field indexes to the full InsertAll.
    /// </summary>
    public static int InsertAll(IOrm orm, System.Collections.Generic.IList<Coach> items)
    {
      return InsertAll(orm, items, null);
    }
    public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, System.Collections.Generic.IList<Coach> items)
    {
      return InsertAllAsync(orm, items, null);
    }

    /// <summary>
    /// Unwraps each coach to its RecordData with GetRecordData and returns IOrm's count. Unlike
    /// AddNew, the batch writes here and below stamp no audit fields, so callers set
    /// UpdateDateTimeUtc and UpdateLicenceNumber themselves when needed.
    /// </summary>
    public static int InsertAll(IOrm orm, System.Collections.Generic.IList<Coach> items, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes)
    {
      return orm.InsertAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, System.Collections.Generic.IList<Coach> items, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes)
    {
      return orm.InsertAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static int UpdateAll(IOrm orm, System.Collections.Generic.IList<Coach> items)
    {
      return UpdateAll(orm, items, null);
    }
    public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, System.Collections.Generic.IList<Coach> items)
    {
      return UpdateAllAsync(orm, items, null);
    }

    public static int UpdateAll(IOrm orm, System.Collections.Generic.IList<Coach> items, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes)
    {
      return orm.UpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, System.Collections.Generic.IList<Coach> items, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes)
    {
      return orm.UpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    public static int InsertOrUpdateAll(IOrm orm, System.Collections.Generic.IList<Coach> items)
    {
      return InsertOrUpdateAll(orm, items, null);
    }
    public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, System.Collections.Generic.IList<Coach> items)
    {
      return InsertOrUpdateAllAsync(orm, items, null);
    }

    public static int InsertOrUpdateAll(IOrm orm, System.Collections.Generic.IList<Coach> items, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAll(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }
    public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, System.Collections.Generic.IList<Coach> items, System.Collections.Generic.IEnumerable<CoachFieldIndex> fieldIndexes)
    {
      return orm.InsertOrUpdateAllAsync(items.ConvertAll(GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
    }

    /// <summary>
    /// Unwraps each coach to its RecordData; deletion takes no field indexes.
    /// </summary>
    public static int DeleteAll(IOrm orm, System.Collections.Generic.IList<Coach> items)
    {
      return orm.DeleteAll(items.ConvertAll(GetRecordData));
    }
    public static System.Threading.Tasks.Task<int> DeleteAllAsync(IOrm orm, System.Collections.Generic.IList<Coach> items)
    {
      return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
    }

		#endregion

		#region Private methods.

		/// <summary>
		/// Used as a method group by the conversions above to turn enum field indexes into the int
		/// indexes that IOrm and RecordDataComparer take.
		/// </summary>
		private static int CastFieldIndexToInt(CoachFieldIndex index)
		{
			return (int)(index);
		}

		/// <summary>
		/// Method group for ConvertAll over coach lists in the batch methods.
		/// </summary>
		private static RecordData GetRecordData(Coach item)
		{
			return item.RecordData;
		}

		#endregion
	}

	#endregion
}
