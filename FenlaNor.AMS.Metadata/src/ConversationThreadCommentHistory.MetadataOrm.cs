/*
 * Describes the tblConversationThreadCommentHistory table to the DalneTor metadata layer and wraps
 * IOrm calls so ConversationThreadCommentHistory objects can be read and written.
 * ConversationThreadCommentHistoryMetadata builds one RecordInvariantMetadata from its field,
 * primary key, foreign key and index descriptions when the type initialises, and one
 * RecordMetadata around it. ConversationThreadCommentHistoryOrm adds extension and static methods
 * that pass an item's RecordData, or a list of them, to the matching IOrm method, turning typed
 * field-index enums into ints on the way. Find, the key-based Delete overloads and the
 * SetKey/GetKey pair work on two values, ConversationThreadCommentHistoryId and
 * ConversationThreadCommentId.
 */
namespace FenlaNor.AMS.Metadata {
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;
	using System.Threading.Tasks;
	
	using DalneTor.Core;
	using DalneTor.Metadata;
	using Utils = FenlaNor.AMS.Metadata.Utilities;
	
	/// <summary>
	/// Static holder of the table description; FindAll in the ORM class below reads its Invariant
	/// property.
	/// </summary>
	public static class ConversationThreadCommentHistoryMetadata {
		public const string TableName = "tblConversationThreadCommentHistory";
		
		/// <summary>
		/// Must stay above _instance: static field initializers run in textual order, so moving it
		/// below would hand RecordMetadata a null instead of the built invariant.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		public static RecordInvariantMetadata Invariant {
			get { return _invariantInstance; }
		}
		
		/// <summary>
		/// Wraps the same invariant object, so both properties describe one shared table layout.
		/// </summary>
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
		public static RecordMetadata Instance {
			get { return _instance; }
		}
		
		private static RecordInvariantMetadata GetInvariantMetadata() {
			// Gathers the pieces in the order the RecordInvariantMetadata constructor takes them:
			// name, fields, primary key, foreign keys, indexes.
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}
		
		/// <summary>
		/// Apart from its first two entries, the list repeats the columns of
		/// tblConversationThreadComment that follow its fldId, then adds fldDateLastUpdatedUtc and
		/// fldLastUpdatedById at the end. Id-like and date columns default to FP.UnknownId or
		/// FP.UnknownDate, while fldParentThreadId, fldParentCommentId and fldLastUpdatedById
		/// default to 0.
		/// </summary>
		private static FieldInvariantMetadata[] GetFields() {
			return new FieldInvariantMetadata[] {
				new FieldInvariantMetadata("fldConversationThreadCommentHistoryId", FP.UnknownId),
			
				new FieldInvariantMetadata("fldConversationThreadCommentId", FP.UnknownId),
			
				new FieldInvariantMetadata("fldParentThreadId", 0),
			
				new FieldInvariantMetadata("fldParentCommentId", 0),
			
				new FieldInvariantMetadata("fldText", "", 0),
			
				new FieldInvariantMetadata("fldCreator", FP.UnknownId),
			
				new FieldInvariantMetadata("fldModifiedBy", FP.UnknownId),
			
				new FieldInvariantMetadata("fldDateCreatedUtc", FP.UnknownDate),
			
				new FieldInvariantMetadata("fldDateModifiedUtc", FP.UnknownDate),
			
				new FieldInvariantMetadata("fldDateLastUpdatedUtc", FP.UnknownDate),
			
				new FieldInvariantMetadata("fldLastUpdatedById", 0),
			};
		}
		
		/// <summary>
		/// Passes 2 where tblConversationThreadComment passes 1, in line with the two-value key
		/// that SetKey and GetKey handle.
		/// </summary>
		private static RecordPrimaryKey GetPrimaryKey() {
			return new RecordPrimaryKey(2);
		}
		
		/// <summary>
		/// No secondary index is declared for this table, and null is returned rather than an empty
		/// array; the comment table, by contrast, indexes fldParentThreadId.
		/// </summary>
		private static RecordIndex[] GetIndexes() {
			return null;
		}
		
