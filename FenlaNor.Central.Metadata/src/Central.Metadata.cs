/*
 * Maps two tables, tblApp and tblFatalLog, onto typed classes that each wrap one positional
 * RecordData row. Each property reads or writes a fixed slot number. The metadata classes declare
 * those slots in the same order, so slot N in an accessor is the Nth entry of GetFields. AppOrm
 * adds extension methods that hand the wrapped RecordData to an IOrm for single-row and batch
 * reads and writes. Field selections are passed as AppFieldIndex enums and turned into their
 * integer values before they reach the orm.
 */
using System;

using DalneTor;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.Central.Metadata {

	#region "App"

	/// <summary>
	/// Typed view over one tblApp row. It keeps no copy of its own, so each getter and setter goes
	/// straight to the shared RecordData slots.
	/// </summary>
	public sealed class App {
	
		/// <summary>
		/// Held by reference. The data-taking constructor stores the caller's object, so edits
		/// through this App show up in every other holder of that RecordData.
		/// </summary>
		private readonly RecordData _data;

		/// <summary>
		/// Starts a new row shaped by AppMetadata.Invariant, which is how AppOrm.Delete(orm,
		/// platform) gets a blank record that it then keys.
		/// </summary>
		public App() {
			_data = new RecordData( AppMetadata.Invariant );
		}

		/// <summary>
		/// Validates the supplied row against the App invariant metadata before wrapping it. This
		/// is the path rows read by FindAll go through.
		/// </summary>
		public App( RecordData data ) {
			Utilities.ValidateRecordData( data, AppMetadata.Invariant );
			_data = data;
		}

		/// <summary>
		/// Method-group form of the validating constructor, used by FindAll to wrap each row it
		/// reads.
		/// </summary>
		public static App Create( RecordData data ) {
			return new App( data );
		}

		public RecordData RecordData {
			get { return _data; }
		}

		/// <summary>
		/// Slot 0, the first GetFields entry. AppOrm.SetKey and GetKey read and write this
		/// property, so it is the value Find and Delete use to pick the row.
		/// </summary>
		public System.Int32 Platform {
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0,value); }
		}

		public System.String Url {
			get { return _data.GetString(1); }
			set { _data.SetString(1,value); }
		}

		public System.String Message {
			get { return _data.GetString(2); }
			set { _data.SetString(2,value); }
		}

		public System.String Version {
			get { return _data.GetString(3); }
			set { _data.SetString(3,value); }
		}

	}

	/// <summary>
	/// Builds the App table description once per process and exposes it as Invariant and Instance.
	/// The field list order here fixes the slot numbers the App properties use.
	/// </summary>
	public static class AppMetadata {
	
		#region Public Members

		public const string TableName = "tblApp";
	
		public static RecordInvariantMetadata Invariant {
			get { return _invariantInstance; } 
		}
		
		public static RecordMetadata Instance { 
			get { return _instance; }
		}

		#endregion

		#region Private Members

		/// <summary>
		/// Static initializers run in textual order. _invariantInstance must stay above _instance,
		/// or the RecordMetadata would be built from a field that is still null.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
		
		private static RecordInvariantMetadata GetInvariantMetadata() {
			return new RecordInvariantMetadata(TableName,GetFields(),GetPrimaryKey(),GetForeignKeys(),GetIndexes());
		}

		/// <summary>
		/// Array position is the slot number. Platform, Url, Message and Version sit at 0–3,
		/// matching the accessors in App. Inserting or reordering an entry here shifts every later
		/// slot, so App must change with it.
		/// </summary>
		private static FieldInvariantMetadata[] GetFields() {
			return new FieldInvariantMetadata[] {
				new FieldInvariantMetadata(AppFieldIndex.fldPlatform.ToString(),FP.UnknownId),
				new FieldInvariantMetadata(AppFieldIndex.fldUrl.ToString(),"",0),
				new FieldInvariantMetadata(AppFieldIndex.fldMessage.ToString(),"",0),
				new FieldInvariantMetadata(AppFieldIndex.fldVersion.ToString(),"",0)			};
		}

		private static RecordPrimaryKey GetPrimaryKey() {
			return new RecordPrimaryKey(1);
		}

		/// <summary>
		/// No indexes and no foreign keys are declared for tblApp. Both lists are passed to
		/// RecordInvariantMetadata as null.
		/// </summary>
		private static RecordIndex[] GetIndexes() {
			return null;
		}

		private static RecordForeignKey[] GetForeignKeys() {
			return null;
		}

		#endregion

		#region Constants

		/// <summary>
		/// Each constant equals what AppFieldIndex.&lt;member&gt;.ToString() yields, which is the
		/// name GetFields registers. Code can therefore name a column as a compile-time string.
		/// </summary>
		public static class FieldNames {
			public const string fldPlatform = "fldPlatform";
			public const string fldUrl = "fldUrl";
			public const string fldMessage = "fldMessage";
			public const string fldVersion = "fldVersion";
		}

		#endregion

	}

	/// <summary>
	/// CRUD extensions for App. Every overload without a field list forwards null as fieldIndexes.
	/// Every overload that has one converts it with CastFieldIndexToInt before calling the matching
	/// IOrm method with item.RecordData.
	/// </summary>
	public static class AppOrm {
	
		#region Public members

		public static bool Find( this App item, IOrm orm, Int32 platform, bool mustBeFound ) {
			return Find( item, orm, platform, mustBeFound, null );
		}

		public static System.Threading.Tasks.Task<bool> FindAsync(this App item, IOrm orm, Int32 platform, bool mustBeFound ) {
			return FindAsync( item, orm, platform, mustBeFound, null );
		}

		/// <summary>
		/// Loads the row whose Platform equals platform into this item. The current key is saved
		/// first. If Select reports false, the old key is written back, so a miss leaves the item
		/// keyed as before. An exception from Select skips that restore and leaves the new key in
		/// place.
		/// </summary>
		public static bool Find( this App item, IOrm orm, Int32 platform, bool mustBeFound, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes ) {
			Int32 savedPlatform;
			item.GetKey(out savedPlatform);
			item.SetKey( platform );
			if (item.Select(orm, mustBeFound, fieldIndexes)) {
				return true;
			}
			// Only the key slot is restored. Any other slots Select may have changed are left as
			// they are.
			item.SetKey( savedPlatform );
			return false;
		}

		/// <summary>
		/// Same save, set, restore sequence as Find. The restore runs only after the awaited
		/// SelectAsync returns false.
		/// </summary>
		public static async System.Threading.Tasks.Task<bool> FindAsync( this App item, IOrm orm, Int32 platform, bool mustBeFound, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes ) {
			Int32 savedPlatform;
			item.GetKey(out savedPlatform);
			item.SetKey( platform );
			if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) {
				return true;
			}
			item.SetKey( savedPlatform );
			return false;
		}

		public static bool Select( this App item, IOrm orm, bool mustBeFound ) {
			return Select( item, orm, mustBeFound, null );
		}

		public static System.Threading.Tasks.Task<bool> SelectAsync(this App item, IOrm orm, bool mustBeFound ) {
			return SelectAsync( item, orm, mustBeFound, null );
		}

		/// <summary>
		/// Selects by whatever key is already in the record. The literal "App" is passed to the orm
		/// alongside the data, and fieldIndexes is converted from enum members to their integer
		/// values.
		/// </summary>
		public static bool Select( this App item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes ) {
			return orm.Select(item.RecordData,mustBeFound,"App",fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static System.Threading.Tasks.Task<bool> SelectAsync(this App item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes ) {
			return orm.SelectAsync(item.RecordData,mustBeFound,"App",fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static void AddNew( this App item, IOrm orm ) {
			AddNew( item, orm, null );
		}

		public static System.Threading.Tasks.Task AddNewAsync( this App item, IOrm orm) {
			return AddNewAsync( item, orm, null );
		}

		/// <summary>
		/// Inserts the wrapped row. With null fieldIndexes, the value NullableConvertAll gives for
		/// null is what the orm receives.
		/// </summary>
		public static void AddNew( this App item, IOrm orm, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes ) {
			orm.Insert(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static async System.Threading.Tasks.Task AddNewAsync( this App item, IOrm orm, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes ) {
			await orm.InsertAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool Update( this App item, IOrm orm ) {
			return Update( item, orm, null );
		}

		public static System.Threading.Tasks.Task<bool> UpdateAsync(this App item, IOrm orm ) {
			return UpdateAsync( item, orm, null );
		}

		public static bool Update( this App item, IOrm orm, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes ) {
			return orm.Update(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static System.Threading.Tasks.Task<bool> UpdateAsync(this App item, IOrm orm, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes ) {
			return orm.UpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static bool InsertOrUpdate( this App item, IOrm orm ) {
			return InsertOrUpdate( item, orm, null );
		}

		public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this App item, IOrm orm ) {
			return InsertOrUpdateAsync( item, orm, null );
		}

		public static bool InsertOrUpdate( this App item, IOrm orm, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes ) {
			return orm.InsertOrUpdate(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this App item, IOrm orm, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes ) {
			return orm.InsertOrUpdateAsync(item.RecordData, fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// Deletes using the key currently held in item. mustSucceed goes to the orm unchanged.
		/// </summary>
		public static bool Delete( this App item, IOrm orm, bool mustSucceed ) {
			return orm.Delete(item.RecordData, mustSucceed);
		}

		public static System.Threading.Tasks.Task<bool> DeleteAsync(this App item, IOrm orm, bool mustSucceed ) {
			return orm.DeleteAsync(item.RecordData, mustSucceed);
		}

		/// <summary>
		/// Builds a throwaway App whose only set value is Platform, then deletes through it. The
		/// caller needs no loaded row, only the key.
		/// </summary>
		public static bool Delete( IOrm orm, Int32 platform, bool mustSucceed) {
			App __item = new App();
			__item.SetKey( platform );
			return __item.Delete( orm, mustSucceed );
		}

		public static System.Threading.Tasks.Task<bool> DeleteAsync( IOrm orm, Int32 platform, bool mustSucceed) {
			App __item = new App();
			__item.SetKey( platform );
			return __item.DeleteAsync( orm, mustSucceed );
		}

		/// <summary>
		/// Platform is the single key column, so setting the key is one property write. GetKey
		/// returns it through an out parameter so Find can save and restore it.
		/// </summary>
		public static void SetKey( this App item, Int32 platform ) {
			item.Platform = platform;
		}

		public static void GetKey( this App item, out Int32 platform ) {
			platform = item.Platform;
		}

		/// <summary>
		/// The shorter overload fixes distinct to false.
		/// </summary>
		public static App[] FindAll( IOrm orm, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<AppFieldIndex> orderByFieldIndexes, int topLimitCount ) {
			return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		public static System.Threading.Tasks.Task<App[]> FindAllAsync( IOrm orm, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<AppFieldIndex> orderByFieldIndexes, int topLimitCount ) {
			return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
		}

		/// <summary>
		/// Reads rows described by AppMetadata.Invariant. The selected and ordering fields are
		/// converted to integers, while sqlCondition and topLimitCount pass through as given. Each
		/// returned RecordData is wrapped via App.Create, so every row is validated as it is
		/// converted.
		/// </summary>
		public static App[] FindAll( IOrm orm, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<AppFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct ) {
			return FenlaNor.Central.Metadata.Utilities.ConvertAll(orm.ReadAll(AppMetadata.Invariant,fieldIndexes.NullableConvertAll(CastFieldIndexToInt),sqlCondition,orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),topLimitCount,distinct),App.Create);
		}

		public static async System.Threading.Tasks.Task<App[]> FindAllAsync( IOrm orm, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<AppFieldIndex> orderByFieldIndexes, int topLimitCount, bool distinct ) {
			return FenlaNor.Central.Metadata.Utilities.ConvertAll(await orm.ReadAllAsync(AppMetadata.Invariant,fieldIndexes.NullableConvertAll(CastFieldIndexToInt),sqlCondition,orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt),topLimitCount,distinct),App.Create);
		}

		public static int InsertAll( IOrm orm, System.Collections.Generic.IList<App> items ) {
			return InsertAll(orm, items, null);
		}

		public static System.Threading.Tasks.Task<int> InsertAllAsync( IOrm orm, System.Collections.Generic.IList<App> items ) {
			return InsertAllAsync(orm, items, null);
		}

		/// <summary>
		/// Batch write. Each App is reduced to its RecordData by GetRecordData, and the int the orm
		/// returns is passed back as is. UpdateAll, InsertOrUpdateAll and DeleteAll follow the same
		/// pattern.
		/// </summary>
		public static int InsertAll( IOrm orm, System.Collections.Generic.IList<App> items, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes ) {
			return orm.InsertAll(FenlaNor.Central.Metadata.Utilities.ConvertAll(items,GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static System.Threading.Tasks.Task<int> InsertAllAsync( IOrm orm, System.Collections.Generic.IList<App> items, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes ) {
			return orm.InsertAllAsync(FenlaNor.Central.Metadata.Utilities.ConvertAll(items,GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int UpdateAll( IOrm orm, System.Collections.Generic.IList<App> items ) {
			return UpdateAll( orm, items, null );
		}

		public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, System.Collections.Generic.IList<App> items ) {
			return UpdateAllAsync( orm, items, null );
		}

		public static int UpdateAll( IOrm orm, System.Collections.Generic.IList<App> items, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes ) {
			return orm.UpdateAll(FenlaNor.Central.Metadata.Utilities.ConvertAll(items,GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, System.Collections.Generic.IList<App> items, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes ) {
			return orm.UpdateAllAsync(FenlaNor.Central.Metadata.Utilities.ConvertAll(items,GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static int InsertOrUpdateAll( IOrm orm, System.Collections.Generic.IList<App> items ) {
			return InsertOrUpdateAll( orm, items, null );
		}

		public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, System.Collections.Generic.IList<App> items ) {
			return InsertOrUpdateAllAsync( orm, items, null );
		}

		public static int InsertOrUpdateAll( IOrm orm, System.Collections.Generic.IList<App> items, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes ) {
			return orm.InsertOrUpdateAll(FenlaNor.Central.Metadata.Utilities.ConvertAll(items,GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, System.Collections.Generic.IList<App> items, System.Collections.Generic.IEnumerable<AppFieldIndex> fieldIndexes ) {
			return orm.InsertOrUpdateAllAsync(FenlaNor.Central.Metadata.Utilities.ConvertAll(items,GetRecordData), fieldIndexes.NullableConvertAll(CastFieldIndexToInt));
		}

		/// <summary>
		/// No field list here. The orm gets only the row data for each item.
		/// </summary>
		public static int DeleteAll( IOrm orm, System.Collections.Generic.IList<App> items ) {
			return orm.DeleteAll(FenlaNor.Central.Metadata.Utilities.ConvertAll(items,GetRecordData));
		}

		public static System.Threading.Tasks.Task<int> DeleteAllAsync(IOrm orm, System.Collections.Generic.IList<App> items ) {
			return orm.DeleteAllAsync(FenlaNor.Central.Metadata.Utilities.ConvertAll(items,GetRecordData));
		}

		#endregion

		#region Private members

		/// <summary>
		/// Casting takes the enum's underlying numeric value, which is the only form of a field
		/// selection the orm sees.
		/// </summary>
		private static int CastFieldIndexToInt( AppFieldIndex index ) { return (int)index; }

		/// <summary>
		/// Method-group target for converting App lists. It exposes the same RecordData instance,
		/// not a copy.
		/// </summary>
		private static RecordData GetRecordData( App item ) { return item.RecordData; }

		#endregion

	}

	#endregion

	#region "FatalLog"

	/// <summary>
	/// Typed view over one tblFatalLog row, with eleven properties mapped to slots 0–10. It follows
	/// the same wrapping and validation rules as App.
	/// </summary>
	public sealed class FatalLog {
	
		private readonly RecordData _data;

		public FatalLog() {
			_data = new RecordData( FatalLogMetadata.Invariant );
		}

		public FatalLog( RecordData data ) {
			Utilities.ValidateRecordData( data, FatalLogMetadata.Invariant );
			_data = data;
		}

		public static FatalLog Create( RecordData data ) {
			return new FatalLog( data );
		}

		public RecordData RecordData {
			get { return _data; }
		}

		/// <summary>
		/// Slot 0, the first GetFields entry in FatalLogMetadata.
		/// </summary>
		public System.Int32 Id {
			get { return _data.GetInt32(0); }
			set { _data.SetInt32(0,value); }
		}

		public System.DateTime DateTimeUtc {
			get { return _data.GetDateTime(1); }
			set { _data.SetDateTime(1,value); }
		}

		public System.Int32 SiteId {
			get { return _data.GetInt32(2); }
			set { _data.SetInt32(2,value); }
		}

		public System.String ErrorText {
			get { return _data.GetString(3); }
			set { _data.SetString(3,value); }
		}

		public System.Int32 PersonId {
			get { return _data.GetInt32(4); }
			set { _data.SetInt32(4,value); }
		}

		public System.String PersonName {
			get { return _data.GetString(5); }
			set { _data.SetString(5,value); }
		}

		public System.String Url {
			get { return _data.GetString(6); }
			set { _data.SetString(6,value); }
		}

		public System.Int32 AppType {
			get { return _data.GetInt32(7); }
			set { _data.SetInt32(7,value); }
		}

		public System.String AppVersion {
			get { return _data.GetString(8); }
			set { _data.SetString(8,value); }
		}

		public System.String LogSuffix {
			get { return _data.GetString(9); }
			set { _data.SetString(9,value); }
		}

		public System.String LogDateString {
			get { return _data.GetString(10); }
			set { _data.SetString(10,value); }
		}

	}

	/// <summary>
	/// Table description for tblFatalLog, built once and shared. Slot order here must match the
	/// FatalLog accessors.
	/// </summary>
	public static class FatalLogMetadata {
	
		#region Public Members

		public const string TableName = "tblFatalLog";
	
		public static RecordInvariantMetadata Invariant {
			get { return _invariantInstance; } 
		}
		
		public static RecordMetadata Instance { 
			get { return _instance; }
		}

		#endregion

		#region Private Members

		/// <summary>
		/// Same ordering rule as in AppMetadata: _invariantInstance must be assigned before
		/// _instance reads it.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
		
		private static RecordInvariantMetadata GetInvariantMetadata() {
			return new RecordInvariantMetadata(TableName,GetFields(),GetPrimaryKey(),GetForeignKeys(),GetIndexes());
		}

		/// <summary>
		/// Entries 0–10 line up one to one with the FatalLog properties from Id to LogDateString. A
		/// new column goes in at the position its accessor will use.
		/// </summary>
		private static FieldInvariantMetadata[] GetFields() {
			return new FieldInvariantMetadata[] {
				new FieldInvariantMetadata(FatalLogFieldIndex.fldId.ToString(),FP.UnknownId),
				new FieldInvariantMetadata(FatalLogFieldIndex.fldDateTimeUtc.ToString(),FP.UnknownDate),
				new FieldInvariantMetadata(FatalLogFieldIndex.fldSiteId.ToString(),FP.UnknownId),
				new FieldInvariantMetadata(FatalLogFieldIndex.fldErrorText.ToString(),String.Empty,0),
				new FieldInvariantMetadata(FatalLogFieldIndex.fldPersonId.ToString(),FP.UnknownId),
				new FieldInvariantMetadata(FatalLogFieldIndex.fldPersonName.ToString(),String.Empty,50),
				new FieldInvariantMetadata(FatalLogFieldIndex.fldUrl.ToString(),String.Empty,0),
				new FieldInvariantMetadata(FatalLogFieldIndex.fldAppType.ToString(),FP.UnknownId),
				new FieldInvariantMetadata(FatalLogFieldIndex.fldAppVersion.ToString(),String.Empty,20),
				new FieldInvariantMetadata(FatalLogFieldIndex.fldLogSuffix.ToString(),String.Empty,3),
				new FieldInvariantMetadata(FatalLogFieldIndex.fldLogDateString.ToString(),String.Empty,23)			};
		}

		private static RecordPrimaryKey GetPrimaryKey() {
			return new RecordPrimaryKey(1);
		}

		private static RecordIndex[] GetIndexes() {
			return null;
		}

		private static RecordForeignKey[] GetForeignKeys() {
			return null;
		}

		#endregion

		#region Constants

		/// <summary>
		/// Each constant matches FatalLogFieldIndex.&lt;member&gt;.ToString(), the name registered
		/// for that column in GetFields.
		/// </summary>
		public static class FieldNames {
			public const string fldId = "fldId";
			public const string fldDateTimeUtc = "fldDateTimeUtc";
			public const string fldSiteId = "fldSiteId";
			public const string fldErrorText = "fldErrorText";
			public const string fldPersonId = "fldPersonId";
			public const string fldPersonName = "fldPersonName";
			public const string fldUrl = "fldUrl";
			public const string fldAppType = "fldAppType";
			public const string fldAppVersion = "fldAppVersion";
			public const string fldLogSuffix = "fldLogSuffix";
			public const string fldLogDateString = "fldLogDateString";
		}

		#endregion

	}

	#endregion

}
