/*
 * Maps a statistics row onto a RecordData whose layout comes from StatsHistMetadata.Invariant.
 * Each property reads or writes one field by its position, and positions 0 to 5 follow the order
 * of the array in GetInvariantFieldMetadata. StatsHistMetadata puts together that layout, the
 * table name, the primary key and the foreign keys, and pairs them with a Specific instance that
 * controls import and export behaviour. The two static metadata objects are built once, when the
 * class is first used, in declaration order.
 */
using System;
using System.Data;
using DalneTor.Utilities;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public sealed class StatsHist
    {
        private readonly RecordData _data;

        public StatsHist()
        {
            _data = new RecordData(StatsHistMetadata.Invariant);
        }

        /// <summary>
        /// Checks the supplied data against the StatsHist layout before keeping it, so a record
        /// built for another table is refused here rather than when a field is read.
        /// </summary>
        public StatsHist(RecordData data)
        {
            Utilities.ValidateRecordData(data, StatsHistMetadata.Invariant);
            _data = data;
        }

        public static StatsHist Create(RecordData data)
        {
            return new StatsHist(data);
        }

        public RecordData RecordData
        {
            get { return _data; }
        }

        /// <summary>
        /// Clones through Create, so the copied record data goes through the same validation as any
        /// other construction.
        /// </summary>
        public StatsHist Clone()
        {
            return Create(_data.Clone());
        }

        /// <summary>
        /// Each property uses its fixed field position: Season 0, Series 1, Match 2, Club 3, Player
        /// 4, Value 5. Reordering the field array in the metadata would break this mapping.
        /// </summary>
        public int SeasonId
        {
            get { return _data.GetInt32(0); }
            set { _data.SetInt32(0, value); }
        }

        public int SeriesId
        {
            get { return _data.GetInt32(1); }
            set { _data.SetInt32(1, value); }
        }

        public int MatchId
        {
            get { return _data.GetInt32(2); }
            set { _data.SetInt32(2, value); }
        }

        public int ClubId
        {
            get { return _data.GetInt32(3); }
            set { _data.SetInt32(3, value); }
        }

        public int PlayerId
        {
            get { return _data.GetInt32(4); }
            set { _data.SetInt32(4, value); }
        }

        /// <summary>
        /// The only string field. Its metadata entry gives String.Empty as its value.
        /// </summary>
        public string Value
        {
            get { return _data.GetString(5); }
            set { _data.SetString(5, value); }
        }
	}

    public static class StatsHistMetadata
    {
        public const string TableName = "tblStatsHist";

        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// A single shared instance that supplies the table's game-analysis behaviour. Its rows are
        /// not importable across call types, and export filtering is chosen per export type.
        /// </summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            private Specific()
            { }

            public static Specific Instance
            {
                get { return _instance; }
            }

            public bool ImportableAcrossCallTypes
            {
                get { return false; }
            }

            /// <summary>
            /// ImportExport returns null, so no condition is added. Standalone returns "1=2", which
            /// is false for every row, so nothing is exported. Any other export type throws
            /// NotSupportedException.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                switch (exportType)
                {
                    case RecordExportTypeGameAnalysis.ImportExport:
                        return null;
                    case RecordExportTypeGameAnalysis.Standalone:
                        return "1=2";
                    default:
                        throw new NotSupportedException("Unsupported export type = " + exportType.ToString());
                }
            }

            private static readonly Specific _instance = new Specific();
        }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName,
                GetInvariantFieldMetadata(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        /// <summary>
        /// The order of this array sets each field's index, and the properties, the primary key and
        /// the foreign keys all refer to fields by those indexes.
        /// </summary>
        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldSeason", 0),
                new FieldInvariantMetadata("fldSeries", 0),
                new FieldInvariantMetadata("fldMatch", 0),
                new FieldInvariantMetadata("fldClub", 0),
                new FieldInvariantMetadata("fldPlayer", 0),
                new FieldInvariantMetadata("fldValue", String.Empty, 0)
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(5);
        }

        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        /// <summary>
        /// Season and Series each point to their own table, and together they form a composite
        /// reference to tblSeasonSeries. Only the season reference lists -1 as a value to ignore.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            RecordForeignKeyField[] parentKeyFields2 = new RecordForeignKeyField[] {
                new RecordForeignKeyField(0, "fldSeason"), new RecordForeignKeyField(1, "fldSeries")
            };

            int[] ignoreValues1 = new int[] { -1 };

            return new RecordForeignKey[]
            {
                new RecordForeignKey(new RecordForeignKeyField(0, "fldSeason", ignoreValues1),
                    "tblSeason"),
                new RecordForeignKey(new RecordForeignKeyField(1, "fldSeries"),
                    "tblSeries"),
                new RecordForeignKey(parentKeyFields2, "tblSeasonSeries"),
                new RecordForeignKey(new RecordForeignKeyField(2, "fldMatch"),
                    "tblMatch"),
                new RecordForeignKey(new RecordForeignKeyField(3, "fldClub"),
                    "tblClub"),
                new RecordForeignKey(new RecordForeignKeyField(4, "fldPlayer"),
                    "tblPlayer")
            };
        }

        /// <summary>
        /// This field must stay declared above _instance, because static initializers run in
        /// textual order and _instance reads _invariantInstance while it is being built.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance,
            Specific.Instance);
    }
}
