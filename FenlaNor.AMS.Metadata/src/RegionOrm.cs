/*
 * Extension and static helpers that persist Region objects through a DalneTor IOrm by handing it
 * each item's RecordData. Single-row selects pass the "Region" table name, while FindAll passes
 * RegionMetadata.Invariant and rebuilds each returned row with Region.Create. Every ORM operation
 * comes in a sync and an async form, and most have shorter overloads that forward null for the
 * field-index list. RegionFieldIndex values reach the ORM as plain ints through
 * CastFieldIndexToInt. Find uses GetKey and SetKey to point an item at a requested RegionId before
 * selecting, and puts the previous id back when nothing is found.
 */
namespace FenlaNor.AMS.Metadata
{
    public static class RegionOrm
    {
        public static bool Find(this Region item, DalneTor.Metadata.IOrm orm, int regionId, bool mustBeFound)
        {
            return Find(item, orm, regionId, mustBeFound, null);
        }

        public static System.Threading.Tasks.Task<bool> FindAsync(this Region item, DalneTor.Metadata.IOrm orm, int regionId, bool mustBeFound)
        {
            return FindAsync(item, orm, regionId, mustBeFound, null);
        }

        /// <summary>
        /// Loads the row whose key is regionId into item by changing the item's key and then
        /// running Select. For example, with item.RegionId = 5, calling Find(orm, 9, false) selects
        /// using key 9; if that returns false, RegionId is set back to 5, and if it returns true
        /// the item keeps 9.
        /// </summary>
        public static bool Find(this Region item, DalneTor.Metadata.IOrm orm, int regionId, bool mustBeFound, System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes)
        {
            // The current key is captured first so that a failed lookup can put it back. Without
            // it, the item would be left pointing at an id that does not exist.
            int savedRegionId;
			GetKey(item, out savedRegionId);
			SetKey(item, regionId);

			// Select reads the key from item.RecordData, so SetKey has to run before this call.
			if (Select(item, orm, mustBeFound, fieldIndexes))
				return true;

			// Only reached on a false result. The item's key goes back to its value from before
			// the call, and whatever Select returned is passed on as false.
			SetKey(item, savedRegionId);
			return false;
        }

        /// <summary>
        /// This has to be an async method rather than a plain forwarder like the other Async
        /// overloads. The key restore may only run after the awaited select has finished and its
        /// result is known.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> FindAsync(this Region item, DalneTor.Metadata.IOrm orm, int regionId, bool mustBeFound, System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes)
        {
            int savedRegionId;
			GetKey(item, out savedRegionId);
			SetKey(item, regionId);

			if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
				return true;

			SetKey(item, savedRegionId);
			return false;
        }

        public static bool Select(this Region item, DalneTor.Metadata.IOrm orm, bool mustBeFound)
        {
            return Select(item, orm, mustBeFound, null);
        }

        public static System.Threading.Tasks.Task<bool> SelectAsync(this Region item, DalneTor.Metadata.IOrm orm, bool mustBeFound)
        {
            return SelectAsync(item, orm, mustBeFound, null);
        }

