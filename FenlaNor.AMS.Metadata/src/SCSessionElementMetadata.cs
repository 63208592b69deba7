/*
 * Describes the tblSCSessionElement table to the DalneTor metadata layer: each column's name and
 * default value (plus a length for strings), a primary key, one index and three foreign keys.
 * GetInvariantMetadata builds these pieces into one RecordInvariantMetadata during static
 * initialization, and a RecordMetadata is then made from that same object. Callers reach the two
 * through the Invariant and Instance properties; SCSessionElementOrm.FindAll, for example, passes
 * Invariant to orm.ReadAll. The key, index and foreign keys refer to fields only by position in
 * the field array, so a change to the field list must be checked against each of them.
 */
using DalneTor.Metadata;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Table description for tblSCSessionElement. Field positions here are the indexes used by the
    /// typed record, the field-index enum and the key and foreign-key definitions below, so fields
    /// must not be reordered.
    /// </summary>
    public static class SCSessionElementMetadata
    {
        /// <summary>
        /// Returns the same object on every read, namely the one built by GetInvariantMetadata.
        /// This is what FindAll and FindAllAsync hand to the orm, so the orm takes the table name,
        /// fields and keys from this object.
        /// </summary>
        public static RecordInvariantMetadata Invariant
        {
            // The backing field is assigned by the static field initializers, which C# runs no
            // later than this read, so callers never see it unset. If GetInvariantMetadata threw,
            // every later use of the class would throw TypeInitializationException instead.
            get { return _invariantInstance; }
        }

        /// <summary>
        /// Gives the RecordMetadata that was built from the same invariant object Invariant
        /// returns, so both properties describe one table layout.
        /// </summary>
        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Static initializers run in textual order. This one must come before _instance, which
        /// reads it; if the two were swapped, _instance would be built from a null invariant.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        /// <summary>
        /// Receives the already built _invariantInstance rather than calling GetInvariantMetadata
        /// again, so the field, key and index arrays are built only once per process.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

        /// <summary>
        /// A const is fixed at compile time and does not depend on static initializer order, so
        /// GetInvariantMetadata can use it safely during type initialization.
        /// </summary>
        public const string TableName = "tblSCSessionElement";

        /// <summary>
        /// Built once per process when the type is first touched. Every record of this table shares
        /// the result.
        /// </summary>
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            // Arguments go in the order table name, fields, primary key, foreign keys, indexes.
            // The helpers share no state and each builds a fresh array, so the order of these
            // calls does not change the result. An exception in any helper fails type
            // initialization, as the property comments above describe.
            return new RecordInvariantMetadata(
                TableName,
                GetFields(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes());
       }

        /// <summary>
        /// Order is significant: position 0 is fldSessionElementId, 1 is fldSessionId, 3 is
        /// fldCreatedById and 4 is fldUpdatedById. The foreign keys below refer to those positions
        /// by number. A string field's third argument is its length; several fields pass 0 there.
        /// </summary>
        private static FieldInvariantMetadata[] GetFields()
        {
            // The C# compiler picks the constructor overload from the type of the second argument,
            // the default value. Ids default to FP.UnknownId and dates to FP.UnknownDate. Integer
            // fields default to 0 and floating-point fields to 0.0, and fldSkiTourSession defaults
            // to false. Each string defaults to "" and also passes a length. A field added
            // anywhere but the end shifts every later position. That breaks the key, index and
            // foreign-key numbers here and the values of SCSessionElementFieldIndex, which
            // CastFieldIndexToInt uses directly as positions.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldSessionElementId", FP.UnknownId),
                new FieldInvariantMetadata("fldSessionId", FP.UnknownId),
                new FieldInvariantMetadata("fldName", "", 530),
                new FieldInvariantMetadata("fldCreatedById", FP.UnknownId),
                new FieldInvariantMetadata("fldUpdatedById", FP.UnknownId),
                new FieldInvariantMetadata("fldDateCreated", DalneTor.Core.FP.UnknownDate),
                new FieldInvariantMetadata("fldDateUpdated", DalneTor.Core.FP.UnknownDate),
                new FieldInvariantMetadata("fldDescription", "", 0),
                new FieldInvariantMetadata("fldSets", 0),
                new FieldInvariantMetadata("fldTime", 0.0),
                new FieldInvariantMetadata("fldRecoveryTime", 0),
                new FieldInvariantMetadata("fldTempo", "", 40),
                new FieldInvariantMetadata("fldIntensity", "", 0),
                new FieldInvariantMetadata("fldReps1", 0),
                new FieldInvariantMetadata("fldReps2", 0),
                new FieldInvariantMetadata("fldReps3", 0),
                new FieldInvariantMetadata("fldReps4", 0),
                new FieldInvariantMetadata("fldReps5", 0),
                new FieldInvariantMetadata("fldLoad", 0.0),
                new FieldInvariantMetadata("fldDistance", 0.0),
                new FieldInvariantMetadata("fldSuperSetText", "", 40),
                new FieldInvariantMetadata("fldReps1Text", "", 40),
                new FieldInvariantMetadata("fldReps2Text", "", 40),
                new FieldInvariantMetadata("fldReps3Text", "", 40),
                new FieldInvariantMetadata("fldReps4Text", "", 40),
                new FieldInvariantMetadata("fldReps5Text", "", 40),
                new FieldInvariantMetadata("fldLoadText", "", 40),
                new FieldInvariantMetadata("fldTimeText", "", 40),
                new FieldInvariantMetadata("fldSortOrder", 0),
                new FieldInvariantMetadata("fldRecoveryTimeText", "", 0),
                new FieldInvariantMetadata("fldDistanceText", "", 40),
                new FieldInvariantMetadata("fldUrl", "", 0),
                new FieldInvariantMetadata("fldLoad2", 0.0),
                new FieldInvariantMetadata("fldLoad3", 0.0),
                new FieldInvariantMetadata("fldLoad4", 0.0),
                new FieldInvariantMetadata("fldLoad5", 0.0),
                new FieldInvariantMetadata("fldLoad2Text", "", 40),
                new FieldInvariantMetadata("fldLoad3Text", "", 40),
                new FieldInvariantMetadata("fldLoad4Text", "", 40),
                new FieldInvariantMetadata("fldLoad5Text", "", 40),
                new FieldInvariantMetadata("fldLoading1", 0.0),
                new FieldInvariantMetadata("fldLoading2", 0.0),
                new FieldInvariantMetadata("fldLoading3", 0.0),
                new FieldInvariantMetadata("fldLoading4", 0.0),
                new FieldInvariantMetadata("fldLoading5", 0.0),
                new FieldInvariantMetadata("fldExerciseLinkId", 0),
                new FieldInvariantMetadata("fldTime2", 0.0),
                new FieldInvariantMetadata("fldTime3", 0.0),
                new FieldInvariantMetadata("fldTime4", 0.0),
                new FieldInvariantMetadata("fldTime5", 0.0),
                new FieldInvariantMetadata("fldTime2Text", "", 40),
                new FieldInvariantMetadata("fldTime3Text", "", 40),
                new FieldInvariantMetadata("fldTime4Text", "", 40),
                new FieldInvariantMetadata("fldTime5Text", "", 40),
                new FieldInvariantMetadata("fldDistance2", 0.0),
                new FieldInvariantMetadata("fldDistance3", 0.0),
                new FieldInvariantMetadata("fldDistance4", 0.0),
                new FieldInvariantMetadata("fldDistance5", 0.0),
                new FieldInvariantMetadata("fldDistance2Text", "", 40),
                new FieldInvariantMetadata("fldDistance3Text", "", 40),
                new FieldInvariantMetadata("fldDistance4Text", "", 40),
                new FieldInvariantMetadata("fldDistance5Text", "", 40),
                new FieldInvariantMetadata("fldMaxRecurrenceCount", "", 0),
                new FieldInvariantMetadata("fldSkiTourSession", false),
                new FieldInvariantMetadata("fldClimbingRoutCategory", "", 0),
                new FieldInvariantMetadata("fldClimbingRoutDifficulty", "", 0),
                new FieldInvariantMetadata("fldClimbingWay", 0),
                new FieldInvariantMetadata("fldSportType", "", 0),
                new FieldInvariantMetadata("fldFactRBHSum", "", 0),
                new FieldInvariantMetadata("fldPlanRBHSum", "", 0),
                new FieldInvariantMetadata("fldFactLBHSum", "", 0),
                new FieldInvariantMetadata("fldPlanLBHSum", "", 0),
                new FieldInvariantMetadata("fldExerciseFieldIndex", 0),
                new FieldInvariantMetadata("fldCompleteExercise", "", 0),
                new FieldInvariantMetadata("fldCommonInfo", "", 0),
                new FieldInvariantMetadata("fldFactWorkTimePerRecurrence", "", 0),
                new FieldInvariantMetadata("fldFactWorkTimeOnWay", "", 0),
                new FieldInvariantMetadata("fldFactWaitingTimeOnWay", "", 0),
                new FieldInvariantMetadata("fldPlanWorkTimePerRecurrence", "", 0),
                new FieldInvariantMetadata("fldPlanWorkTimeOnWay", "", 0),
                new FieldInvariantMetadata("fldPlanWaitingTimeOnWay", "", 0),
                new FieldInvariantMetadata("fldInstalmentFactLoadTotalWork", "", 0),
                new FieldInvariantMetadata("fldInstalmentFactLoadX1", "", 0),
                new FieldInvariantMetadata("fldInstalmentFactLoadX2", "", 0),
                new FieldInvariantMetadata("fldInstalmentFactLoadX3", "", 0),
                new FieldInvariantMetadata("fldInstalmentFactLoadReps", "", 0),
                new FieldInvariantMetadata("fldInstalmentPlanLoadTotalWork", "", 0),
                new FieldInvariantMetadata("fldInstalmentPlanLoadX1", "", 0),
                new FieldInvariantMetadata("fldInstalmentPlanLoadX2", "", 0),
                new FieldInvariantMetadata("fldInstalmentPlanLoadX3", "", 0),
                new FieldInvariantMetadata("fldInstalmentPlanLoadReps", "", 0),
                new FieldInvariantMetadata("fldInstalmentPlanSpeedTotal", 0.0),
                new FieldInvariantMetadata("fldInstalmentPlanSpeedX1", 0.0),
                new FieldInvariantMetadata("fldInstalmentPlanSpeedX2", 0.0),
                new FieldInvariantMetadata("fldInstalmentPlanSpeedX3", 0.0),
                new FieldInvariantMetadata("fldInstalmentPlanSpeedReps", 0.0),
                new FieldInvariantMetadata("fldInstalmentFactSpeedTotal", 0.0),
                new FieldInvariantMetadata("fldInstalmentFactSpeedX1", 0.0),
                new FieldInvariantMetadata("fldInstalmentFactSpeedX2", 0.0),
                new FieldInvariantMetadata("fldInstalmentFactSpeedX3", 0.0),
                new FieldInvariantMetadata("fldInstalmentFactSpeedReps", 0.0),
                new FieldInvariantMetadata("fldInstalmentPlanDistanceTotal", 0.0),
                new FieldInvariantMetadata("fldInstalmentPlanDistanceX1", 0.0),
                new FieldInvariantMetadata("fldInstalmentPlanDistanceX2", 0.0),
                new FieldInvariantMetadata("fldInstalmentPlanDistanceX3", 0.0),
                new FieldInvariantMetadata("fldInstalmentPlanDistanceReps", 0.0),
                new FieldInvariantMetadata("fldInstalmentFactDistanceTotal", 0.0),
                new FieldInvariantMetadata("fldInstalmentFactDistanceX1", 0.0),
                new FieldInvariantMetadata("fldInstalmentFactDistanceX2", 0.0),
                new FieldInvariantMetadata("fldInstalmentFactDistanceX3", 0.0),
                new FieldInvariantMetadata("fldInstalmentFactDistanceReps", 0.0),
                new FieldInvariantMetadata("fldInstalmentPlanTimeTotal", 0.0),
                new FieldInvariantMetadata("fldInstalmentPlanTimeX1", 0.0),
                new FieldInvariantMetadata("fldInstalmentPlanTimeX2", 0.0),
                new FieldInvariantMetadata("fldInstalmentPlanTimeX3", 0.0),
                new FieldInvariantMetadata("fldInstalmentPlanTimeReps", 0.0),
                new FieldInvariantMetadata("fldSet1555555", 0.0),
                new FieldInvariantMetadata("fldSet2555555", 0.0),
                new FieldInvariantMetadata("fldSet3555555", 0.0),
                new FieldInvariantMetadata("fldSet4555555", 0.0),
                new FieldInvariantMetadata("fldSet5555555", 0.0),
                new FieldInvariantMetadata("fldSet1LoadingWeight", 0.0),
                new FieldInvariantMetadata("fldSet2LoadingWeight", 0.0),
                new FieldInvariantMetadata("fldSet3LoadingWeight", 0.0),
                new FieldInvariantMetadata("fldSet4LoadingWeight", 0.0),
                new FieldInvariantMetadata("fldSet5LoadingWeight", 0.0),
                new FieldInvariantMetadata("fldSet1LoadingWeightLIAmount", 0.0),
                new FieldInvariantMetadata("fldSet2LoadingWeightLIAmount", 0.0),
                new FieldInvariantMetadata("fldSet3LoadingWeightLIAmount", 0.0),
                new FieldInvariantMetadata("fldSet4LoadingWeightLIAmount", 0.0),
                new FieldInvariantMetadata("fldSet5LoadingWeightLIAmount", 0.0),
            };
        }

        /// <summary>
        /// Built with the single argument 1, and it must stay in step with the field layout above.
        /// </summary>
        private static RecordPrimaryKey GetPrimaryKey()
        {
            // Find and Delete in SCSessionElementOrm pick out a row only by setting
            // SessionElementId before calling the orm. Whatever this key argument describes has to
            // agree with that property, and a change here calls for matching changes to SetKey and
            // GetKey.
            return new RecordPrimaryKey(1);
        }

        /// <summary>
        /// One index, built from the array { 1 }; position 1 in the field list is fldSessionId.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            // The constructor takes an array, so one RecordIndex can span several fields, and each
            // further element of the outer array declares one more index. If fldSessionId ever
            // moved, this 1 would have to move with it.
            return new RecordIndex[]
            {
                new RecordIndex(new int[] { 1 }),
            };
        }

        /// <summary>
        /// Each foreign key names a field by position and by the column name in the referenced
        /// table. Positions 3 and 4 (created-by and updated-by) both point at fldPerson in
        /// tblPerson. Position 1 links each element to its parent in tblSCSession.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            // Three keys appear in this order: the parent session at position 1, the creator at
            // position 3 and the updater at position 4. Only the updater entry passes a third
            // argument, an int array holding FP.UnknownId, which is also the default that
            // GetFields gives field 4. What RecordForeignKeyField does with that array is decided
            // inside that type. The creator entry has no such array, so the two person links are
            // not declared the same way, and SCSessionGroupMetadata repeats the same pair.
            return new RecordForeignKey[] 
            {
                new RecordForeignKey(
                    new RecordForeignKeyField(1, "fldSessionId"),
                    "tblSCSession"),
                new RecordForeignKey(
                    new RecordForeignKeyField(3, "fldPerson"),
                    "tblPerson"),
                new RecordForeignKey(
                    new RecordForeignKeyField(
                        4,
                        "fldPerson",
                        new int[] { FP.UnknownId }),
                    "tblPerson"),
           };
        }
    }
}
