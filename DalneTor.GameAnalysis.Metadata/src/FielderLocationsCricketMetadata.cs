/*
 * Describes one database table of fielder placements for each bowler and striker, for the generic
 * record layer. It gives a fixed field list, a three-field primary key, two single-column indexes
 * and two foreign keys to tblPlayer, all built once into a shared RecordInvariantMetadata. Four
 * parallel arrays map each of the eleven location slots to its fielder, angle, length and id
 * fields, so callers can loop over slots instead of naming each field. The invariant part is
 * joined with a nested singleton that supplies export rules, and the result is exposed as
 * Instance. The order of the static fields matters because Instance is built from the invariant
 * instance.
 */
using System;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class FielderLocationsCricketMetadata
    {
        public const string TableName = "tblFielderLocationsCricket";

        /// <summary>
        /// Returns the single object built during static initialization, so every caller sees the
        /// same metadata.
        /// </summary>
        public static RecordInvariantMetadata Invariant => _invariantInstance;
        /// <summary>
        /// Built once during static initialization; the helper methods below run only at this
        /// point.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        /// <summary>
        /// Assembles the table description from the helper methods, handing the fields, key,
        /// foreign keys and indexes over as named arguments.
        /// </summary>
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return
                new RecordInvariantMetadata(
                    TableName,
                    fields: GetInvariantFieldMetadata(),
                    primaryKey: GetPrimaryKey(),
                    foreignKeys: GetForeignKeys(),
                    indexes: GetIndexes()
                );
        }

        /// <summary>
        /// Fields are declared in a fixed order, and BowlerId, StrikerId and SeqNo, which SetKey
        /// and GetKey in the ORM extensions handle, match the first three entries. Each entry pairs
        /// a column name with a typed zero or empty default. The casts such as (short)0 and (byte)0
        /// matter, because without them the literal would be an int, so changing a column's type
        /// means changing its cast. fldDescription alone takes an extra argument, 60. The eleven
        /// slots repeat the same four fields, so slot n sits at array positions 4n to 4n+3, giving
        /// 48 entries in all.
        /// </summary>
        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            return 
            new[]
            {
                new FieldInvariantMetadata("fldBowlerId", 0),
                new FieldInvariantMetadata("fldStrikerId", 0),
                new FieldInvariantMetadata("fldSeqNo", (short)0),
                new FieldInvariantMetadata("fldDescription", "", 60),
                new FieldInvariantMetadata("fldLocation1FielderId", 0),
                new FieldInvariantMetadata("fldLocation1Angle", (short)0),
                new FieldInvariantMetadata("fldLocation1Length", (byte)0),
                new FieldInvariantMetadata("fldLocation1Id", (byte)0),
                new FieldInvariantMetadata("fldLocation2FielderId", 0),
                new FieldInvariantMetadata("fldLocation2Angle", (short)0),
                new FieldInvariantMetadata("fldLocation2Length", (byte)0),
                new FieldInvariantMetadata("fldLocation2Id", (byte)0),
                new FieldInvariantMetadata("fldLocation3FielderId", 0),
                new FieldInvariantMetadata("fldLocation3Angle", (short)0),
                new FieldInvariantMetadata("fldLocation3Length", (byte)0),
                new FieldInvariantMetadata("fldLocation3Id", (byte)0),
                new FieldInvariantMetadata("fldLocation4FielderId", 0),
                new FieldInvariantMetadata("fldLocation4Angle", (short)0),
                new FieldInvariantMetadata("fldLocation4Length", (byte)0),
                new FieldInvariantMetadata("fldLocation4Id", (byte)0),
                new FieldInvariantMetadata("fldLocation5FielderId", 0),
                new FieldInvariantMetadata("fldLocation5Angle", (short)0),
                new FieldInvariantMetadata("fldLocation5Length", (byte)0),
                new FieldInvariantMetadata("fldLocation5Id", (byte)0),
                new FieldInvariantMetadata("fldLocation6FielderId", 0),
                new FieldInvariantMetadata("fldLocation6Angle", (short)0),
                new FieldInvariantMetadata("fldLocation6Length", (byte)0),
                new FieldInvariantMetadata("fldLocation6Id", (byte)0),
                new FieldInvariantMetadata("fldLocation7FielderId", 0),
                new FieldInvariantMetadata("fldLocation7Angle", (short)0),
                new FieldInvariantMetadata("fldLocation7Length", (byte)0),
                new FieldInvariantMetadata("fldLocation7Id", (byte)0),
                new FieldInvariantMetadata("fldLocation8FielderId", 0),
                new FieldInvariantMetadata("fldLocation8Angle", (short)0),
                new FieldInvariantMetadata("fldLocation8Length", (byte)0),
                new FieldInvariantMetadata("fldLocation8Id", (byte)0),
                new FieldInvariantMetadata("fldLocation9FielderId", 0),
                new FieldInvariantMetadata("fldLocation9Angle", (short)0),
                new FieldInvariantMetadata("fldLocation9Length", (byte)0),
                new FieldInvariantMetadata("fldLocation9Id", (byte)0),
                new FieldInvariantMetadata("fldLocation10FielderId", 0),
                new FieldInvariantMetadata("fldLocation10Angle", (short)0),
                new FieldInvariantMetadata("fldLocation10Length", (byte)0),
                new FieldInvariantMetadata("fldLocation10Id", (byte)0),
                new FieldInvariantMetadata("fldLocation11FielderId", 0),
                new FieldInvariantMetadata("fldLocation11Angle", (short)0),
                new FieldInvariantMetadata("fldLocation11Length", (byte)0),
                new FieldInvariantMetadata("fldLocation11Id", (byte)0),
            };
        }

        /// <summary>
        /// The argument 3 lines up with the three leading fields above, which are the values the
        /// ORM extensions set and read as the record key.
        /// </summary>
        private static RecordPrimaryKey GetPrimaryKey()
        {
            return
                new RecordPrimaryKey(3);
        }

        /// <summary>
        /// Builds two separate single-field indexes, one on striker and one on bowler, rather than
        /// one combined index. Each enum value is cast to int because RecordIndex is given an int
        /// array.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            return
                new[]
                {
                    new RecordIndex(new[] {(int) FielderLocationsCricketFieldIndex.fldStrikerId }),
                    new RecordIndex(new[] {(int) FielderLocationsCricketFieldIndex.fldBowlerId })
                };
        }

        /// <summary>
        /// Both the bowler and the striker point at fldPlayer in tblPlayer, so one player table
        /// serves both roles. Each foreign key maps a single field, using the same int cast as the
        /// indexes.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            return
                new[]
                {
                    new RecordForeignKey(
                        new RecordForeignKeyField((int) FielderLocationsCricketFieldIndex.fldBowlerId,
                            "fldPlayer"),
                        "tblPlayer"),
                    new RecordForeignKey(
                        new RecordForeignKeyField((int) FielderLocationsCricketFieldIndex.fldStrikerId,
                            "fldPlayer"),
                        "tblPlayer")
                };
        }

        /// <summary>
        /// Element i names the fielder field of location i+1. It lines up by position with the
        /// angle, length and id arrays below, so the same i across all four arrays gives one
        /// location's full data. All four arrays must keep eleven entries in slot order for that
        /// pairing to hold.
        /// </summary>
        public static readonly FielderLocationsCricketFieldIndex[] LocationFielderIdFieldIndexes =
            {
                FielderLocationsCricketFieldIndex.fldLocation1FielderId,
                FielderLocationsCricketFieldIndex.fldLocation2FielderId,
                FielderLocationsCricketFieldIndex.fldLocation3FielderId,
                FielderLocationsCricketFieldIndex.fldLocation4FielderId,
                FielderLocationsCricketFieldIndex.fldLocation5FielderId,
                FielderLocationsCricketFieldIndex.fldLocation6FielderId,
                FielderLocationsCricketFieldIndex.fldLocation7FielderId,
                FielderLocationsCricketFieldIndex.fldLocation8FielderId,
                FielderLocationsCricketFieldIndex.fldLocation9FielderId,
                FielderLocationsCricketFieldIndex.fldLocation10FielderId,
                FielderLocationsCricketFieldIndex.fldLocation11FielderId
            };

        /// <summary>
        /// Element i is the angle field of location i+1; for example, element 0 is
        /// fldLocation1Angle and element 10 is fldLocation11Angle.
        /// </summary>
        public static readonly FielderLocationsCricketFieldIndex[] LocationAngleFieldIndexes =
            {
                FielderLocationsCricketFieldIndex.fldLocation1Angle,
                FielderLocationsCricketFieldIndex.fldLocation2Angle,
                FielderLocationsCricketFieldIndex.fldLocation3Angle,
                FielderLocationsCricketFieldIndex.fldLocation4Angle,
                FielderLocationsCricketFieldIndex.fldLocation5Angle,
                FielderLocationsCricketFieldIndex.fldLocation6Angle,
                FielderLocationsCricketFieldIndex.fldLocation7Angle,
                FielderLocationsCricketFieldIndex.fldLocation8Angle,
                FielderLocationsCricketFieldIndex.fldLocation9Angle,
                FielderLocationsCricketFieldIndex.fldLocation10Angle,
                FielderLocationsCricketFieldIndex.fldLocation11Angle
            };

        /// <summary>
        /// Same slot order as the other arrays; element i is the length field of location i+1.
        /// </summary>
        public static readonly FielderLocationsCricketFieldIndex[] LocationLengthFieldIndexes =
            {
                FielderLocationsCricketFieldIndex.fldLocation1Length,
                FielderLocationsCricketFieldIndex.fldLocation2Length,
                FielderLocationsCricketFieldIndex.fldLocation3Length,
                FielderLocationsCricketFieldIndex.fldLocation4Length,
                FielderLocationsCricketFieldIndex.fldLocation5Length,
                FielderLocationsCricketFieldIndex.fldLocation6Length,
                FielderLocationsCricketFieldIndex.fldLocation7Length,
                FielderLocationsCricketFieldIndex.fldLocation8Length,
                FielderLocationsCricketFieldIndex.fldLocation9Length,
                FielderLocationsCricketFieldIndex.fldLocation10Length,
                FielderLocationsCricketFieldIndex.fldLocation11Length
            };

        /// <summary>
        /// Same slot order as the other arrays; element i is the id field of location i+1.
        /// </summary>
        public static readonly FielderLocationsCricketFieldIndex[] LocationIdFieldIndexes =
            {
                FielderLocationsCricketFieldIndex.fldLocation1Id,
                FielderLocationsCricketFieldIndex.fldLocation2Id,
                FielderLocationsCricketFieldIndex.fldLocation3Id,
                FielderLocationsCricketFieldIndex.fldLocation4Id,
                FielderLocationsCricketFieldIndex.fldLocation5Id,
                FielderLocationsCricketFieldIndex.fldLocation6Id,
                FielderLocationsCricketFieldIndex.fldLocation7Id,
                FielderLocationsCricketFieldIndex.fldLocation8Id,
                FielderLocationsCricketFieldIndex.fldLocation9Id,
                FielderLocationsCricketFieldIndex.fldLocation10Id,
                FielderLocationsCricketFieldIndex.fldLocation11Id
            };

        /// <summary>
        /// Combined metadata given to the generic record code: the invariant table description plus
        /// the export rules from Specific.
        /// </summary>
        public static RecordMetadata Instance => _instance;
        /// <summary>
        /// Needs _invariantInstance to be set already. That holds only because its initializer
        /// appears earlier in the class, since static field initializers run in text order; moving
        /// this line above it would pass null.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, FielderLocationsCricketMetadata.Specific.Instance);

        /// <summary>
        /// Supplies the game-analysis export behaviour for this table. The class has no state, and
        /// its private constructor leaves _instance as the only object.
        /// </summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            public static FielderLocationsCricketMetadata.Specific Instance => _instance;
            private static readonly Specific _instance = new Specific();

            private Specific()
            {
            }

            /// <summary>
            /// If true, this record type may be export-imported across differing call types
            /// (e.g. scoring rates).  If false, import will check that call types match.
            /// </summary>
            public bool ImportableAcrossCallTypes => true;

            /// <summary>
            /// If not null, a SQL condition to be ANDed into the "where" clause of export functions.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                // ImportExport adds no extra condition and returns null. Standalone returns 1=2,
                // which is false for every row, so a standalone export of this table selects
                // nothing. Any other export type throws instead of being exported without a rule.
                switch (exportType)
                {
                    case RecordExportTypeGameAnalysis.ImportExport:
                        return null;
                    case RecordExportTypeGameAnalysis.Standalone:
                        return "1=2";
                    default:
                        throw new NotSupportedException("Unsupported export type = " + exportType);
                }
            }
        }
    }
}
