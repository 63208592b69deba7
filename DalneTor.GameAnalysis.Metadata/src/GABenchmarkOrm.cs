/*
 * Extension and static helpers that run GABenchmark records through an IOrm. Each operation hands
 * the item's RecordData, or a collection of them, to the matching IOrm call, naming the table
 * either by the "GABenchmark" string or by GABenchmarkMetadata.Invariant. Typed
 * GABenchmarkFieldIndex arguments are turned into plain ints by NullableConvertAll before they
 * reach the ORM. Every operation has a synchronous and a Task-returning twin, and the shorter
 * overloads forward null for the field indexes. Keyed lookups and keyed deletes work by writing
 * BenchmarkId through SetKey before the ORM call.
 */
using DalneTor.Metadata;
using DalneTor.Utilities;
using System.Collections.Generic;

namespace DalneTor.GameAnalysis.Metadata
{
	/// <summary>
	/// Static so its methods can act as extension methods on GABenchmark; it keeps no state of its
	/// own.
	/// </summary>
	public static class GABenchmarkOrm
	{
		public static bool Find(this GABenchmark item, IOrm orm, int benchmarkId, bool mustBeFound)
		{
			return
				item.Find(orm, benchmarkId, mustBeFound, null);
		}

		public static System.Threading.Tasks.Task<bool> FindAsync(this GABenchmark item, IOrm orm, int benchmarkId, bool mustBeFound)
		{
			return
				item.FindAsync(orm, benchmarkId, mustBeFound, null);
		}

		/// <summary>
		/// Points the item at benchmarkId, tries Select, and puts the previous key back on a miss,
		/// so a failed lookup leaves the item's key as it was. Example: an item with BenchmarkId 5
		/// calling Find(orm, 9, false) keeps 9 if Select returns true and goes back to 5 if it
		/// returns false. If Select throws, the restore line is skipped and the key stays at 9.
		/// </summary>
		public static bool Find(this GABenchmark item, IOrm orm, int benchmarkId, bool mustBeFound, IEnumerable<GABenchmarkFieldIndex> fieldIndexes)
		{
			int originalKeyValue;
			// The key has to be read before SetKey overwrites it; swapping these two lines would
			// lose the value to restore.
			item.GetKey(out originalKeyValue);
			item.SetKey(benchmarkId);
			if (item.Select(orm, mustBeFound, fieldIndexes))
			{
				return true;
			}
			item.SetKey(originalKeyValue);
			return false;
		}

		/// <summary>
		/// Same save, set and restore steps as Find, but awaiting SelectAsync, so the item holds
		/// benchmarkId as its key while the task is pending.
		/// </summary>
		public static async System.Threading.Tasks.Task<bool> FindAsync(this GABenchmark item, IOrm orm, int benchmarkId, bool mustBeFound, IEnumerable<GABenchmarkFieldIndex> fieldIndexes)
		{
			int originalKeyValue;
			item.GetKey(out originalKeyValue);
			item.SetKey(benchmarkId);
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
			{
				return true;
			}
			item.SetKey(originalKeyValue);
			return false;
		}

		public static bool Select(this GABenchmark item, IOrm orm, bool mustBeFound)
		{
			return
				item.Select(orm, mustBeFound, null);
		}

		public static System.Threading.Tasks.Task<bool> SelectAsync(this GABenchmark item, IOrm orm, bool mustBeFound)
		{
			return
				item.SelectAsync(orm, mustBeFound, null);
		}

		/// <summary>
		/// Passes the item's own RecordData object rather than a copy built here; Find sets the key
		/// on that object before calling this.
		/// </summary>
		public static bool Select(this GABenchmark item, IOrm orm, bool mustBeFound, IEnumerable<GABenchmarkFieldIndex> fieldIndexes)
		{
			// The table is named by the literal "GABenchmark" here, while FindAll passes
			// GABenchmarkMetadata.Invariant instead.
			return
				orm.Select(item.RecordData, mustBeFound, "GABenchmark",
					Utilities.NullableConvertAll(fieldIndexes, (GABenchmarkFieldIndex index) => (int)index));
		}

		public static System.Threading.Tasks.Task<bool> SelectAsync(this GABenchmark item, IOrm orm, bool mustBeFound, IEnumerable<GABenchmarkFieldIndex> fieldIndexes)
		{
			return
				orm.SelectAsync(item.RecordData, mustBeFound, "GABenchmark",
					Utilities.NullableConvertAll(fieldIndexes, (GABenchmarkFieldIndex index) => (int)index));
		}

		public static void AddNew(this GABenchmark item, IOrm orm)
		{
			item.AddNew(orm, null);
		}

		public static System.Threading.Tasks.Task AddNewAsync(this GABenchmark item, IOrm orm)
		{
			return
				item.AddNewAsync(orm, null);
		}