        /// <summary>
        /// Passes the "Region" table name and the selected field indexes as ints. If fieldIndexes
        /// is null, the null goes straight to NullableConvertAll and then to the ORM.
        /// </summary>
        public static bool Select(this Region item, DalneTor.Metadata.IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes)
        {
            return orm.Select(item.RecordData, mustBeFound, "Region", 
					Utilities.NullableConvertAll(
						fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> SelectAsync(this Region item, DalneTor.Metadata.IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData, mustBeFound, "Region", 
					Utilities.NullableConvertAll(
						fieldIndexes, CastFieldIndexToInt));
        }

        public static void AddNew(this Region item, DalneTor.Metadata.IOrm orm)
        {
            AddNew(item, orm, null);
        }

        public static System.Threading.Tasks.Task AddNewAsync(this Region item, DalneTor.Metadata.IOrm orm)
        {
            return AddNewAsync(item, orm, null);
        }

        /// <summary>
        /// Hands the item's RecordData to the ORM insert. Any field list is first converted from
        /// RegionFieldIndex to int.
        /// </summary>
        public static void AddNew(this Region item, DalneTor.Metadata.IOrm orm, System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes)
        {
            orm.Insert(item.RecordData, 
					Utilities.NullableConvertAll(
                            fieldIndexes, CastFieldIndexToInt));
        }

        public static async System.Threading.Tasks.Task AddNewAsync(this Region item, DalneTor.Metadata.IOrm orm, System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes)
        {
            await orm.InsertAsync(item.RecordData, 
					Utilities.NullableConvertAll(
                            fieldIndexes, CastFieldIndexToInt));
        }

        public static bool Update(this Region item, DalneTor.Metadata.IOrm orm)
        {
            return Update(item, orm, null);
        }

        public static System.Threading.Tasks.Task<bool> UpdateAsync(this Region item, DalneTor.Metadata.IOrm orm)
        {
            return UpdateAsync(item, orm, null);
        }

        public static bool Update(this Region item, DalneTor.Metadata.IOrm orm, System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes)
        {
            return orm.Update(item.RecordData, 
					Utilities.NullableConvertAll(
                            fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> UpdateAsync(this Region item, DalneTor.Metadata.IOrm orm, System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes)
        {
            return orm.UpdateAsync(item.RecordData, 
					Utilities.NullableConvertAll(
                            fieldIndexes, CastFieldIndexToInt));
        }

        public static bool InsertOrUpdate(this Region item, DalneTor.Metadata.IOrm orm)
        {
            return InsertOrUpdate(item, orm, null);
        }

        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this Region item, DalneTor.Metadata.IOrm orm)
        {
            return InsertOrUpdateAsync(item, orm, null);
        }

        public static bool InsertOrUpdate(this Region item, DalneTor.Metadata.IOrm orm, System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdate(item.RecordData,
					Utilities.NullableConvertAll(
						fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this Region item, DalneTor.Metadata.IOrm orm, System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAsync(item.RecordData,
					Utilities.NullableConvertAll(
						fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Deletes by the key already stored in item.RecordData. mustSucceed is passed through
        /// unchanged, and no field list is involved.
        /// </summary>
        public static bool Delete(this Region item, DalneTor.Metadata.IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static System.Threading.Tasks.Task<bool> DeleteAsync(this Region item, DalneTor.Metadata.IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Deletes without a loaded object. It builds a new Region, sets only its RegionId, and
        /// reuses the instance Delete. All other fields keep whatever values the Region constructor
        /// gives them.
        /// </summary>
        public static bool Delete(DalneTor.Metadata.IOrm orm, int regionId, bool mustSucceed)
        {
            Region item = new Region();
			SetKey(item, regionId);
			return Delete(item, orm, mustSucceed);
        }

        public static System.Threading.Tasks.Task<bool> DeleteAsync(DalneTor.Metadata.IOrm orm, int regionId, bool mustSucceed)
        {
            Region item = new Region();
			SetKey(item, regionId);
			return DeleteAsync(item, orm, mustSucceed);
        }

        /// <summary>
        /// The only place in this class that writes the key; Find, FindAsync and both static Delete
        /// overloads rely on it. The key is the single RegionId field.
        /// </summary>
        public static void SetKey(this Region item, int regionId)
        {
            item.RegionId = regionId;
        }

        public static void GetKey(this Region item, out int regionId)
        {
            regionId = item.RegionId;
        }

        /// <summary>
        /// The defaults let callers write FindAll(orm) to read with no field list, condition or
        /// ordering. topLimitCount -1 is forwarded as is, and distinct is fixed to false.
        /// </summary>
        public static Region[] FindAll(DalneTor.Metadata.IOrm orm,
			System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes = null,
			string sqlCondition = null,
			System.Collections.Generic.IEnumerable<RegionFieldIndex> orderByFieldIndexes = null,
			int topLimitCount = -1)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Unlike the sync overload, this one declares no default values, so every argument must be
        /// supplied.
        /// </summary>
        public static System.Threading.Tasks.Task<Region[]> FindAllAsync(DalneTor.Metadata.IOrm orm,
			System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes,
			string sqlCondition,
			System.Collections.Generic.IEnumerable<RegionFieldIndex> orderByFieldIndexes,
			int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        /// <summary>
        /// Sends RegionMetadata.Invariant together with optional field and order-by indexes,
        /// converted to int, and the raw sqlCondition string to ReadAll. The resulting records are
        /// then turned into Region objects with Region.Create.
        /// </summary>
        public static Region[] FindAll(DalneTor.Metadata.IOrm orm,
			System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes,
			string sqlCondition,
			System.Collections.Generic.IEnumerable<RegionFieldIndex> orderByFieldIndexes,
			int topLimitCount,
			bool distinct)
        {
            return Utilities.ConvertAll(
					orm.ReadAll(RegionMetadata.Invariant,
							Utilities.NullableConvertAll(
									fieldIndexes, CastFieldIndexToInt),
							sqlCondition,  
							Utilities.NullableConvertAll(
									orderByFieldIndexes, CastFieldIndexToInt),
							topLimitCount, distinct), 
					Region.Create);
        }

        /// <summary>
        /// Awaits ReadAllAsync before converting, so the rows are mapped to Region objects only
        /// after the read has completed.
        /// </summary>
        public static async System.Threading.Tasks.Task<Region[]> FindAllAsync(DalneTor.Metadata.IOrm orm,
			System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes,
			string sqlCondition,
			System.Collections.Generic.IEnumerable<RegionFieldIndex> orderByFieldIndexes,
			int topLimitCount,
			bool distinct)
        {
            return Utilities.ConvertAll(
					await orm.ReadAllAsync(RegionMetadata.Invariant,
							Utilities.NullableConvertAll(
									fieldIndexes, CastFieldIndexToInt),
							sqlCondition,  
							Utilities.NullableConvertAll(
									orderByFieldIndexes, CastFieldIndexToInt),
							topLimitCount, distinct), 
					Region.Create);
        }

        public static int InsertAll(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<Region> items)
        {
            return InsertAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> InsertAllAsync(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<Region> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        /// <summary>
        /// Converts the list of Region objects to their RecordData with GetRecordData before
        /// passing it to the ORM. The int that comes back is the ORM's own result.
        /// </summary>
        public static int InsertAll(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<Region> items, System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes)
        {
            return orm.InsertAll(
					Utilities.ConvertAll(items, GetRecordData),
					Utilities.NullableConvertAll(
							fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> InsertAllAsync(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<Region> items, System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync(
					Utilities.ConvertAll(items, GetRecordData),
					Utilities.NullableConvertAll(
							fieldIndexes, CastFieldIndexToInt));
        }

        public static int UpdateAll(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<Region> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> UpdateAllAsync(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<Region> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        public static int UpdateAll(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<Region> items, System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll(
					Utilities.ConvertAll(items, GetRecordData),
					Utilities.NullableConvertAll(
							fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> UpdateAllAsync(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<Region> items, System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync(
					Utilities.ConvertAll(items, GetRecordData),
					Utilities.NullableConvertAll(
							fieldIndexes, CastFieldIndexToInt));
        }

		public static int InsertOrUpdateAll(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<Region> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<Region> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<Region> items, System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll(
					Utilities.ConvertAll(items, GetRecordData),
					Utilities.NullableConvertAll(
							fieldIndexes, CastFieldIndexToInt));
        }

        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<Region> items, System.Collections.Generic.IEnumerable<RegionFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync(
					Utilities.ConvertAll(items, GetRecordData),
					Utilities.NullableConvertAll(
							fieldIndexes, CastFieldIndexToInt));
        }

        /// <summary>
        /// Sends only the records, with no field list; each record's stored key is what the ORM
        /// receives.
        /// </summary>
        public static int DeleteAll(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<Region> items)
        {
            return orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
        }

        public static System.Threading.Tasks.Task<int> DeleteAllAsync(DalneTor.Metadata.IOrm orm, System.Collections.Generic.IList<Region> items)
        {
            return orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));
        }

		/// <summary>
		/// Passes the enum's underlying number as the field position. RegionFieldIndex values must
		/// therefore line up with the field order the ORM uses for Region.
		/// </summary>
		private static int CastFieldIndexToInt(RegionFieldIndex index)
        {
            return (int)index;
        }

		/// <summary>
		/// Method-group adapter so that Utilities.ConvertAll can map Region lists to RecordData.
		/// </summary>
		private static DalneTor.Metadata.RecordData GetRecordData(Region item)
        {
            return item.RecordData;
        }
    }
}
