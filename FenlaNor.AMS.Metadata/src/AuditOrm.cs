/*
 * Extension and static methods that carry out database operations for Audit records by handing
 * each Audit's RecordData to a caller-supplied DalneTor IOrm. Optional lists of AuditFieldIndex
 * values pass through CastFieldIndexToInt before they reach the orm, so the enum's numeric values
 * are what the orm receives as field positions. Shorter overloads fill in null for the field list,
 * or false for distinct, and defer to the full overload. Each sync method has an async twin with
 * the same flow. The key is AuditId alone, read and written by GetKey and SetKey, and Find and the
 * id-based Delete rely on it.
 */
using FenlaNor.AMS.Core;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenlaNor.AMS.Metadata
{
	public static class AuditOrm
	{
		#region Select

 		/// <summary>
 		/// Convenience overload that passes null as the field list and otherwise behaves as the
 		/// five-argument Find.
 		/// </summary>
 		public static bool Find(this Audit item, DalneTor.Metadata.IOrm orm, int auditId, bool mustBeFound)
		{
			return Find(item, orm, auditId, mustBeFound, null);
		}

 		public static Task<bool> FindAsync(this Audit item, DalneTor.Metadata.IOrm orm, int auditId, bool mustBeFound)
		{
			return FindAsync(item, orm, auditId, mustBeFound, null);
		}

		/// <summary>
		/// Loads the row with the given id into item. The current key is saved first because SetKey
		/// overwrites AuditId before the select runs. When Select returns false, the saved id is
		/// written back so the item keeps the key it had. Example: item.AuditId is 7 and Find is
		/// called with 12; if no row is found, AuditId ends as 7 again and false is returned.
		/// </summary>
		public static bool Find(this Audit item, DalneTor.Metadata.IOrm orm, int auditId, bool mustBeFound, IEnumerable<AuditFieldIndex> fieldIndexes)
		{
			int savedAuditId;
			item.GetKey(out savedAuditId);

			item.SetKey(auditId);
			// On success the new key is left in place and true is returned without restoring
			// anything.
			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;

			item.SetKey(savedAuditId);
			return false;
		}

		/// <summary>
		/// Async twin of Find with the same save, set, select and restore sequence; the restore
		/// waits until the awaited select has reported false.
		/// </summary>
		public static async Task<bool> FindAsync(this Audit item, DalneTor.Metadata.IOrm orm, int auditId, bool mustBeFound, IEnumerable<AuditFieldIndex> fieldIndexes)
		{
			int savedAuditId;
			item.GetKey(out savedAuditId);

			item.SetKey(auditId);
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;

			item.SetKey(savedAuditId);
			return false;
		}

 		public static bool Select(this Audit item, DalneTor.Metadata.IOrm orm, bool mustBeFound)
		{
			return Select(item, orm, mustBeFound, null);
		}

 		public static Task<bool> SelectAsync(this Audit item, DalneTor.Metadata.IOrm orm, bool mustBeFound)
		{
			return SelectAsync(item, orm, mustBeFound, null);
		}

		/// <summary>
		/// Selects by whatever key is already stored in item and names the table as "Audit"; Find
		/// reaches this after setting the key.
		/// </summary>
		public static bool Select(this Audit item, DalneTor.Metadata.IOrm orm, bool mustBeFound, IEnumerable<AuditFieldIndex> fieldIndexes)
		{
			return orm.Select(item.RecordData, mustBeFound, "Audit", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> SelectAsync(this Audit item, DalneTor.Metadata.IOrm orm, bool mustBeFound, IEnumerable<AuditFieldIndex> fieldIndexes)
		{
			return orm.SelectAsync(item.RecordData, mustBeFound, "Audit", Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion

		#region InsertUpdate

 		public static void AddNew(this Audit item, DalneTor.Metadata.IOrm orm)
		{
			AddNew(item, orm, null);
		}

 		public static Task AddNewAsync(this Audit item, DalneTor.Metadata.IOrm orm)
		{
			return AddNewAsync(item, orm, null);
		}

		public static void AddNew(this Audit item, DalneTor.Metadata.IOrm orm, IEnumerable<AuditFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this Audit item, DalneTor.Metadata.IOrm orm, IEnumerable<AuditFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

 		public static bool Update(this Audit item, DalneTor.Metadata.IOrm orm)
		{
			return Update(item, orm, null);
		}

 		public static Task<bool> UpdateAsync(this Audit item, DalneTor.Metadata.IOrm orm)
		{
			return UpdateAsync(item, orm, null);
		}

		public static bool Update(this Audit item, DalneTor.Metadata.IOrm orm, IEnumerable<AuditFieldIndex> fieldIndexes)
		{
			return orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this Audit item, DalneTor.Metadata.IOrm orm, IEnumerable<AuditFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

 		public static bool InsertOrUpdate(this Audit item, DalneTor.Metadata.IOrm orm)
		{
			return InsertOrUpdate(item, orm, null);
		}

 		public static Task<bool> InsertOrUpdateAsync(this Audit item, DalneTor.Metadata.IOrm orm)
		{
			return InsertOrUpdateAsync(item, orm, null);
		}

		public static bool InsertOrUpdate(this Audit item, DalneTor.Metadata.IOrm orm, IEnumerable<AuditFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this Audit item, DalneTor.Metadata.IOrm orm, IEnumerable<AuditFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion

		#region Delete

		/// <summary>
		/// Works on item's record data as a whole and passes mustSucceed through unchanged to the
		/// orm.
		/// </summary>
		public static bool Delete(this Audit item, DalneTor.Metadata.IOrm orm, bool mustSucceed)
		{
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this Audit item, DalneTor.Metadata.IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

 		/// <summary>
 		/// Deletes by id without loading the row first. A new Audit is built with only its key set,
 		/// and that throwaway item goes through the instance Delete, so only AuditId has to be
 		/// meaningful.
 		/// </summary>
 		public static bool Delete(DalneTor.Metadata.IOrm orm, int auditId, bool mustSucceed)
		{
			Audit emptyItem = new Audit();
			emptyItem.SetKey(auditId);
			return Delete(emptyItem, orm, mustSucceed);
		}

 		public static Task<bool> DeleteAsync(DalneTor.Metadata.IOrm orm, int auditId, bool mustSucceed)
		{
			Audit emptyItem = new Audit();
			emptyItem.SetKey(auditId);
			return DeleteAsync(emptyItem, orm, mustSucceed);
		}

		#endregion

		#region Key

		/// <summary>
		/// The key is AuditId alone, so Find and the id-based Delete need only this one value to
		/// target a row.
		/// </summary>
		public static void SetKey(this Audit item, int auditId)
		{
			item.AuditId = auditId;
		}

		/// <summary>
		/// Returns the key through an out parameter to mirror SetKey; Find uses it to remember the
		/// key before overwriting it.
		/// </summary>
		public static void GetKey(this Audit item, out int auditId)
		{
			auditId = item.AuditId;
		}

		#endregion

		#region FindAll

		/// <summary>
		/// Reads matching rows with distinct set to false; see the six-argument FindAll.
		/// </summary>
		public static Audit[] FindAll(DalneTor.Metadata.IOrm orm, IEnumerable<AuditFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<AuditFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Task<Audit[]> FindAllAsync(DalneTor.Metadata.IOrm orm, IEnumerable<AuditFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<AuditFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Audit[] FindAll(DalneTor.Metadata.IOrm orm, IEnumerable<AuditFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<AuditFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// The orm reads rows described by AuditMetadata.Invariant with the converted field and
			// order-by lists, the raw SQL condition and the top limit, and Audit.Create wraps each
			// returned RecordData.
			return Utilities.ConvertAll(orm.ReadAll(AuditMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Audit.Create);
		}

		public static async Task<Audit[]> FindAllAsync(DalneTor.Metadata.IOrm orm, IEnumerable<AuditFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<AuditFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return Utilities.ConvertAll(await orm.ReadAllAsync(AuditMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct), Audit.Create);
		}

		#endregion //FindAll

		#region InsertUpdateDeleteAll

		public static int InsertAll(DalneTor.Metadata.IOrm orm, IList<Audit> items)
		{
			return AuditOrm.InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(DalneTor.Metadata.IOrm orm, IList<Audit> items)
		{
			return AuditOrm.InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Turns items into a RecordData sequence with GetRecordData so the orm works on the
		/// records held by the Audit objects, and returns the orm's int result.
		/// </summary>
		public static int InsertAll(DalneTor.Metadata.IOrm orm, IList<Audit> items, IEnumerable<AuditFieldIndex> fieldIndexes)
		{
			return orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(DalneTor.Metadata.IOrm orm, IList<Audit> items, IEnumerable<AuditFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int UpdateAll(DalneTor.Metadata.IOrm orm, IList<Audit> items)
		{
			return AuditOrm.UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(DalneTor.Metadata.IOrm orm, IList<Audit> items)
		{
			return AuditOrm.UpdateAllAsync(orm, items, null);
		}

		public static int UpdateAll(DalneTor.Metadata.IOrm orm, IList<Audit> items, IEnumerable<AuditFieldIndex> fieldIndexes)
		{
			return orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(DalneTor.Metadata.IOrm orm, IList<Audit> items, IEnumerable<AuditFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(DalneTor.Metadata.IOrm orm, IList<Audit> items)
		{
			return AuditOrm.InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(DalneTor.Metadata.IOrm orm, IList<Audit> items)
		{
			return AuditOrm.InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(DalneTor.Metadata.IOrm orm, IList<Audit> items, IEnumerable<AuditFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(DalneTor.Metadata.IOrm orm, IList<Audit> items, IEnumerable<AuditFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), Utilities.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}

		/// <summary>
		/// Takes no field list; each item's RecordData goes to the orm's DeleteAll as it stands.
		/// </summary>
		public static int DeleteAll(DalneTor.Metadata.IOrm orm, IList<Audit> items)
		{
			return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		}

		public static Task<int> DeleteAllAsync(DalneTor.Metadata.IOrm orm, IList<Audit> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
		}

		#endregion // InsertUpdateDeleteAll

		/// <summary>
		/// Serves as the converter for every field list in this class, so the enum's numeric value
		/// is what the orm receives.
		/// </summary>
		private static int CastFieldIndexToInt(AuditFieldIndex index)
		{
			return (int) index;
		}

		/// <summary>
		/// Converter that Utilities.ConvertAll applies in the bulk methods to pull out each Audit's
		/// RecordData.
		/// </summary>
		private static DalneTor.Metadata.RecordData GetRecordData(Audit item)
		{
			return item.RecordData;
		}
	}
}