		/// <summary>
		/// Links both person columns of this table to fldPerson in tblPerson, the creator link
		/// first and the modified-by link second.
		/// </summary>
		private static RecordForeignKey[] GetForeignKeys() {
			// The ignore value 28 is passed to the fldModifiedBy link only; the fldCreator link is
			// built without it.
			int[] ignoreValues = new int[] {
				FP.UnknownId,
			};
			
			return new RecordForeignKey[] {
				new RecordForeignKey(
					new RecordForeignKeyField((int)ConversationThreadCommentHistoryFieldIndex.fldCreator, "fldPerson"),
					"tblPerson"),
				new RecordForeignKey(
					new RecordForeignKeyField((int)ConversationThreadCommentHistoryFieldIndex.fldModifiedBy, "fldPerson", ignoreValues),
					"tblPerson"),
			};
		}
	}
	
	/// <summary>
	/// Most operations come as a sync and an Async pair, and the shorter overloads that leave out
	/// fieldIndexes pass null for it to the full overload.
	/// </summary>
	public static class ConversationThreadCommentHistoryOrm {
		#region Find
		public static bool Find(this ConversationThreadCommentHistory item, IOrm orm, int conversationThreadCommentHistoryId, int conversationThreadCommentId, bool mustBeFound) { return Find(item, orm, conversationThreadCommentHistoryId, conversationThreadCommentId, mustBeFound, null); }
		public static Task<bool> FindAsync(this ConversationThreadCommentHistory item, IOrm orm, int conversationThreadCommentHistoryId, int conversationThreadCommentId, bool mustBeFound) { return FindAsync(item, orm, conversationThreadCommentHistoryId, conversationThreadCommentId, mustBeFound, null); }
		
		/// <summary>
		/// Loads the row for the given key by writing that key into item and calling Select. On
		/// success item keeps the new key with the loaded data; on a false result the previous key
		/// is put back, so an item holding (5, 9) asked for an absent (7, 3) is left at (5, 9). If
		/// Select throws, the restore step is skipped and item keeps the requested key.
		/// </summary>
		public static bool Find(this ConversationThreadCommentHistory item, IOrm orm, int conversationThreadCommentHistoryId, int conversationThreadCommentId, bool mustBeFound, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes) {
			// Saved before SetKey overwrites them, so the false path can restore them.
			int savedConversationThreadCommentHistoryId, savedConversationThreadCommentId;
			GetKey(item, out savedConversationThreadCommentHistoryId, out savedConversationThreadCommentId);
			
			SetKey(item, conversationThreadCommentHistoryId, conversationThreadCommentId);
			
			if(Select(item, orm, mustBeFound, fieldIndexes))
				return true;
			
			SetKey(item, savedConversationThreadCommentHistoryId, savedConversationThreadCommentId);
			return false;
		}
		/// <summary>
		/// Same save, set, select and restore sequence as Find; the restore runs only once the
		/// awaited SelectAsync has completed with false.
		/// </summary>
		public async static Task<bool> FindAsync(this ConversationThreadCommentHistory item, IOrm orm, int conversationThreadCommentHistoryId, int conversationThreadCommentId, bool mustBeFound, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes) {
			int savedConversationThreadCommentHistoryId, savedConversationThreadCommentId;
			GetKey(item, out savedConversationThreadCommentHistoryId, out savedConversationThreadCommentId);
			
			SetKey(item, conversationThreadCommentHistoryId, conversationThreadCommentId);
			
			if(await SelectAsync(item, orm, mustBeFound, fieldIndexes))
				return true;
			
			SetKey(item, savedConversationThreadCommentHistoryId, savedConversationThreadCommentId);
			return false;
		}
		#endregion
		#region Select
		public static bool Select(this ConversationThreadCommentHistory item, IOrm orm, bool mustBeFound) { return Select(item, orm, mustBeFound, null); }
		public static Task<bool> SelectAsync(this ConversationThreadCommentHistory item, IOrm orm, bool mustBeFound) { return SelectAsync(item, orm, mustBeFound, null); }
		
		/// <summary>
		/// Works on whatever key item currently holds; the literal string is the record name handed
		/// to IOrm.Select, and fieldIndexes is converted from the enum to ints by
		/// CastFieldIndexToInt before reaching it.
		/// </summary>
		public static bool Select(this ConversationThreadCommentHistory item, IOrm orm, bool mustBeFound, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes) {
			return orm.Select(item.RecordData, mustBeFound, "ConversationThreadCommentHistory", Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static Task<bool> SelectAsync(this ConversationThreadCommentHistory item, IOrm orm, bool mustBeFound, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes) {
			return orm.SelectAsync(item.RecordData, mustBeFound, "ConversationThreadCommentHistory", Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion
		#region AddNew
		public static void AddNew(this ConversationThreadCommentHistory item, IOrm orm) { AddNew(item, orm, null); }
		public static Task AddNewAsync(this ConversationThreadCommentHistory item, IOrm orm) { return AddNewAsync(item, orm, null); }
		
		/// <summary>
		/// Hands item.RecordData and the converted field list to IOrm.Insert; nothing is returned
		/// to the caller.
		/// </summary>
		public static void AddNew(this ConversationThreadCommentHistory item, IOrm orm, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes) {
			orm.Insert(item.RecordData, Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public async static Task AddNewAsync(this ConversationThreadCommentHistory item, IOrm orm, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes) {
			await orm.InsertAsync(item.RecordData, Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion
		#region Update
		public static bool Update(this ConversationThreadCommentHistory item, IOrm orm) { return Update(item, orm, null); }
		public static Task<bool> UpdateAsync(this ConversationThreadCommentHistory item, IOrm orm) { return UpdateAsync(item, orm, null); }
		
		/// <summary>
		/// Returns the bool from IOrm.Update unchanged.
		/// </summary>
		public static bool Update(this ConversationThreadCommentHistory item, IOrm orm, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes) {
			return orm.Update(item.RecordData, Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static Task<bool> UpdateAsync(this ConversationThreadCommentHistory item, IOrm orm, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes) {
			return orm.UpdateAsync(item.RecordData, Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion
		#region InsertOrUpdate
		public static bool InsertOrUpdate(this ConversationThreadCommentHistory item, IOrm orm) { return InsertOrUpdate(item, orm, null); }
		public static Task<bool> InsertOrUpdateAsync(this ConversationThreadCommentHistory item, IOrm orm) { return InsertOrUpdateAsync(item, orm, null); }
		
		/// <summary>
		/// Returns the bool from IOrm.InsertOrUpdate unchanged; choosing between insert and update
		/// is left to IOrm.
		/// </summary>
		public static bool InsertOrUpdate(this ConversationThreadCommentHistory item, IOrm orm, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdate(item.RecordData, Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static Task<bool> InsertOrUpdateAsync(this ConversationThreadCommentHistory item, IOrm orm, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAsync(item.RecordData, Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion
		#region Delete
		/// <summary>
		/// Passes mustSucceed by name to IOrm.Delete and returns its result.
		/// </summary>
		public static bool Delete(this ConversationThreadCommentHistory item, IOrm orm, bool mustSucceed) {
			return orm.Delete(item.RecordData, mustSucceed: mustSucceed);
		}
		public static Task<bool> DeleteAsync(this ConversationThreadCommentHistory item, IOrm orm, bool mustSucceed) {
			return orm.DeleteAsync(item.RecordData, mustSucceed: mustSucceed);
		}
		
		/// <summary>
		/// Deletes by key without loading first: a new ConversationThreadCommentHistory gets only
		/// the two key values through SetKey, and every other field keeps whatever the constructor
		/// gives it.
		/// </summary>
		public static bool Delete(IOrm orm, int conversationThreadCommentHistoryId, int conversationThreadCommentId, bool mustSucceed) {
			var item = new ConversationThreadCommentHistory();
			SetKey(item, conversationThreadCommentHistoryId, conversationThreadCommentId);
			return Delete(item, orm, mustSucceed: mustSucceed);
		}
		/// <summary>
		/// Async form of the key-based Delete, building the same key-only item.
		/// </summary>
		public static Task<bool> DeleteAsync(IOrm orm, int conversationThreadCommentHistoryId, int conversationThreadCommentId, bool mustSucceed) {
			var item = new ConversationThreadCommentHistory();
			SetKey(item, conversationThreadCommentHistoryId, conversationThreadCommentId);
			return DeleteAsync(item, orm, mustSucceed: mustSucceed);
		}
		#endregion
		/// <summary>
		/// Writes both key parts; Find and the key-based Delete overloads rely on this to aim an
		/// item at a row.
		/// </summary>
		public static void SetKey(this ConversationThreadCommentHistory item, int conversationThreadCommentHistoryId, int conversationThreadCommentId) {
			item.ConversationThreadCommentHistoryId = conversationThreadCommentHistoryId;
			item.ConversationThreadCommentId = conversationThreadCommentId;
		}
		/// <summary>
		/// Reads both key parts through out parameters; Find uses it to remember the key it may
		/// need to restore.
		/// </summary>
		public static void GetKey(this ConversationThreadCommentHistory item, out int conversationThreadCommentHistoryId, out int conversationThreadCommentId) {
			conversationThreadCommentHistoryId = item.ConversationThreadCommentHistoryId;
			conversationThreadCommentId = item.ConversationThreadCommentId;
		}
		
		#region FindAll
		/// <summary>
		/// Convenience overload with defaults; topLimitCount -1 and distinct false are forwarded
		/// unchanged to the full overload.
		/// </summary>
		public static ConversationThreadCommentHistory[] FindAll(IOrm orm, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes = null, string sqlCondition = null, IEnumerable<ConversationThreadCommentHistoryFieldIndex> orderByFieldIndexes = null, int topLimitCount = -1) {
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}
		/// <summary>
		/// Unlike the sync overload above, every argument here is required; distinct is fixed to
		/// false.
		/// </summary>
		public static Task<ConversationThreadCommentHistory[]> FindAllAsync(IOrm orm, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ConversationThreadCommentHistoryFieldIndex> orderByFieldIndexes, int topLimitCount) {
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}
		
		/// <summary>
		/// Reads through IOrm.ReadAll against the shared Invariant metadata, then maps the returned
		/// records through Utils.ConvertAll with ConversationThreadCommentHistory.Create. Both
		/// field lists go through CastFieldIndexToInt, while sqlCondition, topLimitCount and
		/// distinct are passed as given.
		/// </summary>
		public static ConversationThreadCommentHistory[] FindAll(IOrm orm, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ConversationThreadCommentHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) {
			return Utils.ConvertAll(orm.ReadAll(ConversationThreadCommentHistoryMetadata.Invariant, Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition: sqlCondition, orderByFieldIndexes: Utils.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount: topLimitCount, distinct: distinct), ConversationThreadCommentHistory.Create);
		}
		/// <summary>
		/// Same as FindAll, with the mapping done after ReadAllAsync completes.
		/// </summary>
		public async static Task<ConversationThreadCommentHistory[]> FindAllAsync(IOrm orm, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes, string sqlCondition, IEnumerable<ConversationThreadCommentHistoryFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct) {
			return Utils.ConvertAll(await orm.ReadAllAsync(ConversationThreadCommentHistoryMetadata.Invariant, Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt), sqlCondition: sqlCondition, orderByFieldIndexes: Utils.NullableConvertAll(orderByFieldIndexes, CastFieldIndexToInt), topLimitCount: topLimitCount, distinct: distinct), ConversationThreadCommentHistory.Create);
		}
		#endregion
		#region InsertAll
		public static int InsertAll(IOrm orm, IList<ConversationThreadCommentHistory> items) {
			return InsertAll(orm, items, null);
		}
		public static Task<int> InsertAllAsync(IOrm orm, IList<ConversationThreadCommentHistory> items) {
			return InsertAllAsync(orm, items, null);
		}
		
		/// <summary>
		/// Maps items to their RecordData with GetRecordData and returns the int result of
		/// IOrm.InsertAll.
		/// </summary>
		public static int InsertAll(IOrm orm, IList<ConversationThreadCommentHistory> items, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes) {
			return orm.InsertAll(Utils.ConvertAll(items, GetRecordData), Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static Task<int> InsertAllAsync(IOrm orm, IList<ConversationThreadCommentHistory> items, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes) {
			return orm.InsertAllAsync(Utils.ConvertAll(items, GetRecordData), Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion
		#region UpdateAll
		public static int UpdateAll(IOrm orm, IList<ConversationThreadCommentHistory> items) {
			return UpdateAll(orm, items, null);
		}
		public static Task<int> UpdateAllAsync(IOrm orm, IList<ConversationThreadCommentHistory> items) {
			return UpdateAllAsync(orm, items, null);
		}
		
		/// <summary>
		/// Same mapping as InsertAll, returning the int result of IOrm.UpdateAll.
		/// </summary>
		public static int UpdateAll(IOrm orm, IList<ConversationThreadCommentHistory> items, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes) {
			return orm.UpdateAll(Utils.ConvertAll(items, GetRecordData), Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static Task<int> UpdateAllAsync(IOrm orm, IList<ConversationThreadCommentHistory> items, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes) {
			return orm.UpdateAllAsync(Utils.ConvertAll(items, GetRecordData), Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion
		#region InsertOrUpdateAll
		public static int InsertOrUpdateAll(IOrm orm, IList<ConversationThreadCommentHistory> items) {
			return InsertOrUpdateAll(orm, items, null);
		}
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ConversationThreadCommentHistory> items) {
			return InsertOrUpdateAllAsync(orm, items, null);
		}
		
		/// <summary>
		/// Same mapping as InsertAll, returning the int result of IOrm.InsertOrUpdateAll.
		/// </summary>
		public static int InsertOrUpdateAll(IOrm orm, IList<ConversationThreadCommentHistory> items, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAll(Utils.ConvertAll(items, GetRecordData), Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		public static Task<int> InsertOrUpdateAllAsync(IOrm orm, IList<ConversationThreadCommentHistory> items, IEnumerable<ConversationThreadCommentHistoryFieldIndex> fieldIndexes) {
			return orm.InsertOrUpdateAllAsync(Utils.ConvertAll(items, GetRecordData), Utils.NullableConvertAll(fieldIndexes, CastFieldIndexToInt));
		}
		#endregion
		#region DeleteAll
		// returns number of records deleted
		public static int DeleteAll(IOrm orm, IList<ConversationThreadCommentHistory> items) {
			// Takes no field list, unlike the other batch methods; only the items' RecordData is
			// passed.
			return orm.DeleteAll(Utils.ConvertAll(items, GetRecordData));
		}
		public static Task<int> DeleteAllAsync(IOrm orm, IList<ConversationThreadCommentHistory> items) {
			return orm.DeleteAllAsync(Utils.ConvertAll(items, GetRecordData));
		}
		#endregion
		
		/// <summary>
		/// Method group used with Utils.NullableConvertAll to turn the typed field-index enum into
		/// the ints IOrm takes.
		/// </summary>
		private static int CastFieldIndexToInt(ConversationThreadCommentHistoryFieldIndex index) {
			return (int)index;
		}
		
		/// <summary>
		/// Method group used with Utils.ConvertAll to pull RecordData out of each item for the
		/// batch calls.
		/// </summary>
		private static RecordData GetRecordData(ConversationThreadCommentHistory item) {
			return item.RecordData;
		}
	}
}
