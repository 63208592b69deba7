/*
 * Adds extension and static methods that carry VideoQualityLevel records to and from an IOrm. Each
 * method hands the item's RecordData, or a list's RecordData references, to the matching IOrm
 * call. Where fieldIndexes are passed, the enum indexes are cast to int field positions first.
 * Each synchronous method has an async twin with the same logic, and the overloads without
 * fieldIndexes forward null. Find works by setting the key, selecting, and restoring the previous
 * key when nothing is found. FindAll reads raw records through the invariant metadata and wraps
 * each one with VideoQualityLevel.Create.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public static class VideoQualityLevelOrm
	{
		#region Find

		/// <summary>
		/// Forwards null fieldIndexes to the full overload, so the column choice is left to the
		/// IOrm.
		/// </summary>
		public static bool Find(this VideoQualityLevel item, IOrm orm, int videoQualityLevelId, bool mustBeFound)
		{
			return Find(item, orm, videoQualityLevelId, mustBeFound, null);
		}

		public static Task<bool> FindAsync(this VideoQualityLevel item, IOrm orm, int videoQualityLevelId, bool mustBeFound)
		{
			return FindAsync(item, orm, videoQualityLevelId, mustBeFound, null);
		}

		/// <summary>
		/// Select works from the key stored in the item's RecordData, so the key is overwritten
		/// first. For example, an item holding id 5 that finds nothing for id 9 goes back to 5.
		/// Only the key is restored; other fields stay as Select left them. If Select throws, the
		/// restore line is never reached.
		/// </summary>
		public static bool Find(this VideoQualityLevel item, IOrm orm, int videoQualityLevelId, bool mustBeFound, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes)
		{
			int savedVideoQualityLevelId;
			item.GetKey(out savedVideoQualityLevelId);
			item.SetKey(videoQualityLevelId);
			if (item.Select(orm, mustBeFound, fieldIndexes))
				return true;
			item.SetKey(savedVideoQualityLevelId);
			return false;
		}

		/// <summary>
		/// The await keeps the key restore from running until the select has finished. The save,
		/// overwrite and restore order is the same as in Find.
		/// </summary>
		public static async Task<bool> FindAsync(this VideoQualityLevel item, IOrm orm, int videoQualityLevelId, bool mustBeFound, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes)
		{
			int savedVideoQualityLevelId;
			item.GetKey(out savedVideoQualityLevelId);
			item.SetKey(videoQualityLevelId);
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes))
				return true;
			item.SetKey(savedVideoQualityLevelId);
			return false;
		}

		#endregion Find

		#region Select

		public static bool Select(this VideoQualityLevel item, IOrm orm, bool mustBeFound)
		{
			return item.Select(orm, mustBeFound, null);
		}

		public static Task<bool> SelectAsync(this VideoQualityLevel item, IOrm orm, bool mustBeFound)
		{
			return item.SelectAsync(orm, mustBeFound, null);
		}

		/// <summary>
		/// The enum values are cast straight to int, so each VideoQualityLevelFieldIndex value must
		/// equal its field position. The IOrm then fills or checks item.RecordData in place.
		/// </summary>
		public static bool Select(this VideoQualityLevel item, IOrm orm, bool mustBeFound, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes)
		{
			var metadata = Utilities.NullableConvertAll<VideoQualityLevelFieldIndex, int>(fieldIndexes, CastFieldIndexToInt);
			return orm.Select(item.RecordData, mustBeFound, "VideoQualityLevel", metadata);
		}

		/// <summary>
		/// Returns the IOrm task as it is, without awaiting, so exceptions surface when the caller
		/// awaits.
		/// </summary>
		public static Task<bool> SelectAsync(this VideoQualityLevel item, IOrm orm, bool mustBeFound, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes)
		{
			var metadata = Utilities.NullableConvertAll<VideoQualityLevelFieldIndex, int>(fieldIndexes, CastFieldIndexToInt);
			return orm.SelectAsync(item.RecordData, mustBeFound, "VideoQualityLevel", metadata);
		}

		#endregion Select

		#region AddNew

		public static void AddNew(this VideoQualityLevel item, IOrm orm)
		{
			item.AddNew(orm, null);
		}

		public static Task AddNewAsync(this VideoQualityLevel item, IOrm orm)
		{
			return item.AddNewAsync(orm, null);
		}

		public static void AddNew(this VideoQualityLevel item, IOrm orm, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes)
		{
			// Inserts from the item's live RecordData, passing the converted field list or null.
			orm.Insert(item.RecordData, Utilities.NullableConvertAll<VideoQualityLevelFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static async Task AddNewAsync(this VideoQualityLevel item, IOrm orm, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes)
		{
			await orm.InsertAsync(item.RecordData, Utilities.NullableConvertAll<VideoQualityLevelFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion AddNew

		#region Update

		public static bool Update(this VideoQualityLevel item, IOrm orm)
		{
			return item.Update(orm, null);
		}

		public static Task<bool> UpdateAsync(this VideoQualityLevel item, IOrm orm)
		{
			return item.UpdateAsync(orm, null);
		}

		public static bool Update(this VideoQualityLevel item, IOrm orm, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes)
		{
			// The bool result comes straight from the IOrm update call.
			return orm.Update(item.RecordData, Utilities.NullableConvertAll<VideoQualityLevelFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> UpdateAsync(this VideoQualityLevel item, IOrm orm, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes)
		{
			return orm.UpdateAsync(item.RecordData, Utilities.NullableConvertAll<VideoQualityLevelFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion Update

		#region InsertOrUpdate

		public static bool InsertOrUpdate(this VideoQualityLevel item, IOrm orm)
		{
			return item.InsertOrUpdate(orm, null);
		}

		public static Task<bool> InsertOrUpdateAsync(this VideoQualityLevel item, IOrm orm)
		{
			return item.InsertOrUpdateAsync(orm, null);
		}

		public static bool InsertOrUpdate(this VideoQualityLevel item, IOrm orm, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes)
		{
			// The decision between insert and update is made by the IOrm, not here.
			return orm.InsertOrUpdate(item.RecordData, Utilities.NullableConvertAll<VideoQualityLevelFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<bool> InsertOrUpdateAsync(this VideoQualityLevel item, IOrm orm, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAsync(item.RecordData, Utilities.NullableConvertAll<VideoQualityLevelFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		#endregion InsertOrUpdate

		#region Delete

		public static bool Delete(this VideoQualityLevel item, IOrm orm, bool mustSucceed)
		{
			// Deletes by the key in the item's RecordData. mustSucceed is passed through
			// unchanged.
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static Task<bool> DeleteAsync(this VideoQualityLevel item, IOrm orm, bool mustSucceed)
		{
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Builds a new item with only the key set, so nothing needs to be loaded before deleting.
		/// </summary>
		public static bool Delete(IOrm orm, int videoQualityLevelId, bool mustSucceed)
		{
			var item = new VideoQualityLevel();
			item.SetKey(videoQualityLevelId);
			return item.Delete(orm, mustSucceed);
		}

		public static Task<bool> DeleteAsync(IOrm orm, int videoQualityLevelId, bool mustSucceed)
		{
			var item = new VideoQualityLevel();
			item.SetKey(videoQualityLevelId);
			return item.DeleteAsync(orm, mustSucceed);
		}

		#endregion Delete

		#region Key

		public static void SetKey(this VideoQualityLevel item, int videoQualityLevelId)
		{
			// The key is the single VideoQualityLevelId property. Find relies on SetKey and GetKey
			// to save and restore it.
			item.VideoQualityLevelId = videoQualityLevelId;
		}

		public static void GetKey(this VideoQualityLevel item, out int videoQualityLevelId)
		{
			videoQualityLevelId = item.VideoQualityLevelId;
		}

		#endregion Key

		#region FindAll

		/// <summary>
		/// The defaults are a top limit of -1 and distinct false. The async overload below takes no
		/// defaults, so its callers must pass every argument.
		/// </summary>
		public static VideoQualityLevel[] FindAll(IOrm orm, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<VideoQualityLevelFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1)
		{
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static Task<VideoQualityLevel[]> FindAllAsync(IOrm orm, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<VideoQualityLevelFieldIndex> orderByFieldIndexes, int topLimitCount)
		{
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static VideoQualityLevel[] FindAll(IOrm orm, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<VideoQualityLevelFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			// Reads through the invariant metadata, since there is no item instance. Each returned
			// RecordData is wrapped with VideoQualityLevel.Create, giving one array entry per
			// record read.
			var data = orm.ReadAll(VideoQualityLevelMetadata.Invariant, Utilities.NullableConvertAll<VideoQualityLevelFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<VideoQualityLevelFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct);
			return Utilities.ConvertAll<RecordData, VideoQualityLevel>(data, VideoQualityLevel.Create);
		}

		public static async Task<VideoQualityLevel[]> FindAllAsync(IOrm orm, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<VideoQualityLevelFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			var data = await orm.ReadAllAsync(VideoQualityLevelMetadata.Invariant, Utilities.NullableConvertAll<VideoQualityLevelFieldIndex, int>(fieldIndexes, CastFieldIndexToInt), sqlCondition, Utilities.NullableConvertAll<VideoQualityLevelFieldIndex, int>(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount, distinct);
			return Utilities.ConvertAll<RecordData, VideoQualityLevel>(data, VideoQualityLevel.Create);
		}

		#endregion FindAll

		#region All

		public static int InsertAll(IOrm orm, IList<VideoQualityLevel> items)
		{
			return InsertAll(orm, items, null);
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<VideoQualityLevel> items)
		{
			return InsertAllAsync(orm, items, null);
		}

		public static int InsertAll(IOrm orm, IList<VideoQualityLevel> items, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes)
		{
			// Items are mapped to their own RecordData references, not copies. The int result is
			// whatever the IOrm bulk insert returns.
			return orm.InsertAll(Utilities.ConvertAll<VideoQualityLevel, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<VideoQualityLevelFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertAllAsync(IOrm orm, IList<VideoQualityLevel> items, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes)
		{
			return orm.InsertAllAsync(Utilities.ConvertAll<VideoQualityLevel, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<VideoQualityLevelFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static int UpdateAll(IOrm orm, IList<VideoQualityLevel> items)
		{
			return UpdateAll(orm, items, null);
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<VideoQualityLevel> items)
		{
			return UpdateAllAsync(orm, items, null);
		}

		public static int UpdateAll(IOrm orm, IList<VideoQualityLevel> items, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes)
		{
			// Follows the same conversion as InsertAll, with each item's RecordData passed to the
			// IOrm's bulk update.
			return orm.UpdateAll(Utilities.ConvertAll<VideoQualityLevel, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<VideoQualityLevelFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> UpdateAllAsync(IOrm orm, IList<VideoQualityLevel> items, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes)
		{
			return orm.UpdateAllAsync(Utilities.ConvertAll<VideoQualityLevel, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<VideoQualityLevelFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<VideoQualityLevel> items)
		{
			return InsertOrUpdateAll(orm, items, null);
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<VideoQualityLevel> items)
		{
			return InsertOrUpdateAllAsync(orm, items, null);
		}

		public static int InsertOrUpdateAll(IOrm orm, IList<VideoQualityLevel> items, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes)
		{
			// The per-record choice between insert and update is made by the IOrm over the whole
			// converted list.
			return orm.InsertOrUpdateAll(Utilities.ConvertAll<VideoQualityLevel, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<VideoQualityLevelFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<VideoQualityLevel> items, IEnumerable<VideoQualityLevelFieldIndex> fieldIndexes)
		{
			return orm.InsertOrUpdateAllAsync(Utilities.ConvertAll<VideoQualityLevel, RecordData>(items, GetRecordData), Utilities.NullableConvertAll<VideoQualityLevelFieldIndex, int>(fieldIndexes, CastFieldIndexToInt));
		}

		public static int DeleteAll(IOrm orm, IList<VideoQualityLevel> items)
		{
			// Takes no field list, since a delete only needs each record's data as the IOrm reads
			// it.
			return orm.DeleteAll(Utilities.ConvertAll<VideoQualityLevel, RecordData>(items, GetRecordData));
		}

		public static Task<int> DeleteAllAsync(IOrm orm, IList<VideoQualityLevel> items)
		{
			return orm.DeleteAllAsync(Utilities.ConvertAll<VideoQualityLevel, RecordData>(items, GetRecordData));
		}

		#endregion All

		#region Private

		private static int CastFieldIndexToInt(VideoQualityLevelFieldIndex index)
		{
			// This is a plain enum-to-int cast, so an enum value is taken as the field's position
			// in the record.
			return (int)index;
		}

		private static RecordData GetRecordData(VideoQualityLevel item)
		{
			// Returns the wrapped reference, so bulk calls act on the items' own data.
			return item.RecordData;
		}

		#endregion Private
	}
}
