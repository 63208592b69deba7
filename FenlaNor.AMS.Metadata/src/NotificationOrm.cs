/*
 * Runs a Notification's record data through an IOrm to select, insert, update, upsert and delete,
 * one item or a list at a time, each with a sync and async form. Shorter overloads pass null for
 * the field list. Where a list of NotificationFieldIndex values is given, CastFieldIndexToInt
 * turns it into ints before it reaches the ORM. Single-row selects work on whatever key the item
 * holds, which Find and SetKey set beforehand.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public static class NotificationOrm
	{
		// SELECT

		public static bool Find(this Notification item, IOrm orm, int notificationId, bool mustBeFound) =>
			Find(item, orm, notificationId, mustBeFound, null);
		public static Task<bool> FindAsync(this Notification item, IOrm orm, int notificationId, bool mustBeFound) =>
			FindAsync(item, orm, notificationId, mustBeFound, null);

		/// <summary>
		/// Saves the item's current id, puts the wanted id in, then selects into the same item. On
		/// a miss the old id goes back. Example: an item holding id 7 asked for 42 that isn't found
		/// returns false and holds 7 again. On a hit the item keeps 42.
		/// </summary>
		public static bool Find(this Notification item, IOrm orm, int notificationId, bool mustBeFound, IEnumerable<NotificationFieldIndex> fieldIndexes)
		{
			GetKey(item, out var savedNotificationId);

			SetKey(item, notificationId);

			if (Select(item, orm, mustBeFound, fieldIndexes))
				return true;

			// Restores only the key; other fields are left as Select left them.
			SetKey(item, savedNotificationId);
			return false;
		}

		/// <summary>
		/// Same steps as Find. While the select is awaited the item already holds the new id, so
		/// anything else using this item sees it before the outcome is known.
		/// </summary>
		public static async Task<bool> FindAsync(this Notification item, IOrm orm, int notificationId, bool mustBeFound, IEnumerable<NotificationFieldIndex> fieldIndexes)
		{
			GetKey(item, out var savedNotificationId);

			SetKey(item, notificationId);

			if (await SelectAsync(item, orm, mustBeFound, fieldIndexes))
				return true;

			SetKey(item, savedNotificationId);
			return false;
		}

		public static bool Select(this Notification item, IOrm orm, bool mustBeFound) =>
			Select(item, orm, mustBeFound, null);
		public static Task<bool> SelectAsync(this Notification item, IOrm orm, bool mustBeFound) =>
			SelectAsync(item, orm, mustBeFound, null);

		/// <summary>
		/// The key must already be set on the item. "Notification" and the int field list go to the
		/// ORM unchanged, and its bool is returned.
		/// </summary>
		public static bool Select(this Notification item, IOrm orm, bool mustBeFound, IEnumerable<NotificationFieldIndex> fieldIndexes) =>
			orm.Select(item.RecordData, mustBeFound, "Notification", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		public static Task<bool> SelectAsync(this Notification item, IOrm orm, bool mustBeFound, IEnumerable<NotificationFieldIndex> fieldIndexes) =>
			orm.SelectAsync(item.RecordData, mustBeFound, "Notification", fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		// INSERT

		public static void AddNew(this Notification item, IOrm orm) =>
			AddNew(item, orm, null);
		public static Task AddNewAsync(this Notification item, IOrm orm) =>
			AddNewAsync(item, orm, null);

		/// <summary>
		/// The optional field list is converted to ints and passed with the item's record data to
		/// the ORM's insert.
		/// </summary>
		public static void AddNew(this Notification item, IOrm orm, IEnumerable<NotificationFieldIndex> fieldIndexes) =>
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		public static async Task AddNewAsync(this Notification item, IOrm orm, IEnumerable<NotificationFieldIndex> fieldIndexes) =>
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		// UPDATE

		public static bool Update(this Notification item, IOrm orm) =>
			Update(item, orm, null);
		public static Task<bool> UpdateAsync(this Notification item, IOrm orm) =>
			UpdateAsync(item, orm, null);

		/// <summary>
		/// Returns the ORM's own result; this method adds nothing on top of it.
		/// </summary>
		public static bool Update(this Notification item, IOrm orm, IEnumerable<NotificationFieldIndex> fieldIndexes) =>
			orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		public static Task<bool> UpdateAsync(this Notification item, IOrm orm, IEnumerable<NotificationFieldIndex> fieldIndexes) =>
			orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		// INSERT OR UPDATE

		public static bool InsertOrUpdate(this Notification item, IOrm orm) =>
			InsertOrUpdate(item, orm, null);
		public static Task<bool> InsertOrUpdateAsync(this Notification item, IOrm orm) =>
			InsertOrUpdateAsync(item, orm, null);

		public static bool InsertOrUpdate(this Notification item, IOrm orm, IEnumerable<NotificationFieldIndex> fieldIndexes) =>
			orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		public static Task<bool> InsertOrUpdateAsync(this Notification item, IOrm orm, IEnumerable<NotificationFieldIndex> fieldIndexes) =>
			orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		// DELETE

		public static bool Delete(this Notification item, IOrm orm, bool mustSucceed) =>
			orm.Delete(item.RecordData, mustSucceed);
		public static Task<bool> DeleteAsync(this Notification item, IOrm orm, bool mustSucceed) =>
			orm.DeleteAsync(item.RecordData, mustSucceed);

		/// <summary>
		/// Builds a fresh Notification and sets only its id, so the delete depends on the key alone
		/// and the caller needs no loaded item.
		/// </summary>
		public static bool Delete(IOrm orm, int notificationId, bool mustSucceed)
		{
			var item = new Notification();
			SetKey(item, notificationId);

			return Delete(item, orm, mustSucceed);
		}

		/// <summary>
		/// Returns the ORM's task directly rather than awaiting it; the temporary item is captured
		/// by that call.
		/// </summary>
		public static Task<bool> DeleteAsync(IOrm orm, int notificationId, bool mustSucceed)
		{
			var item = new Notification();
			SetKey(item, notificationId);

			return DeleteAsync(item, orm, mustSucceed);
		}

		// KEY

		public static void SetKey(this Notification item, int notificationId)
		{
			// NotificationId is the whole key. Find, Delete by id and the restore step all go
			// through this pair.
			item.NotificationId = notificationId;
		}

		public static void GetKey(this Notification item, out int notificationId)
		{
			notificationId = item.NotificationId;
		}

		// FIND ALL

		public static Notification[] FindAll(IOrm orm,
			IEnumerable<NotificationFieldIndex> fieldIndexes = null, string sqlCondition = null,
			IEnumerable<NotificationFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1) =>
			FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);

		/// <summary>
		/// Unlike the sync FindAll, this overload has no optional parameters, so callers must give
		/// all four values.
		/// </summary>
		public static Task<Notification[]> FindAllAsync(IOrm orm,
			IEnumerable<NotificationFieldIndex> fieldIndexes, string sqlCondition,
			IEnumerable<NotificationFieldIndex> orderByFieldIndexes, int topLimitCount) =>
			FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);

		/// <summary>
		/// Reads with the shared invariant metadata, converting both the column list and the
		/// order-by list to ints. topLimitCount and distinct pass through as given; the shorter
		/// overload supplies -1 and false.
		/// </summary>
		public static Notification[] FindAll(IOrm orm,
			IEnumerable<NotificationFieldIndex> fieldIndexes, string sqlCondition,
			IEnumerable<NotificationFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			var recordDataArray = orm.ReadAll(NotificationMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct);
			// Wraps each returned RecordData in a Notification through Notification.Create,
			// keeping the ORM's order.
			return Utilities.ConvertAll(recordDataArray, Notification.Create);
		}
		public static async Task<Notification[]> FindAllAsync(IOrm orm,
			IEnumerable<NotificationFieldIndex> fieldIndexes, string sqlCondition,
			IEnumerable<NotificationFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct)
		{
			var recordDataArray = await orm.ReadAllAsync(NotificationMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt), sqlCondition, orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt), topLimitCount, distinct);
			return Utilities.ConvertAll(recordDataArray, Notification.Create);
		}

		// INSERT ALL

		public static int InsertAll(IOrm orm, IList<Notification> items) =>
			InsertAll(orm, items, null);
		public static Task<int> InsertAllAsync(IOrm orm, IList<Notification> items) =>
			InsertAllAsync(orm, items, null);

		/// <summary>
		/// Unwraps each item to its RecordData via GetRecordData, then hands the array to the ORM.
		/// The int returned is the ORM's.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<Notification> items, IEnumerable<NotificationFieldIndex> fieldIndexes) =>
			orm.InsertAll(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		public static Task<int> InsertAllAsync(IOrm orm, IList<Notification> items, IEnumerable<NotificationFieldIndex> fieldIndexes) =>
			orm.InsertAllAsync(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		// UPDATE ALL

		public static int UpdateAll(IOrm orm, IList<Notification> items) =>
			UpdateAll(orm, items, null);
		public static Task<int> UpdateAllAsync(IOrm orm, IList<Notification> items) =>
			UpdateAllAsync(orm, items, null);

		public static int UpdateAll(IOrm orm, IList<Notification> items, IEnumerable<NotificationFieldIndex> fieldIndexes) =>
			orm.UpdateAll(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		public static Task<int> UpdateAllAsync(IOrm orm, IList<Notification> items, IEnumerable<NotificationFieldIndex> fieldIndexes) =>
			orm.UpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		// INSERT OR UPDATE ALL

		public static int InsertOrUpdateAll(IOrm orm, IList<Notification> items) =>
			InsertOrUpdateAll(orm, items, null);
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Notification> items) =>
			InsertOrUpdateAllAsync(orm, items, null);

		public static int InsertOrUpdateAll(IOrm orm, IList<Notification> items, IEnumerable<NotificationFieldIndex> fieldIndexes) =>
			orm.InsertOrUpdateAll(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<Notification> items, IEnumerable<NotificationFieldIndex> fieldIndexes) =>
			orm.InsertOrUpdateAllAsync(Utilities.ConvertAll(items, GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));

		// DELETE ALL

		public static int DeleteAll(IOrm orm, IList<Notification> items) =>
			orm.DeleteAll(Utilities.ConvertAll(items, GetRecordData));
		public static Task<int> DeleteAllAsync(IOrm orm, IList<Notification> items) =>
			orm.DeleteAllAsync(Utilities.ConvertAll(items, GetRecordData));

		// HELPER METHODS

		private static int CastFieldIndexToInt(NotificationFieldIndex index) =>
			(int)index;
		/// <summary>
		/// Method group for Utilities.ConvertAll in the batch methods, so they pass record data
		/// rather than wrappers.
		/// </summary>
		private static RecordData GetRecordData(Notification item) =>
			item.RecordData;
	}
}
