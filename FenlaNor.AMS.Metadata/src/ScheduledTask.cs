/*
 * A typed wrapper over a positional RecordData row for the tblScheduledTask table, paired with the
 * static metadata that describes that row. ScheduledTaskMetadata builds the field list, primary
 * key and foreign keys once, in static initializers. ScheduledTask creates or validates its
 * RecordData against that Invariant metadata. Each property reads or writes one field by its
 * position in GetFields, so the accessor indexes and the order of the field entries must stay in
 * step.
 */
using System;

using DalneTor;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata {

    public sealed class ScheduledTask {
        /// <summary>
        /// The only state: every property reads and writes this one RecordData by position.
        /// </summary>
        readonly RecordData _data;

        /// <summary>
        /// Builds an empty record shaped by ScheduledTaskMetadata.Invariant.
        /// </summary>
        public ScheduledTask() {
            _data = new RecordData( ScheduledTaskMetadata.Invariant );
        }
        /// <summary>
        /// Wraps a caller-supplied record after checking it against the invariant metadata; the
        /// instance is stored as given, so changes through either reference affect the same data.
        /// </summary>
        public ScheduledTask( RecordData data ) {
            Utilities.ValidateRecordData(data,  ScheduledTaskMetadata.Invariant );
            _data = data;
        }
        public static ScheduledTask Create(RecordData data ) {
            return new ScheduledTask( data );
        }
        public RecordData RecordData { get { return _data; } }
        /// <summary>
        /// Goes through Create, so the cloned data is validated like any other external record.
        /// </summary>
        public ScheduledTask Clone() { return Create(_data.Clone()); }
        public int ScheduledTaskId {
            get { return _data.GetInt32( 0 ); }
            set { _data.SetInt32( 0, value ); }
        }
        public String Name {
            get { return _data.GetString( 1 ); }
            set { _data.SetString( 1, value ); }
        }
        public int Creator {
            get { return _data.GetInt32( 2 ); }
            set { _data.SetInt32( 2, value ); }
        }
        public int ModifiedBy {
            get { return _data.GetInt32( 3 ); }
            set { _data.SetInt32( 3, value ); }
        }
        public DateTime DateCreatedUTC {
            get { return _data.GetDateTime( 4 ); }
            set { _data.SetDateTime( 4, value ); }
        }
        public DateTime DateModifedUtc {
            get { return _data.GetDateTime( 5 ); }
            set { _data.SetDateTime( 5, value ); }
        }
        public DateTime StartDateUtc {
            get { return _data.GetDateTime( 6 ); }
            set { _data.SetDateTime( 6, value ); }
        }
        /// <summary>
        /// Position 18 is fldRecipientUtcOffset, the nineteenth entry in GetFields, even though
        /// this property is declared between positions 6 and 7.
        /// </summary>
        public Double RecipientUtcOffset {
            get { return _data.GetDouble( 18 ); }
            set { _data.SetDouble( 18, value ); }
        }
        public String CreatorTimeZoneDescription {
            get { return _data.GetString( 7 ); }
            set { _data.SetString( 7, value ); }
        }
        public int EveryCount {
            get { return _data.GetInt32( 8 ); }
            set { _data.SetInt32( 8, value ); }
        }
        /// <summary>
        /// Stored as an int at position 9; casting back to the enum does not check that the stored
        /// number is a defined member.
        /// </summary>
        public ScheduledTaskEveryCountUnit EveryCountUnit {
            get { return (ScheduledTaskEveryCountUnit)_data.GetInt32( 9 ); }
            set { _data.SetInt32( 9, (int)value ); }
        }
        public DateTime DateNextScheduledUtc {
            get { return _data.GetDateTime( 10 ); }
            set { _data.SetDateTime( 10, value ); }
        }
        public bool UsePrimaryEmail {
            get { return _data.GetBoolean( 11 ); }
            set { _data.SetBoolean( 11, value ); }
        }
        public bool UseSecondaryEmail {
            get { return _data.GetBoolean( 12 ); }
            set { _data.SetBoolean( 12, value ); }
        }
        public bool UsePushNotifications {
            get { return _data.GetBoolean( 13 ); }
            set { _data.SetBoolean( 13, value ); }
        }
        public bool IsActive {
            get { return _data.GetBoolean( 14 ); }
            set { _data.SetBoolean( 14, value ); }
        }
        public DateTime EndDateUtc {
            get { return _data.GetDateTime( 15 ); }
            set { _data.SetDateTime( 15, value ); }
        }
        public DateTime DateLastRunStartedUtc {
            get { return _data.GetDateTime( 16 ); }
            set { _data.SetDateTime( 16, value ); }
        }
        public int ElapsedMillisecs {
            get { return _data.GetInt32( 17 ); }
            set { _data.SetInt32( 17, value ); }
        }
        public bool TryCombine {
            get { return _data.GetBoolean( 19 ); }
            set { _data.SetBoolean( 19, value ); }
        }
        /// <summary>
        /// Position 20 is the last entry in GetFields, so the valid positions run from 0 to 20.
        /// </summary>
        public int TryCombineBreakdownType {
            get { return _data.GetInt32( 20 ); }
            set { _data.SetInt32( 20, value ); }
        }
    }

    public static class ScheduledTaskMetadata {
        public const string TableName = "tblScheduledTask";

        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }

        public static RecordMetadata Instance { get { return _instance; } }

        /// <summary>
        /// Gathers table name, fields, key, foreign keys and indexes into one
        /// RecordInvariantMetadata; it runs once, from the static field initializer below.
        /// </summary>
        static RecordInvariantMetadata GetInvariantMetadata() {
            return new RecordInvariantMetadata(
                TableName,
                GetFields(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes()
            );
        }

        /// <summary>
        /// Array order is the position scheme: entry n is read by the ScheduledTask accessor that
        /// uses index n, so inserting or reordering entries shifts every later property.
        /// </summary>
        static FieldInvariantMetadata[] GetFields() {
            return new[] {
                new FieldInvariantMetadata("fldId", FP.UnknownId), // int32
                new FieldInvariantMetadata("fldName", "", 255), // string
                new FieldInvariantMetadata("fldCreator", FP.UnknownId), // int32
                new FieldInvariantMetadata("fldModifiedBy", FP.UnknownId), // int32
                new FieldInvariantMetadata("fldDateCreatedUTC", FP.UnknownDate), // DateTime UTC
                new FieldInvariantMetadata("fldDateModifiedUtc", FP.UnknownDate), // DateTime UTC
                new FieldInvariantMetadata("fldStartDate", FP.UnknownDate), // DateTime UTC
                new FieldInvariantMetadata("fldCreatorTimeZoneDescription", "GMT", 12), // string
                new FieldInvariantMetadata("fldEveryCount", 1), // int32
                new FieldInvariantMetadata("fldEveryCountUnit", FP.UnknownId), // int32
                new FieldInvariantMetadata("fldDateNextScheduledUTC", FP.UnknownDate), // DateTime UTC
                new FieldInvariantMetadata("fldUsePrimaryEmail", true), // bool
                new FieldInvariantMetadata("fldUseSecondaryEmail", false), // bool
                new FieldInvariantMetadata("fldUsePushNotifications", false), // bool
                new FieldInvariantMetadata("fldIsActive", true), // bool
                new FieldInvariantMetadata("fldEndDateUtc", FP.UnknownDate), // DateTime UTC
                new FieldInvariantMetadata("fldDateLastRunStartedUtc", FP.UnknownDate), // DateTime UTC
                new FieldInvariantMetadata("fldElapsedMillisecs", 0), // int
                new FieldInvariantMetadata("fldRecipientUtcOffset", 10.0), // double
                new FieldInvariantMetadata("fldTryCombine", false), // bool
                new FieldInvariantMetadata("fldTryCombineBreakdownType", -1), // int
            };
        }

        static RecordPrimaryKey GetPrimaryKey() {
            return new RecordPrimaryKey(
                1
            );
        }

        /// <summary>
        /// Returns null, so no index list is passed to the metadata.
        /// </summary>
        static RecordIndex[] GetIndexes() {
            return null;
        }

        /// <summary>
        /// Positions 2 (creator) and 3 (modified by) each refer to tblPerson through fldPerson.
        /// Both entries share one ignore-value array.
        /// </summary>
        static RecordForeignKey[] GetForeignKeys() {
            // FP.UnknownId is also the value given to fldCreator and fldModifiedBy in GetFields,
            // so the ignore-value list holds the value that those two positions start with.
            int[] ignoreValues = new[] {
                FP.UnknownId, // int
            };
            return new[] {
                new RecordForeignKey(
                    new RecordForeignKeyField(2, "fldPerson", ignoreValues),
                    "tblPerson"
                ),
                new RecordForeignKey(
                    new RecordForeignKeyField(3, "fldPerson", ignoreValues),
                    "tblPerson"
                ),
            };
        }

        /// <summary>
        /// Static initializers run in textual order, so this one must stay above _instance, which
        /// reads it; swapped, _instance would be built from null.
        /// </summary>
        static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        /// <summary>
        /// Wraps the same invariant object, so Instance and Invariant describe the same fields.
        /// </summary>
        static readonly RecordMetadata _instance = new RecordMetadata( _invariantInstance );
    }
} // namespace FenlaNor.AMS.Metadata
