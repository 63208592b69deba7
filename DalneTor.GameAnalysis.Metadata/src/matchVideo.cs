/*
 * Describes one database table of match video rows and gives typed, record-level access to it.
 * MatchVideoMetadata builds the table's layout once, when the type is initialised: its field list,
 * a three-field primary key and a foreign key to tblMatch. It also holds the export filter that
 * limits an export to given matches. MatchVideo wraps a RecordData built on that layout and maps
 * each property to a fixed field position. MatchVideoOrm adds synchronous and asynchronous
 * extension methods that turn field-index enums into ints and hand the wrapped RecordData to an
 * IOrm; single-item inserts and updates stamp the update time and licence number, while the batch
 * methods do not.
 */
using System;
using DalneTor.Core;
using DalneTor.GameAnalysis.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Metadata helper methods for base class RecordData for table tblMatchVideo
    /// </summary>
    public static class MatchVideoMetadata
    {
        /// <summary>
        /// Being a const, this name is available to the static initialisers below whatever their
        /// order, and it is what GetInvariantMetadata hands to RecordInvariantMetadata.
        /// </summary>
        public const string TableName = "tblMatchVideo"; // Match the name in Database Designer

        // Provides field names to allow efficient access to the data values
        static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata(); // This must be after initialisation of the arrays etc

        // This field holds the instance of metadata for database health checking
        static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);
        /// <summary>
        /// Static fields initialise in text order, so the invariant field must stay declared before
        /// the field returned here, which is built from it and from the shared Specific behaviour;
        /// swapping the two would hand RecordMetadata a null invariant.
        /// </summary>
        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The one layout object shared by every MatchVideo record; the constructors,
        /// ValidateRecordData, RecordDataComparer and ReadAll all receive this same instance, so
        /// locally built records and those read back are created against the same layout.
        /// </summary>
        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        // Match the order of the lines in Database Designer
        static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // The array order is the field index order: the properties of MatchVideo read these
            // positions as 0 to 7, so a reordering here must be matched there and in
            // MatchVideoFieldIndex.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldMatch", 0),
                new FieldInvariantMetadata("fldVideoSeqNo", 0),
                new FieldInvariantMetadata("fldAngle", 0),
                new FieldInvariantMetadata("fldFilename", "", 0),
                new FieldInvariantMetadata("fldOffset", 0),
                new FieldInvariantMetadata("fldExists", true),
                new FieldInvariantMetadata("fldUpdateDateTimeUtc", FP.UnknownDate),
                new FieldInvariantMetadata("fldUpdateLicenceNumber", 28),
            };
        }

        static RecordPrimaryKey GetPrimaryKey()
        {
            // The primary key is made of the first three fields, match, video sequence number and
            // angle, which is the same triple SetKey and GetKey handle.
            return new RecordPrimaryKey(3);
        }

        static RecordIndex[] GetIndexes()
        {
            // The table declares no secondary indexes.
            return null;
        }

        static RecordForeignKey[] GetForeignKeys()
        {
            // Each video row refers to a row in tblMatch through fldMatch, which health checking
            // can verify.
            return new[] { new RecordForeignKey(new RecordForeignKeyField((int)MatchVideoFieldIndex.fldMatch,"fldMatch"), "tblMatch") };
        }

        /// <summary>
        /// Runs once, from the static field initialiser, and combines the table name, field list,
        /// key, foreign key and null index list; a change in any of the helpers above takes effect
        /// only through this call.
        /// </summary>
        static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName,
                                               GetInvariantFieldMetadata(),
                                               GetPrimaryKey(),
                                               GetForeignKeys(),
                                               GetIndexes()
                                              );
        }

        /// <summary>
        /// Per-table behaviour for game-analysis import and export; a single shared instance is
        /// used because it holds no state.
        /// </summary>
        sealed class Specific : IRecordMetadataGameAnalysis
        {
              /// <summary>
              /// Created during the nested class's type initialisation; MatchVideoMetadata reads it
              /// through Instance when it builds its RecordMetadata.
              /// </summary>
              static readonly Specific _instance = new Specific();
              public static Specific Instance
              {
                  get { return _instance; }
              }

              /// <summary>
              /// The private constructor leaves the field above as the only instance.
              /// </summary>
              Specific()
              {
              }

              /// <summary>
              /// Returns true unconditionally; nothing in the record or the export context affects
              /// it.
              /// </summary>
              public bool ImportableAcrossCallTypes
              {
                  get { return true; }
              }

              /// <summary>
              /// Builds the SQL filter that limits an export to the videos of the matches in the
              /// context.
              /// </summary>
              public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
              {
                  // With a supported export type, a null context passes the cast, because casting
                  // null to a class yields null, and then fails on reading MatchCalls with
                  // NullReferenceException.
                  switch (exportType)
                  {
                      // This empty label shares the Standalone body, which C# allows for a case
                      // label with no statements of its own.
                      case RecordExportTypeGameAnalysis.ImportExport:
                      // Local and remote exports use the same match-based filter; the context must
                      // be an ExportContext_Match or the cast throws InvalidCastException.
                      case RecordExportTypeGameAnalysis.Standalone: return ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match)context).MatchCalls, MatchVideoFieldIndex.fldMatch, null);
                      // Any other export type is rejected rather than exporting the whole table
                      // unfiltered.
                      default: throw new NotSupportedException("Unsupported export type = " + exportType);
                  }
              }
         }
    }

    /// <summary>
    /// ORM helper methods for base class RecordData for table tblMatchVideo
    /// </summary>
    public static class MatchVideoOrm
    {
        /// <summary>
        /// Shorthand for the full Find with no field list; on success the item's key is replaced by
        /// the given triple, and on a miss it is kept.
        /// </summary>
        public static bool Find(this MatchVideo item, IOrm orm, int matchId, int videoSeqNo, int angle, bool mustBeFound)
        {
            // A null field list is passed through to mean no field restriction.
            return item.Find(orm, matchId, videoSeqNo, angle, mustBeFound, null);
        }

        /// <summary>
        /// Asynchronous counterpart of the shorthand Find, with the same null field list.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> FindAsync(this MatchVideo item, IOrm orm, int matchId, int videoSeqNo, int angle, bool mustBeFound)
        {
            return item.FindAsync(orm, matchId, videoSeqNo, angle, mustBeFound, null);
        }

        /// <summary>
        /// Worked case: an item keyed (4, 1, 0) is looked up with (9, 2, 1) and mustBeFound false.
        /// On a miss, Select returns false, the key is set back to (4, 1, 0) and false is returned.
        /// On a hit, the item keeps (9, 2, 1) together with the values read.
        /// </summary>
        public static bool Find(this MatchVideo item, IOrm orm, int matchId, int videoSeqNo, int angle, bool mustBeFound, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes)
        {
            // The original key is saved so that a failed lookup leaves the item keyed as it was
            // before the call.
            int origMatchId, origVideoSeqNo, origAngle;
            // Read before SetKey, since SetKey overwrites the three positions this reads.
            item.GetKey(out origMatchId, out origVideoSeqNo, out origAngle);
            item.SetKey(matchId, videoSeqNo, angle);
            // With mustBeFound false a miss returns false here instead of failing inside Select.
            if(item.Select(orm, mustBeFound, fieldIndexes)) return true;
            // Only the key is put back; any field values the failed select may have touched are
            // left as they are.
            item.SetKey(origMatchId, origVideoSeqNo, origAngle);
            // Reached only on a miss that Select reported as false rather than failing inside it.
            return false;
        }

        /// <summary>
        /// The item already carries the new key while the select is awaited, so any other code
        /// reading this item during that wait sees the sought key, not the original.
        /// </summary>
        public async static System.Threading.Tasks.Task<bool> FindAsync(this MatchVideo item, IOrm orm, int matchId, int videoSeqNo, int angle, bool mustBeFound, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes)
        {
            // Same save and restore of the key as the synchronous Find, so a miss leaves the
            // item's key unchanged.
            int origMatchId, origVideoSeqNo, origAngle;
            item.GetKey(out origMatchId, out origVideoSeqNo, out origAngle);
            item.SetKey(matchId, videoSeqNo, angle);
            // An exception from SelectAsync skips the restore below, so the sought key stays on
            // the item.
            if (await item.SelectAsync(orm, mustBeFound, fieldIndexes)) return true;
            item.SetKey(origMatchId, origVideoSeqNo, origAngle);
            return false;
        }

        /// <summary>
        /// Selects by whatever key the item already holds, passing no field list; use SetKey or
        /// Find to choose the row first.
        /// </summary>
        public static bool Select(this MatchVideo item, IOrm orm, bool mustBeFound)
        {
            return item.Select(orm, mustBeFound, null);
        }

        public static System.Threading.Tasks.Task<bool> SelectAsync(this MatchVideo item, IOrm orm, bool mustBeFound)
        {
            return item.SelectAsync(orm, mustBeFound, null);
        }

        /// <summary>
        /// The enum list is turned into field positions through CastFieldIndexToInt. The returned
        /// bool is the orm's own result, and when mustBeFound is true, what happens on a miss is
        /// decided by the orm.
        /// </summary>
        public static bool Select(this MatchVideo item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes)
        {
            return orm.Select( item.RecordData
                              ,mustBeFound
                              ,"MatchVideo"
                              ,fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
                             );
        }

        public static System.Threading.Tasks.Task<bool> SelectAsync(this MatchVideo item, IOrm orm, bool mustBeFound, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes)
        {
            return orm.SelectAsync(item.RecordData
                                  ,mustBeFound
                                  ,"MatchVideo"
                                  ,fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
                                 );
        }

        /// <summary>
        /// Inserts with no field list and licence 0, so the item's existing licence number is kept
        /// while the update time is still stamped.
        /// </summary>
        public static void AddNew(this MatchVideo item, IOrm orm)
        {
            item.AddNew(orm, null, 0);
        }

        public static System.Threading.Tasks.Task AddNewAsync(this MatchVideo item, IOrm orm)
        {
            return item.AddNewAsync(orm, null, 0);
        }

        /// <summary>
        /// A positive licence number overwrites the item's UpdateLicenceNumber before the insert;
        /// for example 17 stores 17, while 0 or -3 keeps the current value.
        /// </summary>
        public static void AddNew(this MatchVideo item, IOrm orm, int licenceNumber)
        {
            item.AddNew(orm, null, licenceNumber);
        }

        public static System.Threading.Tasks.Task AddNewAsync(this MatchVideo item, IOrm orm, int licenceNumber)
        {
            return item.AddNewAsync(orm, null, licenceNumber);
        }

        /// <summary>
        /// Restricts the insert to the listed fields and passes licence 0, so the item's licence
        /// number is left as it is.
        /// </summary>
        public static void AddNew(this MatchVideo item, IOrm orm, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes)
        {
            item.AddNew(orm, fieldIndexes, 0);
        }

        public static System.Threading.Tasks.Task AddNewAsync(this MatchVideo item, IOrm orm, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes)
        {
            return item.AddNewAsync(orm, fieldIndexes, 0);
        }

        /// <summary>
        /// The stamps are set on the item itself, so after the call the caller's object holds the
        /// new time and any new licence number even if the insert then throws.
        /// </summary>
        public static void AddNew(this MatchVideo item, IOrm orm, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes, int licenceNumber)
        {
            // A licence number of zero or less keeps whatever licence number the item already
            // holds.
            if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber;
            // The update time is stamped just before the insert so the stored row always records
            // when it was written.
            item.UpdateDateTimeUtc = DateTime.UtcNow;
            // The item's own RecordData goes to the orm, not a copy, so the stamped values are the
            // ones handed over.
            orm.Insert( item.RecordData
                       ,fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
                      );
        }

        /// <summary>
        /// The stamping runs synchronously, before the first await, so the item has already changed
        /// by the time the task is handed back.
        /// </summary>
        public async static System.Threading.Tasks.Task AddNewAsync(this MatchVideo item, IOrm orm, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber;
            item.UpdateDateTimeUtc = DateTime.UtcNow;
            await orm.InsertAsync( item.RecordData
                                  ,fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
                                 );
        }

        /// <summary>
        /// Shorthand passing no field list, no original and licence 0, so this form never refreshes
        /// the stamp fields.
        /// </summary>
        public static bool Update(this MatchVideo item, IOrm orm)
        {
            return item.Update(orm, null, null, 0);
        }

        public static System.Threading.Tasks.Task<bool> UpdateAsync(this MatchVideo item, IOrm orm)
        {
            return item.UpdateAsync(orm, null, null, 0);
        }

        /// <summary>
        /// Same as the plain form but with the given field list; here too the stamp is never
        /// refreshed, because no original is passed.
        /// </summary>
        public static bool Update(this MatchVideo item, IOrm orm, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes)
        {
            return item.Update(orm, fieldIndexes, null, 0);
        }

        public static System.Threading.Tasks.Task<bool> UpdateAsync(this MatchVideo item, IOrm orm, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes)
        {
            return item.UpdateAsync(orm, fieldIndexes, null, 0);
        }

        /// <summary>
        /// Writes with no field list, but stamps when the item differs from originalItem; a Clone
        /// taken before editing gives a suitable original.
        /// </summary>
        public static bool Update(this MatchVideo item, IOrm orm, MatchVideo originalItem, int licenceNumber)
        {
            return item.Update(orm, null, originalItem, licenceNumber);
        }

        public static System.Threading.Tasks.Task<bool> UpdateAsync( this MatchVideo item
                                                                    ,IOrm orm
                                                                    ,MatchVideo originalItem
                                                                    ,int licenceNumber
                                                                   )
        {
            return item.UpdateAsync( orm
                                    ,null
                                    ,originalItem
                                    ,licenceNumber
                                   );
        }

        /// <summary>
        /// The comparer is given the same field list as the write, and stamping happens before the
        /// write so the new stamp travels with it. Worked case: original Offset 0, item Offset 40,
        /// licenceNumber 12; Compare is non-zero, so the licence becomes 12 and the time becomes
        /// now.
        /// </summary>
        public static bool Update( this MatchVideo item
                                  ,IOrm orm
                                  ,System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes
                                  ,MatchVideo originalItem
                                  ,int licenceNumber
                                 )
        {
            // The stamp is only refreshed when an original is given and the compared fields
            // differ; with no original the row is written with its existing licence number and
            // time.
            if( (originalItem != null)
            &&  (new RecordDataComparer(MatchVideoMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)).Compare( item.RecordData
                                                                                                                                    ,originalItem.RecordData
                                                                                                                                   ) != 0
                )
              )
            {
                // Same positive-only rule as AddNew: a value of 0 or less leaves the licence
                // number as it was.
                if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber;
                item.UpdateDateTimeUtc = DateTime.UtcNow;
            }
            // The row is written even when nothing differs from the original.
            return orm.Update( item.RecordData
                              ,fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
                             );
        }

        /// <summary>
        /// Not an async method, so the stamp decision and any writes to the item happen before the
        /// caller receives the orm's task.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> UpdateAsync( this MatchVideo item
                                                                    ,IOrm orm
                                                                    ,System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes
                                                                    ,MatchVideo originalItem
                                                                    ,int licenceNumber
                                                                   )
        {
            // Same rule as the synchronous Update: the stamp changes only for a real difference
            // from the given original.
            if( (originalItem != null)
            &&  (new RecordDataComparer(MatchVideoMetadata.Invariant, fieldIndexes.NullableConvertAll(CastFieldIndexToInt)).Compare( item.RecordData
                                                                                                                                    ,originalItem.RecordData
                                                                                                                                   )
                                                                                                           != 0
                )
              )
            {
                if(licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber;
                item.UpdateDateTimeUtc = DateTime.UtcNow;
            }
            return orm.UpdateAsync( item.RecordData
                                   ,fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
                                  );
        }

        /// <summary>
        /// Always stamps the time; with licence 0, the item's licence number is kept.
        /// </summary>
        public static bool InsertOrUpdate(this MatchVideo item, IOrm orm)
        {
            return item.InsertOrUpdate(orm, null, 0);
        }

        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this MatchVideo item, IOrm orm)
        {
            return item.InsertOrUpdateAsync(orm, null, 0);
        }

        public static bool InsertOrUpdate(this MatchVideo item, IOrm orm, int licenceNumber)
        {
            return item.InsertOrUpdate(orm, null, licenceNumber);
        }

        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this MatchVideo item, IOrm orm, int licenceNumber)
        {
            return item.InsertOrUpdateAsync(orm, null, licenceNumber);
        }

        public static bool InsertOrUpdate(this MatchVideo item, IOrm orm, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes)
        {
            return item.InsertOrUpdate(orm, fieldIndexes, 0);
        }

        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this MatchVideo item, IOrm orm, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes)
        {
            return item.InsertOrUpdateAsync(orm, fieldIndexes, 0);
        }

        public static bool InsertOrUpdate(this MatchVideo item, IOrm orm, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes, int licenceNumber)
        {
            // Insert-or-update always refreshes the stamp, unlike Update, because no original is
            // supplied to compare with.
            if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber;
            item.UpdateDateTimeUtc = DateTime.UtcNow;
            // Returns the orm's result; whether an insert or an update happened is decided inside
            // the orm.
            return orm.InsertOrUpdate( item.RecordData
                                      ,fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
                                     );
        }

        /// <summary>
        /// Not an async method, so stamping is done before the orm task is returned.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> InsertOrUpdateAsync(this MatchVideo item, IOrm orm, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes, int licenceNumber)
        {
            if (licenceNumber > 0) item.UpdateLicenceNumber = licenceNumber;
            item.UpdateDateTimeUtc = DateTime.UtcNow;
            return orm.InsertOrUpdateAsync( item.RecordData
                                           ,fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
                                          );
        }

        /// <summary>
        /// Hands the item's record to the orm for deletion; mustSucceed is passed through
        /// unchanged.
        /// </summary>
        public static bool Delete(this MatchVideo item, IOrm orm, bool mustSucceed)
        {
            return orm.Delete(item.RecordData, mustSucceed);
        }

        public static System.Threading.Tasks.Task<bool> DeleteAsync(this MatchVideo item, IOrm orm, bool mustSucceed)
        {
            return orm.DeleteAsync(item.RecordData, mustSucceed);
        }

        /// <summary>
        /// Lets a row be deleted by its key without reading it first.
        /// </summary>
        public static bool Delete(IOrm orm, int matchId, int videoSeqNo, int angle, bool mustSucceed)
        {
            // Only the key fields are needed to delete, so a blank item carrying just the key is
            // enough.
            var item = new MatchVideo();
            item.SetKey(matchId, videoSeqNo, angle);
            return item.Delete(orm, mustSucceed);
        }

        /// <summary>
        /// Builds the keyed item synchronously, then returns the orm's task directly.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> DeleteAsync(IOrm orm, int matchId, int videoSeqNo, int angle, bool mustSucceed)
        {
            var item = new MatchVideo();
            item.SetKey(matchId, videoSeqNo, angle);
            return item.DeleteAsync(orm, mustSucceed);
        }

        /// <summary>
        /// Writes the three key parts into positions 0, 1 and 2 through the properties; Find and
        /// the static Delete both rely on it.
        /// </summary>
        public static void SetKey(this MatchVideo item, int matchId, int videoSeqNo, int angle)
        {
            item.MatchId = matchId;
            item.VideoSeqNo = videoSeqNo;
            item.Angle = angle;
        }

        /// <summary>
        /// Reads the key back in the same order SetKey writes it, so a GetKey followed by SetKey
        /// restores the item's key, as Find does on a miss.
        /// </summary>
        public static void GetKey(this MatchVideo item, out int matchId, out int videoSeqNo, out int angle)
        {
            matchId = item.MatchId;
            videoSeqNo = item.VideoSeqNo;
            angle = item.Angle;
        }

        /// <summary>
        /// Passes false for distinct.
        /// </summary>
        public static MatchVideo[] FindAll(IOrm orm, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static System.Threading.Tasks.Task<MatchVideo[]> FindAllAsync(IOrm orm, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes, string sqlCondition, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> orderByFieldIndexes, int topLimitCount)
        {
            return FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, topLimitCount, false);
        }

        public static MatchVideo[] FindAll( IOrm orm
                                           ,System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes
                                           ,string sqlCondition
                                           ,System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> orderByFieldIndexes
                                           ,int topLimitCount
                                           ,bool distinct
                                          )
        {
            // A topLimitCount and distinct flag are passed through; each returned RecordData is
            // wrapped and validated as a MatchVideo.
            return orm.ReadAll( MatchVideoMetadata.Invariant
                                    ,fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
                                    ,sqlCondition
                                    ,orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt)
                                    ,topLimitCount
                                    ,distinct
                                   )
                               .ConvertAll(MatchVideo.Create);
        }

        public async static System.Threading.Tasks.Task<MatchVideo[]> FindAllAsync( IOrm orm
                                                                                   ,System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes
                                                                                   ,string sqlCondition
                                                                                   ,System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> orderByFieldIndexes
                                                                                   ,int topLimitCount
                                                                                   ,bool distinct
                                                                                  )
        {
            // The conversion runs after the await, over the array the orm returns.
            return (await orm.ReadAllAsync( MatchVideoMetadata.Invariant
                                           ,fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
                                           ,sqlCondition
                                           ,orderByFieldIndexes.NullableConvertAll(CastFieldIndexToInt)
                                           ,topLimitCount
                                           ,distinct
                                          )
                   ).ConvertAll(MatchVideo.Create);
        }

        /// <summary>
        /// Inserts the whole list with no field list and returns the orm's int result.
        /// </summary>
        public static int InsertAll(IOrm orm, System.Collections.Generic.IList<MatchVideo> items)
        {
            return InsertAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, System.Collections.Generic.IList<MatchVideo> items)
        {
            return InsertAllAsync(orm, items, null);
        }

        public static int InsertAll(IOrm orm, System.Collections.Generic.IList<MatchVideo> items, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes)
        {
            // The batch is sent as raw records without stamping, so licence number and update time
            // are stored as each item already holds them.
            return orm.InsertAll( items.ConvertAll(GetRecordData)
                                 ,fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
                                );
        }

        public static System.Threading.Tasks.Task<int> InsertAllAsync(IOrm orm, System.Collections.Generic.IList<MatchVideo> items, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes)
        {
            return orm.InsertAllAsync( items.ConvertAll(GetRecordData)
                                      ,fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
                                     );
        }

        /// <summary>
        /// Like InsertAll, the batch update does no stamping, whereas the single-item Update may
        /// refresh the stamp.
        /// </summary>
        public static int UpdateAll(IOrm orm, System.Collections.Generic.IList<MatchVideo> items)
        {
            return UpdateAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, System.Collections.Generic.IList<MatchVideo> items)
        {
            return UpdateAllAsync(orm, items, null);
        }

        /// <summary>
        /// The list is mapped item by item to the live RecordData objects, so the orm sees each
        /// item's values as they stand at call time.
        /// </summary>
        public static int UpdateAll(IOrm orm, System.Collections.Generic.IList<MatchVideo> items, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes)
        {
            return orm.UpdateAll( items.ConvertAll(GetRecordData)
                                 ,fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
                                );
        }

        public static System.Threading.Tasks.Task<int> UpdateAllAsync(IOrm orm, System.Collections.Generic.IList<MatchVideo> items, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes)
        {
            return orm.UpdateAllAsync( items.ConvertAll(GetRecordData)
                                      ,fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
                                     );
        }

        /// <summary>
        /// Unlike the single-item InsertOrUpdate, which always stamps the time, this batch form
        /// leaves each item's licence number and update time untouched.
        /// </summary>
        public static int InsertOrUpdateAll(IOrm orm, System.Collections.Generic.IList<MatchVideo> items)
        {
            return InsertOrUpdateAll(orm, items, null);
        }

        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, System.Collections.Generic.IList<MatchVideo> items)
        {
            return InsertOrUpdateAllAsync(orm, items, null);
        }

        public static int InsertOrUpdateAll(IOrm orm, System.Collections.Generic.IList<MatchVideo> items, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAll( items.ConvertAll(GetRecordData)
                                         ,fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
                                        );
        }

        public static System.Threading.Tasks.Task<int> InsertOrUpdateAllAsync(IOrm orm, System.Collections.Generic.IList<MatchVideo> items, System.Collections.Generic.IEnumerable<MatchVideoFieldIndex> fieldIndexes)
        {
            return orm.InsertOrUpdateAllAsync( items.ConvertAll(GetRecordData)
                                              ,fieldIndexes.NullableConvertAll(CastFieldIndexToInt)
                                             );
        }

        /// <summary>
        /// Passes each item's record to the orm; unlike the single Delete, this form takes no
        /// mustSucceed flag.
        /// </summary>
        public static int DeleteAll(IOrm orm, System.Collections.Generic.IList<MatchVideo> items)
        {
            return orm.DeleteAll(items.ConvertAll(GetRecordData));
        }

        public static System.Threading.Tasks.Task<int> DeleteAllAsync(IOrm orm, System.Collections.Generic.IList<MatchVideo> items)
        {
            return orm.DeleteAllAsync(items.ConvertAll(GetRecordData));
        }

        /// <summary>
        /// This cast is the only mapping from the field-index enum to record positions, so the
        /// enum's values must equal the array positions in GetInvariantFieldMetadata.
        /// </summary>
        static int CastFieldIndexToInt(MatchVideoFieldIndex index)
        {
            return (int)index;
        }

        /// <summary>
        /// Returns the wrapped record itself, not a copy; the batch methods pass these straight to
        /// the orm.
        /// </summary>
        static RecordData GetRecordData(MatchVideo item)
        {
            return item.RecordData;
        }
    }

    /// <summary>
    /// Provides a stonger abstraction for use in any mode (but intended for use within DalneTorTown)
    /// </summary>
    public sealed class MatchVideo
    {
        /// <summary>
        /// The single record behind every property; RecordData exposes this same object, so a write
        /// through either one is visible through the other.
        /// </summary>
        readonly RecordData _data;
        /// <summary>
        /// Creates a blank record laid out by the table's invariant metadata.
        /// </summary>
        public MatchVideo()
        {
            _data = new RecordData(MatchVideoMetadata.Invariant);
        }

        /// <summary>
        /// The given record is kept as it is, not copied, so the caller and this wrapper share it.
        /// </summary>
        public MatchVideo(RecordData data)
        {
            // Rejects a record built for another table's layout before it can be read through
            // these typed accessors.
            Utilities.ValidateRecordData(data, MatchVideoMetadata.Invariant);
            _data = data;
        }

        /// <summary>
        /// Method-group form of the constructor, used by ConvertAll in FindAll and FindAllAsync to
        /// wrap each record read.
        /// </summary>
        public static MatchVideo Create(RecordData data)
        {
            return new MatchVideo(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        public MatchVideo Clone()
        {
            // The record is cloned, so changes to the copy do not affect this item.
            return Create(_data.Clone());
        }

        // Match the order of the lines in Database Designer
        public int MatchId
        {
            // Each index below is the field's position in the invariant field list, fldMatch being
            // 0.
            get { return _data.GetInt32(0); }
            // The setter writes position 0, the first key part and the match reference that the
            // foreign key to tblMatch covers.
            set { _data.SetInt32(0, value); }
        }

        /// <summary>
        /// Second key part, at position 1, alongside MatchId and Angle.
        /// </summary>
        public int VideoSeqNo
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        /// <summary>
        /// Third key part, at position 2; SetKey and GetKey treat this and the two properties above
        /// as the key.
        /// </summary>
        public int Angle
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        /// <summary>
        /// Position 3, the only string field in the layout.
        /// </summary>
        public string Filename
        {
            get { return _data.GetString(3); }
            set { _data.SetString(3, value); }
        }

        /// <summary>
        /// Position 4, an int.
        /// </summary>
        public int Offset
        {
            get { return _data.GetInt32(4); }
            set { _data.SetInt32(4, value); }
        }

        /// <summary>
        /// Position 5, the only Boolean field in the layout.
        /// </summary>
        public bool Exists
        {
            get { return _data.GetBoolean(5); }
            set { _data.SetBoolean(5, value); }
        }

        /// <summary>
        /// Position 6; AddNew and InsertOrUpdate set it to DateTime.UtcNow before writing, and
        /// Update does so only when the item differs from a given original.
        /// </summary>
        public DateTime UpdateDateTimeUtc
        {
            get { return _data.GetDateTime(6); }
            set { _data.SetDateTime(6, value); }
        }

        /// <summary>
        /// Position 7; the single-item ORM methods overwrite it only with a positive licence
        /// number, and the batch methods never touch it.
        /// </summary>
        public int UpdateLicenceNumber
        {
            get { return _data.GetInt32(7); }
            set { _data.SetInt32(7, value); }
        }
    }
}
