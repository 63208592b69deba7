/*
 * Builds, once when the type is first initialized, the description of the tblSCExercise table that
 * SCExerciseOrm hands to the orm. The description has 83 named fields with defaults, a primary
 * key, and null for both foreign keys and indexes. Static field initializers call
 * GetInvariantMetadata, which gathers the table name and the four builder results into one
 * RecordInvariantMetadata. A RecordMetadata is then built around that same object. Both objects
 * are exposed through read-only properties, so every caller shares one instance of each.
 */
using DalneTor;
using DalneTor.Metadata;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
    /// <inheritdoc cref="SCExerciseMetadata" />
    public static class SCExerciseMetadata
    {
        /// <summary>Table name</summary>
        public const string TableName = "tblSCExercise";

        /// <summary>Invariant metadata for database table/record and fields</summary>
        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }

        /// <summary>Metadata for database table/record and fields</summary>
        public static RecordMetadata Instance { get { return _instance; } }

        /// <summary>
        /// Static initializers run in textual order, so this field must stay above _instance; if it
        /// were moved below, _instance would be built from a still-null reference. The runtime runs
        /// type initialization once, so GetInvariantMetadata is not repeated per caller.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        /// <summary>
        /// Wraps the very object held by _invariantInstance rather than building a second one, so
        /// Invariant and Instance describe the same field array.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        /// <summary>
        /// Combines the table name with the four private builders; it is called only from the
        /// static initializer above.
        /// </summary>
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            // C# evaluates these arguments left to right, so the builders run in the order listed;
            // none reads another's result, and each result is passed positionally as name, fields,
            // primary key, foreign keys, indexes.
            return new RecordInvariantMetadata(
                    TableName,
                    GetFields(),
                    GetPrimaryKey(),
                    GetForeignKeys(),
                    GetIndexes());
        }

        /// <summary>
        /// Each entry pairs a column name with a default value, and the constructor overload is
        /// chosen by that default's type: FP.UnknownId, FP.UnknownDate, a bare int, a string
        /// together with an integer, and false each select their own overload.
        /// </summary>
        private static FieldInvariantMetadata[] GetFields()
        {
            // Records built from metadata like this are addressed by position: the tag record's
            // properties read the data slot equal to their field's zero-based place in its array,
            // ExerciseTagId at slot 0. The ..NN.. markers count from 1, one above that place, and
            // a field inserted mid-array shifts every later position. Heading defaults also run
            // one above their suffix: fldStep0Heading defaults to "Step 1" and fldStep9Heading to
            // "Step 10". Video names and video-url names instead share their suffix, so
            // fldVideoName1 defaults to "Video 1".
            return new FieldInvariantMetadata[]
            {
                /* ..01.. */ new FieldInvariantMetadata("fldExerciseId", FP.UnknownId),
                /* ..02.. */ new FieldInvariantMetadata("fldTitle", "", 80),
                /* ..03.. */ new FieldInvariantMetadata("fldSummaryImageId", FP.UnknownId),
                /* ..04.. */ new FieldInvariantMetadata("fldDescription", "", 0),
                /* ..05.. */ new FieldInvariantMetadata("fldImageId0", FP.UnknownId),
                /* ..06.. */ new FieldInvariantMetadata("fldImageId1", FP.UnknownId),
                /* ..07.. */ new FieldInvariantMetadata("fldImageId2", FP.UnknownId),
                /* ..08.. */ new FieldInvariantMetadata("fldImageId3", FP.UnknownId),
                /* ..09.. */ new FieldInvariantMetadata("fldImageId4", FP.UnknownId),
                /* ..10.. */ new FieldInvariantMetadata("fldImageId5", FP.UnknownId),
                /* ..11.. */ new FieldInvariantMetadata("fldImageId6", FP.UnknownId),
                /* ..12.. */ new FieldInvariantMetadata("fldImageId7", FP.UnknownId),
                /* ..13.. */ new FieldInvariantMetadata("fldImageId8", FP.UnknownId),
                /* ..14.. */ new FieldInvariantMetadata("fldImageId9", FP.UnknownId),
                /* ..15.. */ new FieldInvariantMetadata("fldVideoId", FP.UnknownId),
                /* ..16.. */ new FieldInvariantMetadata("fldVideoId2", FP.UnknownId),
                /* ..17.. */ new FieldInvariantMetadata("fldVideoId3", FP.UnknownId),
                /* ..18.. */ new FieldInvariantMetadata("fldVideoId4", FP.UnknownId),
                /* ..19.. */ new FieldInvariantMetadata("fldStep0", "", 0),
                /* ..20.. */ new FieldInvariantMetadata("fldStep1", "", 0),
                /* ..21.. */ new FieldInvariantMetadata("fldStep2", "", 0),
                /* ..22.. */ new FieldInvariantMetadata("fldStep3", "", 0),
                /* ..23.. */ new FieldInvariantMetadata("fldStep4", "", 0),
                /* ..24.. */ new FieldInvariantMetadata("fldStep5", "", 0),
                /* ..25.. */ new FieldInvariantMetadata("fldStep6", "", 0),
                /* ..26.. */ new FieldInvariantMetadata("fldStep7", "", 0),
                /* ..27.. */ new FieldInvariantMetadata("fldStep8", "", 0),
                /* ..28.. */ new FieldInvariantMetadata("fldStep9", "", 0),
                /* ..29.. */ new FieldInvariantMetadata("fldCreator", FP.UnknownId),
                /* ..30.. */ new FieldInvariantMetadata("fldModifiedBy", FP.UnknownId),
                /* ..31.. */ new FieldInvariantMetadata("fldDateCreatedUtc", FP.UnknownDate),
                /* ..32.. */ new FieldInvariantMetadata("fldDateModifiedUtc", FP.UnknownDate),
                /* ..33.. */ new FieldInvariantMetadata("fldThumbnailId", FP.UnknownId),
                /* ..34.. */ new FieldInvariantMetadata("fldStep0Heading", "Step 1", 20),
                /* ..35.. */ new FieldInvariantMetadata("fldStep1Heading", "Step 2", 20),
                /* ..36.. */ new FieldInvariantMetadata("fldStep2Heading", "Step 3", 20),
                /* ..37.. */ new FieldInvariantMetadata("fldStep3Heading", "Step 4", 20),
                /* ..38.. */ new FieldInvariantMetadata("fldStep4Heading", "Step 5", 20),
                /* ..39.. */ new FieldInvariantMetadata("fldStep5Heading", "Step 6", 20),
                /* ..40.. */ new FieldInvariantMetadata("fldStep6Heading", "Step 7", 20),
                /* ..41.. */ new FieldInvariantMetadata("fldStep7Heading", "Step 8", 20),
                /* ..42.. */ new FieldInvariantMetadata("fldStep8Heading", "Step 9", 20),
                /* ..43.. */ new FieldInvariantMetadata("fldStep9Heading", "Step 10", 20),
                /* ..44.. */ new FieldInvariantMetadata("fldImageMaxHeight", -1),
                /* ..45.. */ new FieldInvariantMetadata("fldImageMaxWidth", -1),
                /* ..46.. */ new FieldInvariantMetadata("fldVideoName1", "Video 1", 40),
                /* ..47.. */ new FieldInvariantMetadata("fldVideoName2", "Video 2", 40),
                /* ..48.. */ new FieldInvariantMetadata("fldVideoName3", "Video 3", 40),
                /* ..49.. */ new FieldInvariantMetadata("fldVideoName4", "Video 4", 40),
                /* ..50.. */ new FieldInvariantMetadata("fldImageTextId0", "", 100),
                /* ..51.. */ new FieldInvariantMetadata("fldImageTextId1", "", 100),
                /* ..52.. */ new FieldInvariantMetadata("fldImageTextId2", "", 100),
                /* ..53.. */ new FieldInvariantMetadata("fldImageTextId3", "", 100),
                /* ..54.. */ new FieldInvariantMetadata("fldImageTextId4", "", 100),
                /* ..55.. */ new FieldInvariantMetadata("fldImageTextId5", "", 100),
                /* ..56.. */ new FieldInvariantMetadata("fldImageTextId6", "", 100),
                /* ..57.. */ new FieldInvariantMetadata("fldImageTextId7", "", 100),
                /* ..58.. */ new FieldInvariantMetadata("fldImageTextId8", "", 100),
                /* ..59.. */ new FieldInvariantMetadata("fldImageTextId9", "", 100),
                /* ..60.. */ new FieldInvariantMetadata("fldVideoType", FP.UnknownId),
                /* ..61.. */ new FieldInvariantMetadata("fldItemDate", FP.UnknownDate),
                /* ..62.. */ new FieldInvariantMetadata("fldVideoUrl1", "", 200),
                /* ..63.. */ new FieldInvariantMetadata("fldVideoUrl2", "", 200),
                /* ..64.. */ new FieldInvariantMetadata("fldVideoUrl3", "", 200),
                /* ..65.. */ new FieldInvariantMetadata("fldVideoUrl4", "", 200),
                /* ..66.. */ new FieldInvariantMetadata("fldVideoUrlName1", "Video Url 1", 40),
                /* ..67.. */ new FieldInvariantMetadata("fldVideoUrlName2", "Video Url 2", 40),
                /* ..68.. */ new FieldInvariantMetadata("fldVideoUrlName3", "Video Url 3", 40),
                /* ..69.. */ new FieldInvariantMetadata("fldVideoUrlName4", "Video Url 4", 40),
                /* ..70.. */ new FieldInvariantMetadata("fldHasColumnSettings", false),
                /* ..71.. */ new FieldInvariantMetadata("fldShowSuperSet", false),
                /* ..72.. */ new FieldInvariantMetadata("fldShowLoad", false),
                /* ..73.. */ new FieldInvariantMetadata("fldShowExerciseDetails", false),
                /* ..74.. */ new FieldInvariantMetadata("fldShowSets", false),
                /* ..75.. */ new FieldInvariantMetadata("fldShowReps", false),
                /* ..76.. */ new FieldInvariantMetadata("fldShowDistance", false),
                /* ..77.. */ new FieldInvariantMetadata("fldShowTime", false),
                /* ..78.. */ new FieldInvariantMetadata("fldShowCustomColumn", false),
                /* ..79.. */ new FieldInvariantMetadata("fldShowTempo", false),
                /* ..80.. */ new FieldInvariantMetadata("fldShowRecoveryTime", false),
                /* ..81.. */ new FieldInvariantMetadata("fldShowUrl", false),
                /* ..82.. */ new FieldInvariantMetadata("fldShowDescription", false),
                /* ..83.. */ new FieldInvariantMetadata("fldRegionId", -1),
            };
        }

        /// <summary>
        /// SCExerciseOrm treats the single int ExerciseId as the record's key through SetKey and
        /// GetKey, and the key object is built here from one constructor argument.
        /// </summary>
        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        /// <summary>
        /// Returns null rather than an empty array, so RecordInvariantMetadata receives no index
        /// list for this table.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        /// <summary>
        /// Also null: this table declares no foreign keys, whereas the tblSCExerciseTag builder
        /// returns a one-element array.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            return null;
        }

    }
}
