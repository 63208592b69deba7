/*
 * Gives Benchmark objects their database operations as extension and static methods over an IOrm.
 * Each operation comes in a sync and an async form, and the short overloads pass null for the
 * field list to the full ones. The full overloads turn BenchmarkFieldIndex values into ints with
 * CastFieldIndexToInt. They then hand the item's RecordData, or a list of them, to the matching
 * IOrm call. Single-row lookups go through the key: SetKey writes BenchmarkId, GetKey reads it
 * back, and Find and delete-by-id are built on these two.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

using FenlaNor.AMS.Metadata;



namespace FenlaNor.AMS.Metadata
	{
	
	public static class BenchmarkOrm
		{
		
		
		public static bool Find(this Benchmark item, IOrm orm, 
			int benchmarkId, bool mustBeFound)
			{
			return item.Find(orm, 
				benchmarkId, mustBeFound, null);
			}
		
		
		public static Task<bool> FindAsync(this Benchmark item, IOrm orm, 
			int benchmarkId, bool mustBeFound)
			{
			return item.FindAsync(orm, 
				benchmarkId, mustBeFound, null);
			}
		
		
		/// <summary>
		/// Loads the row for benchmarkId into this item and returns true when Select does. On a
		/// false result the previous key is put back, so BenchmarkId is as it was before the call.
		/// Example: an item with key 5 asked for 9, when 9 is not found, ends with key 5 again. If
		/// Select throws instead, the restore is never reached and the key stays 9.
		/// </summary>
		public static bool Find(this Benchmark item, IOrm orm, 
			int benchmarkId, bool mustBeFound, 
			IEnumerable<BenchmarkFieldIndex> fieldIndexes)
			{
			int savedBenchmarkId;
			item.GetKey(out savedBenchmarkId);
			
			item.SetKey(benchmarkId);
			if (item.Select(orm, mustBeFound, fieldIndexes)) { return true; }
			
			item.SetKey(savedBenchmarkId);
			return false;
			}


		/// <summary>
		/// Follows the same save, set, select and restore order as Find. The restore runs only
		/// after the awaited SelectAsync has finished.
		/// </summary>
		public static async Task<bool> FindAsync(this Benchmark item, IOrm orm, 
			int benchmarkId, bool mustBeFound, 
			IEnumerable<BenchmarkFieldIndex> fieldIndexes)
			{
			int savedBenchmarkId;
			item.GetKey(out savedBenchmarkId);
			
			item.SetKey(benchmarkId);
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) { return true; }
			
			item.SetKey(savedBenchmarkId);
			return false;
			}


		public static bool Select(this Benchmark item, IOrm orm, bool mustBeFound)
			{
			return item.Select(orm, mustBeFound, null);
			}
		
		
		public static Task<bool> SelectAsync(this Benchmark item, IOrm orm, bool mustBeFound)
			{
			return item.SelectAsync(orm, mustBeFound, null);
			}
		
		
		/// <summary>
		/// The string "Benchmark" is passed along with the record and the converted field list. A
		/// null fieldIndexes is handed to NullableConvertAll as is, which is how the short
		/// overloads pass their null through.
		/// </summary>
		public static bool Select(this Benchmark item, IOrm orm, 
			bool mustBeFound, IEnumerable<BenchmarkFieldIndex> fieldIndexes)
			{
			return orm.Select(item.RecordData, 
				mustBeFound, "Benchmark", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
			}


		public static Task<bool> SelectAsync(this Benchmark item, IOrm orm, 
			bool mustBeFound, IEnumerable<BenchmarkFieldIndex> fieldIndexes)
			{
			return orm.SelectAsync(item.RecordData, 
				mustBeFound, "Benchmark", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
			}


		public static void AddNew(this Benchmark item, IOrm orm)
			{
			item.AddNew(orm, null);
			}
			
			
		public static Task AddNewAsync(this Benchmark item, IOrm orm)
			{
			return item.AddNewAsync(orm, null);
			}
			
			
		public static void AddNew(this Benchmark item, IOrm orm, 
			IEnumerable<BenchmarkFieldIndex> fieldIndexes)
			{
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
			}


		public static async Task AddNewAsync(this Benchmark item, IOrm orm, 
			IEnumerable<BenchmarkFieldIndex> fieldIndexes)
			{
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
			}


		public static bool Update(this Benchmark item, IOrm orm)
			{
			return item.Update(orm, null);
			}


		public static Task<bool> UpdateAsync(this Benchmark item, IOrm orm)
			{
			return item.UpdateAsync(orm, null);
			}


		/// <summary>
		/// Returns IOrm.Update's result unchanged, and the row it targets follows whatever key the
		/// item's RecordData holds.
		/// </summary>
		public static bool Update(this Benchmark item, IOrm orm, 
			IEnumerable<BenchmarkFieldIndex> fieldIndexes)
			{
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
			}
		
		
		public static Task<bool> UpdateAsync(this Benchmark item, IOrm orm, 
			IEnumerable<BenchmarkFieldIndex> fieldIndexes)
			{
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
			}


		public static bool InsertOrUpdate(this Benchmark item, IOrm orm)
			{
			return item.InsertOrUpdate(orm, null);
			}


		public static Task<bool> InsertOrUpdateAsync(this Benchmark item, IOrm orm)
			{
			return item.InsertOrUpdateAsync(orm, null);
			}


		public static bool InsertOrUpdate(this Benchmark item, IOrm orm, 
			IEnumerable<BenchmarkFieldIndex> fieldIndexes)
			{
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
			}


		public static Task<bool> InsertOrUpdateAsync(this Benchmark item, IOrm orm, 
			IEnumerable<BenchmarkFieldIndex> fieldIndexes)
			{
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
			}


		/// <summary>
		/// mustSucceed goes straight to orm.Delete. The row is picked from the item's RecordData,
		/// which for the static overloads below holds only a set key.
		/// </summary>
		public static bool Delete(this Benchmark item, IOrm orm, bool mustSucceed)
			{
			return orm.Delete(item.RecordData, mustSucceed);
			}


		public static Task<bool> DeleteAsync(this Benchmark item, IOrm orm, bool mustSucceed)
			{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
			}


		/// <summary>
		/// Builds a fresh Benchmark and sets only its key, so a row can be deleted by id without
		/// loading it first.
		/// </summary>
		public static bool Delete(IOrm orm, int benchmarkId, bool mustSucceed)
			{
			var item = new Benchmark();
			item.SetKey(benchmarkId);
			return item.Delete(orm, mustSucceed);
			}


		public static Task<bool> DeleteAsync(IOrm orm, int benchmarkId, bool mustSucceed)
			{
			var item = new Benchmark();
			item.SetKey(benchmarkId);
			return item.DeleteAsync(orm, mustSucceed);
			}


		/// <summary>
		/// The key is the single int BenchmarkId. Find, delete-by-id and GetKey all rely on this
		/// one-field key.
		/// </summary>
		public static void SetKey(this Benchmark item, int benchmarkId)
			{
			item.BenchmarkId = benchmarkId;
			}


		public static void GetKey(this Benchmark item, out int benchmarkId)
			{
			benchmarkId = item.BenchmarkId;
			}
		
		
		/// <summary>
		/// Every argument after orm is optional here. topLimitCount defaults to -1, and distinct is
		/// fixed to false before delegating to the full overload.
		/// </summary>
		public static Benchmark[] FindAll(IOrm orm, IEnumerable<BenchmarkFieldIndex> fieldIndexes = null, string sqlCondition = null, 
			IEnumerable<BenchmarkFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
			{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
			}
		
		
		/// <summary>
		/// Unlike the sync FindAll, this overload has no default values, so callers must pass all
		/// five arguments.
		/// </summary>
		public static Task<Benchmark[]> FindAllAsync(IOrm orm, IEnumerable<BenchmarkFieldIndex> fieldIndexes, string sqlCondition, 
			IEnumerable<BenchmarkFieldIndex> orderByFieldIndexes, int topLimitCount)
			{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
			}
		
		
		/// <summary>
		/// Both field lists are converted, and the condition and limit go unchanged to orm.ReadAll
		/// along with the table's invariant metadata. Each returned RecordData is wrapped by
		/// Benchmark.Create, keeping the order the IOrm returned.
		/// </summary>
		public static Benchmark[] FindAll(IOrm orm, IEnumerable<BenchmarkFieldIndex> fieldIndexes, string sqlCondition, 
			IEnumerable<BenchmarkFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
			{
			var arrayRecordData = orm.ReadAll(BenchmarkMetadata.Invariant, 
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, 
				orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct);
			return arrayRecordData.ConvertAll(Benchmark.Create);
			}
			
			
		public static async Task<Benchmark[]> FindAllAsync(IOrm orm, IEnumerable<BenchmarkFieldIndex> fieldIndexes, string sqlCondition, 
			IEnumerable<BenchmarkFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
			{
			var arrayRecordData = await orm.ReadAllAsync(BenchmarkMetadata.Invariant, 
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, 
				orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct);
			return arrayRecordData.ConvertAll(Benchmark.Create);
			}
			
			
		public static int InsertAll(IOrm orm, IList<Benchmark> items)
			{
			return InsertAll(orm, items, null);
			}
			
			
		public static Task<int> InsertAllAsync(IOrm orm, IList<Benchmark> items)
			{
			return InsertAllAsync(orm, items, null);
			}
		
		
		/// <summary>
		/// Maps each item to its RecordData through GetRecordData, in list order, and returns
		/// IOrm.InsertAll's count.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<Benchmark> items, 
			IEnumerable<BenchmarkFieldIndex> fieldIndexes)
			{
			return orm.InsertAll(
				items.ConvertAll(GetRecordData), 
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
			}
		
			
		public static Task<int> InsertAllAsync(IOrm orm, IList<Benchmark> items, 
			IEnumerable<BenchmarkFieldIndex> fieldIndexes)
			{
			return orm.InsertAllAsync(
				items.ConvertAll(GetRecordData), 
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
			}
		
		
		public static int UpdateAll(IOrm orm, IList<Benchmark> items)
			{
			return UpdateAll(orm, items, null);
			}
		
		
		public static Task<int> UpdateAllAsync(IOrm orm, IList<Benchmark> items)
			{
			return UpdateAllAsync(orm, items, null);
			}
		
		
		public static int UpdateAll(IOrm orm, IList<Benchmark> items, 
			IEnumerable<BenchmarkFieldIndex> fieldIndexes)
			{
			return orm.UpdateAll(
				items.ConvertAll(GetRecordData), 
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
			}
		
			
		public static Task<int> UpdateAllAsync(IOrm orm, IList<Benchmark> items, 
			IEnumerable<BenchmarkFieldIndex> fieldIndexes)
			{
			return orm.UpdateAllAsync(
				items.ConvertAll(GetRecordData), 
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
			}
		
		
		public static int InsertOrUpdateAll(IOrm orm, IList<Benchmark> items)
			{
			return InsertOrUpdateAll(orm, items, null);
			}
		
		
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Benchmark> items)
			{
			return InsertOrUpdateAllAsync(orm, items, null);
			}
		
		
		public static int InsertOrUpdateAll(IOrm orm, IList<Benchmark> items, 
			IEnumerable<BenchmarkFieldIndex> fieldIndexes)
			{
			return orm.InsertOrUpdateAll(
				items.ConvertAll(GetRecordData), 
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
			}
		
			
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Benchmark> items, 
			IEnumerable<BenchmarkFieldIndex> fieldIndexes)
			{
			return orm.InsertOrUpdateAllAsync(
				items.ConvertAll(GetRecordData), 
				fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
			}
		
		
		/// <summary>
		/// Takes no field list: the delete works from each item's RecordData alone.
		/// </summary>
		public static int DeleteAll(IOrm orm, IList<Benchmark> items)
			{
			return orm.DeleteAll(items.ConvertAll(GetRecordData));
			}
		
		
		public static Task<int> DeleteAllAsync(IOrm orm, IList<Benchmark> items)
			{
			return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
			}
		
		
		/// <summary>
		/// Turns an enum value into the integer that the IOrm methods and BenchmarkMetadata's index
		/// and key definitions work with.
		/// </summary>
		private static int CastFieldIndexToInt(BenchmarkFieldIndex index)
			{
			return (int)index;
			}
		
		
		/// <summary>
		/// Lets ConvertAll map a list of Benchmark to the list of RecordData that the IOrm bulk
		/// methods take.
		/// </summary>
		private static RecordData GetRecordData(Benchmark item)
			{
			return item.RecordData;
			}
		}
	}
