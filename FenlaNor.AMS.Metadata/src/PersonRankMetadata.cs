/*
 * Builds the fixed table description for tblPersonRank once, when the class is first used. It
 * defines ten fields with their default values, a primary key, three foreign keys and no index
 * array. Instance wraps the shared invariant description in a RecordMetadata, and PersonRank
 * builds and checks its RecordData against Invariant.
 */
#region Using Directives

using System;

using DalneTor.Core;
using DalneTor.Metadata;

using FenlaNor.AMS.Core;

#endregion Using Directives

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Manages rank of people at various positions in the depth chart.
    /// </summary>
    public static class PersonRankMetadata
    {
        /// <summary>
        /// The table name is passed as the first argument to RecordInvariantMetadata.
        /// </summary>
        public  const String TableName = "tblPersonRank";

        /// <summary>
        /// Static field initializers run in the order they are written, so this line must stay
        /// above _instance. Otherwise _instance would receive null.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance  = GetInvariantMetadata();
        private static readonly RecordMetadata          _instance           = new RecordMetadata( _invariantInstance );

        public   static RecordInvariantMetadata Invariant     { get { return _invariantInstance; } }
        public   static RecordMetadata          Instance      { get { return _instance; } }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata( TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes() );
        }

        private static FieldInvariantMetadata[] GetFields()
        {
            // The position of each field in this array is the index PersonRank's properties use.
            // For example, PersonRankId reads GetInt32(0), which is fldPersonRank, and Status
            // reads GetInt32(9), which is fldStatus.
            FieldInvariantMetadata[] fields = new FieldInvariantMetadata[10];

            fields[0] = new FieldInvariantMetadata( "fldPersonRank", FP.UnknownId );
            fields[1] = new FieldInvariantMetadata( "fldDepthChart", FP.UnknownId );
            fields[2] = new FieldInvariantMetadata( "fldRankArea", FP.UnknownId );
            fields[3] = new FieldInvariantMetadata( "fldSkill", FP.UnknownId );
            // fldRank defaults to 0, while most id fields default to FP.UnknownId.
            fields[4] = new FieldInvariantMetadata( "fldRank", 0 );
            fields[5] = new FieldInvariantMetadata( "fldPerson", FP.UnknownId );
            fields[6] = new FieldInvariantMetadata( "fldComment", "", 0 );
            fields[7] = new FieldInvariantMetadata( "fldRanker", FP.UnknownId );
            fields[8] = new FieldInvariantMetadata( "fldDateRanked", FP.UnknownDate );
            // fldStatus defaults to 1.
            fields[9] = new FieldInvariantMetadata( "fldStatus", 1 );

            return fields;
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey( 1 );
        }

        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // Field 5 (fldPerson) and field 7 (fldRanker) both refer to fldPerson in tblPerson,
            // and field 1 refers to tblDepthChart. Each index must match the position of that
            // field in GetFields.
            return new RecordForeignKey[]
            {
                new RecordForeignKey( new RecordForeignKeyField(      5 /* fldPerson */, "fldPerson", new Int32[]{-1} ), "tblPerson" ),
                new RecordForeignKey( new RecordForeignKeyField(      7 /* fldRanker */, "fldPerson" ), "tblPerson" ),
                new RecordForeignKey( new RecordForeignKeyField(      1 /* fldDepthChart */, "fldDepthChart" ), "tblDepthChart" ),
            };
        }
    }
}