		/// <summary>
		/// Unlike Update and InsertOrUpdate, this returns nothing to the caller.
		/// </summary>
		public static void AddNew(this GABenchmark item, IOrm orm, IEnumerable<GABenchmarkFieldIndex> fieldIndexes)
		{
			orm.Insert(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, (GABenchmarkFieldIndex index) => (int)index));
		}

		public static async System.Threading.Tasks.Task AddNewAsync(this GABenchmark item, IOrm orm, IEnumerable<GABenchmarkFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, (GABenchmarkFieldIndex index) => (int)index));
		}

		public static bool Update(this GABenchmark item, IOrm orm)
		{
			return
				item.Update(orm, null);
		}

		public static System.Threading.Tasks.Task<bool> UpdateAsync(this GABenchmark item, IOrm orm)
		{
			return
				item.UpdateAsync(orm, null);
		}

		public static bool Update(this GABenchmark item, IOrm orm, IEnumerable<GABenchmarkFieldIndex> fieldIndexes)
		{
			return
				orm.Update(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, (GABenchmarkFieldIndex index) => (int)index));
		}

		public static System.Threading.Tasks.Task<bool> UpdateAsync(this GABenchmark item, IOrm orm, IEnumerable<GABenchmarkFieldIndex> fieldIndexes)
		{
			return
				orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, (GABenchmarkFieldIndex index) => (int)index));
		}

		public static bool InsertOrUpdate(this GABenchmark item, IOrm orm)
		{
			return
				item.InsertOrUpdate(orm, null);
		}

		public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this GABenchmark item, IOrm orm)
		{
			return
				item.InsertOrUpdateAsync(orm, null);
		}

		public static bool InsertOrUpdate(this GABenchmark item, IOrm orm, IEnumerable<GABenchmarkFieldIndex> fieldIndexes)
		{
			return
				orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, (GABenchmarkFieldIndex index) => (int)index));
		}

		public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this GABenchmark item, IOrm orm, IEnumerable<GABenchmarkFieldIndex> fieldIndexes)
		{
			return
				orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll(fieldIndexes, (GABenchmarkFieldIndex index) => (int)index));
		}

		/// <summary>
		/// mustSucceed goes straight to the ORM; this method adds no checks of its own.
		/// </summary>
		public static bool Delete(this GABenchmark item, IOrm orm, bool mustSucceed)
		{
			return
				orm.Delete(item.RecordData, mustSucceed);
		}

		public static System.Threading.Tasks.Task<bool> DeleteAsync(this GABenchmark item, IOrm orm, bool mustSucceed)
		{
			return
				orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Deletes by id alone: a fresh GABenchmark is built and only its key is set, so the row is
		/// not read first. Example: Delete(orm, 42, true) sends a record whose BenchmarkId is 42
		/// and whose other fields keep whatever the parameterless constructor gave them.
		/// </summary>
		public static bool Delete(IOrm orm, int benchmarkId, bool mustSucceed)
		{
			GABenchmark gABenchmark = new GABenchmark();
			gABenchmark.SetKey(benchmarkId);
			return
				gABenchmark.Delete(orm, mustSucceed);
		}

		public static System.Threading.Tasks.Task<bool> DeleteAsync(IOrm orm, int benchmarkId, bool mustSucceed)
		{
			GABenchmark gABenchmark = new GABenchmark();
			gABenchmark.SetKey(benchmarkId);
			return
				gABenchmark.DeleteAsync(orm, mustSucceed);
		}

		/// <summary>
		/// Within this class the key is written and read only through SetKey and GetKey, which Find
		/// and the static Delete depend on.
		/// </summary>
		public static void SetKey(this GABenchmark item, int benchmarkId)
		{
			item.BenchmarkId = benchmarkId;
		}

		public static void GetKey(this GABenchmark item, out int benchmarkId)
		{
			benchmarkId = item.BenchmarkId;
		}

		/// <summary>
		/// The optional parameters allow a bare FindAll(orm), which forwards with distinct set to
		/// false. The async twin below has no defaults, so every argument must be given there.
		/// </summary>
		public static GABenchmark[] FindAll(IOrm orm, IEnumerable<GABenchmarkFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<GABenchmarkFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return
				GABenchmarkOrm.FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static System.Threading.Tasks.Task<GABenchmark[]> FindAllAsync(IOrm orm, IEnumerable<GABenchmarkFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GABenchmarkFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return
				GABenchmarkOrm.FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// ReadAll gets the invariant metadata plus int forms of the selected and ordering fields.
		/// Each returned record is wrapped by GABenchmark.Create, and ConvertAll gathers the
		/// wrappers into the returned array.
		/// </summary>
		public static GABenchmark[] FindAll(IOrm orm, IEnumerable<GABenchmarkFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GABenchmarkFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return
				Utilities.ConvertAll(orm.ReadAll(GABenchmarkMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, (GABenchmarkFieldIndex index) => (int)index), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, (GABenchmarkFieldIndex index) => (int)index), topLimitCount, distinct),
					GABenchmark.Create);
		}

		public static async System.Threading.Tasks.Task<GABenchmark[]> FindAllAsync(IOrm orm, IEnumerable<GABenchmarkFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<GABenchmarkFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			return
				Utilities.ConvertAll(await orm.ReadAllAsync(GABenchmarkMetadata.Invariant, Utilities.NullableConvertAll(fieldIndexes, (GABenchmarkFieldIndex index) => (int)index), sqlCondition, Utilities.NullableConvertAll(orderByFieldIndexes, (GABenchmarkFieldIndex index) => (int)index), topLimitCount, distinct),
					GABenchmark.Create);
		}

		public static int InsertAll(IOrm orm, IList<GABenchmark> items)
		{
			return
				GABenchmarkOrm.InsertAll(orm, items, null);
		}

		public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, IList<GABenchmark> items)
		{
			return
				GABenchmarkOrm.InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// GetRecordData pulls each item's RecordData into a new collection before the ORM call,
		/// and the ORM's int result is returned unchanged.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<GABenchmark> items, IEnumerable<GABenchmarkFieldIndex> fieldIndexes)
		{
			return
				orm.InsertAll(Utilities.ConvertAll(items, GABenchmarkOrm.GetRecordData), Utilities.NullableConvertAll(fieldIndexes, (GABenchmarkFieldIndex index) => (int)index));
		}

		public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, IList<GABenchmark> items, IEnumerable<GABenchmarkFieldIndex> fieldIndexes)
		{
			return
				orm.InsertAllAsync(Utilities.ConvertAll(items, GABenchmarkOrm.GetRecordData), Utilities.NullableConvertAll(fieldIndexes, (GABenchmarkFieldIndex index) => (int)index));
		}

		public static int UpdateAll(IOrm orm, IList<GABenchmark> items)
		{
			return
				GABenchmarkOrm.UpdateAll(orm, items, null);
		}

		public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, IList<GABenchmark> items)
		{
			return
				GABenchmarkOrm.UpdateAllAsync(orm, items, null);
		}

		public static int UpdateAll(IOrm orm, IList<GABenchmark> items, IEnumerable<GABenchmarkFieldIndex> fieldIndexes)
		{
			return
				orm.UpdateAll(Utilities.ConvertAll(items, GABenchmarkOrm.GetRecordData), Utilities.NullableConvertAll(fieldIndexes, (GABenchmarkFieldIndex index) => (int)index));
		}

		public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, IList<GABenchmark> items, IEnumerable<GABenchmarkFieldIndex> fieldIndexes)
		{
			return
				orm.UpdateAllAsync(Utilities.ConvertAll(items, GABenchmarkOrm.GetRecordData), Utilities.NullableConvertAll(fieldIndexes, (GABenchmarkFieldIndex index) => (int)index));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<GABenchmark> items)
		{
			return
				GABenchmarkOrm.InsertOrUpdateAll(orm, items, null);
		}

		public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<GABenchmark> items)
		{
			return
				GABenchmarkOrm.InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<GABenchmark> items, IEnumerable<GABenchmarkFieldIndex> fieldIndexes)
		{
			return
				orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GABenchmarkOrm.GetRecordData), Utilities.NullableConvertAll(fieldIndexes, (GABenchmarkFieldIndex index) => (int)index));
		}

		public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<GABenchmark> items, IEnumerable<GABenchmarkFieldIndex> fieldIndexes)
		{
			return
				orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GABenchmarkOrm.GetRecordData), Utilities.NullableConvertAll(fieldIndexes, (GABenchmarkFieldIndex index) => (int)index));
		}

		/// <summary>
		/// DeleteAll has no field-index overload; only the records are passed.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<GABenchmark> items)
		{
			return
				orm.DeleteAll(Utilities.ConvertAll(items, GABenchmarkOrm.GetRecordData));
		}

		public static System.Threading.Tasks.Task<int> DeleteAllAsync(IOrm orm, IList<GABenchmark> items)
		{
			return
				orm.DeleteAllAsync(Utilities.ConvertAll(items, GABenchmarkOrm.GetRecordData));
		}

		private static int CastFieldIndexToInt(GABenchmarkFieldIndex index)
		{
			return (int)index;
		}

		/// <summary>
		/// Method-group target for ConvertAll in the bulk operations above.
		/// </summary>
		private static RecordData GetRecordData(GABenchmark item)
		{
			return item.RecordData;
		}
	}
}
