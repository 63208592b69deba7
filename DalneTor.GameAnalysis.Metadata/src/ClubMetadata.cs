/*
 * Builds the tblClub schema description once, when the type is first initialized. It exposes the
 * schema in two forms: RecordInvariantMetadata, which holds the name, fields, primary key, foreign
 * keys and indexes, and RecordMetadata, which pairs that with the nested Specific singleton.
 * GetInvariantMetadata gathers the parts from the private builders. Specific adds a SQL condition
 * that picks the clubs referenced by exported matches, either as a team of a match or as the club
 * of a player who took part in one.
 */
using DalneTor.Core;
using DalneTor.GameAnalysis.Core;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.Metadata
{
    #region Class ClubMetadata

    /// <summary>ClubMetadata contains readonly table metadata.</summary>
    public static class ClubMetadata
    {
        #region Public methods and properties

        /// <summary>Table name.</summary>
        public const string TableName = "tblClub";

        /// <summary>Count of export text fields.</summary>
        public const int ExportTextCount = 10;

        /// <summary>Class that contains table metadata, for invariant methods.</summary>
        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        /// <summary>Class that contains table metadata.</summary>
        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        #endregion

        #region Private methods and properties

        // Fields.
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        /// <summary>
        /// This field must stay after _invariantInstance. Static initializers run in textual order,
        /// so moving this line above it would hand RecordMetadata a null invariant.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance,
            Specific.Instance);

        // Metadata construction.
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            var oTableName = TableName;
            var oFieldsInvariantMetadata = GetInvariantFieldMetadata();
            var oPrimaryKey = GetPrimaryKey();
            var oForeignKeys = GetForeignKeys();
            var oIndexes = GetIndexes();

            return new RecordInvariantMetadata(oTableName, oFieldsInvariantMetadata, oPrimaryKey,
                oForeignKeys, oIndexes);
        }

        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // The foreign keys below find their fields by casting ClubFieldIndex values to int, so
            // the order of this array has to line up with that enum. The array has 34 entries,
            // twelve of them numbered external id fields.
            var oFieldsInvariantMetadata = new[]
            {
                new FieldInvariantMetadata("fldClub", 0),
                new FieldInvariantMetadata("fldCode", "????", 6),
                new FieldInvariantMetadata("fldName", "Unknown", 50),
                new FieldInvariantMetadata("fldNickName", "Unknown", 20),
                new FieldInvariantMetadata("fldLadderPosition", 1),
                new FieldInvariantMetadata("fldActiveFlag", true),
                new FieldInvariantMetadata("fldSortOrder", 0),
                new FieldInvariantMetadata("fldDefault", false),
                new FieldInvariantMetadata("fldCoach", FP.UnknownId),
                new FieldInvariantMetadata("fldRepLevel", 3),
                new FieldInvariantMetadata("fldProvince", "", 20),
                new FieldInvariantMetadata("fldCountry", FP.UnknownId),
                new FieldInvariantMetadata("fldGender", 1),
                new FieldInvariantMetadata("fldButtonForeColor", FP.BlackColorRgb),
                new FieldInvariantMetadata("fldButtonBackColor", 12648384),
                new FieldInvariantMetadata("fldButtonInterchangeForeColor", FP.BlackColorRgb),
                new FieldInvariantMetadata("fldButtonInterchangeBackColor", FP.WhiteColorRgb),
                new FieldInvariantMetadata("fldPrintForeColor", FP.BlackColorRgb),
                new FieldInvariantMetadata("fldExternalIds0", "", 0),
                new FieldInvariantMetadata("fldExternalIds1", "", 0),
                new FieldInvariantMetadata("fldExternalIds2", "", 0),
                new FieldInvariantMetadata("fldExternalIds3", "", 0),
                new FieldInvariantMetadata("fldExternalIds4", "", 0),
                new FieldInvariantMetadata("fldExternalIds5", "", 0),
                new FieldInvariantMetadata("fldExternalIds6", "", 0),
                new FieldInvariantMetadata("fldExternalIds7", "", 0),
                new FieldInvariantMetadata("fldExternalIds8", "", 0),
                new FieldInvariantMetadata("fldExternalIds9", "", 0),
                new FieldInvariantMetadata("fldExternalIds10", "", 0),
                new FieldInvariantMetadata("fldExternalIds11", "", 0),
                new FieldInvariantMetadata("fldForeColor", FP.BlackColorRgb),
                new FieldInvariantMetadata("fldBackColor", 12648384),
                new FieldInvariantMetadata("fldUpdateDateTimeUtc", FP.UnknownDate),
                new FieldInvariantMetadata("fldUpdateLicenceNumber", 28),
            };
            return oFieldsInvariantMetadata;
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            var oPrimaryKey = new RecordPrimaryKey(1);
            return oPrimaryKey;
        }

        private static RecordIndex[] GetIndexes()
        {
            // No secondary indexes are declared, and null rather than an empty array is passed to
            // RecordInvariantMetadata.
            RecordIndex[] oIndexes = null;
            return oIndexes;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            // Shared by the coach link alone; the rep level and country links pass no ignore
            // values.
            int[] ignoreValues = { FP.UnknownId };

            // Three links are declared: coach, rep level and country, each with its target table.
            // fldCountry also defaults to FP.UnknownId, yet only the coach link carries
            // ignoreValues.
            var oForeignKeys = new[]
            {
                new RecordForeignKey(new RecordForeignKeyField((int) ClubFieldIndex.fldCoach,
                    "fldCoach", ignoreValues), "tblCoach"),

                new RecordForeignKey(new RecordForeignKeyField((int) ClubFieldIndex.fldRepLevel,
                    "fldRepLevel"), "tblRepLevel"),

                new RecordForeignKey(new RecordForeignKeyField((int) ClubFieldIndex.fldCountry,
                    "fldCountry"), "tblCountry"),
            };
            return oForeignKeys;
        }

        #endregion

        #region Private class Specific

        // Specific functionality.
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            #region Public methods and properties

            /// <summary>
            /// This is the only instance, because the constructor is private, and it is the one the
            /// outer class passes to RecordMetadata.
            /// </summary>
            public static Specific Instance
            {
                get { return _instance; }
            }

            public bool ImportableAcrossCallTypes
            {
                get { return true; }
            }

            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType,
                object context)
            {
                // Only export type values 0 and 1 are accepted. Any other value throws
                // NotSupportedException before any SQL is built.
                if ((int) exportType < 0 || (int) exportType > 1)
                    throw new System.NotSupportedException("Unsupported export type = " +
                        exportType.ToString());

                // The context must be an ExportContext_Match, since any other type throws
                // InvalidCastException here. A null context passes the cast and then fails on the
                // MatchCalls read.
                var oContext = (ExportContext_Match) context;

                var oResult = ExtractGameAnalysis.CreateDefaultSqlBuilder();

                // This separator is empty before the first clause and " OR " after it, so the
                // result never starts with OR.
                var oOrSql = "";
                // This filter is built on tblMatch's own match column. When it comes back empty,
                // the subquery gets no WHERE and covers every match.
                var oMatchCondition = ExtractGameAnalysis.BuildMatchExportSqlCondition(
                    oContext.MatchCalls, MatchFieldIndex.fldMatch);

                // Teams.
                foreach (var oMatchFieldIndex in Match.GetTeamFieldIndexes())
                {
                    // Each team column of tblMatch adds one clause. For example, with two team
                    // columns t1 and t2 and condition c, the loop writes fldClub IN ( SELECT t1
                    // FROM tblMatch WHERE c) OR fldClub IN ( SELECT t2 FROM tblMatch WHERE c).
                    oResult.Append(oOrSql).AppendName(ClubFieldIndex.fldClub).Append(" IN ");
                    oResult.Append('(');

                    oResult.Append(" SELECT ").AppendName(oMatchFieldIndex);
                    oResult.Append("   FROM ").AppendName("tblMatch");
                    if (!string.IsNullOrEmpty(oMatchCondition))
                        oResult.Append("  WHERE ").Append(oMatchCondition);

                    oResult.Append(')');
                    oOrSql = " OR ";
                }

                // Players.
                var oMatchPlayerCondition = ExtractGameAnalysis.BuildMatchExportSqlCondition(
                    oContext.MatchCalls, MatchPlayerFieldIndex.fldMatch);

                // Each club column of tblPlayer adds another OR'd clause. The clause selects clubs
                // of players who are joined to tblMatchPlayer by player id, and it is filtered on
                // tblMatchPlayer's own match column.
                foreach (var oPlayerFieldIndex in Player.GetClubFieldIndexes())
                {
                    oResult.Append(oOrSql).AppendName(ClubFieldIndex.fldClub).Append(" IN ");
                    oResult.Append("(");

                    oResult.Append(" SELECT DISTINCT ").AppendName("tblPlayer", oPlayerFieldIndex);
                    oResult.Append("   FROM ").AppendName("tblPlayer").Append(", ");
                    oResult.AppendName("tblMatchPlayer");
                    // WHERE is always written here because the join condition is always present.
                    // The match filter is ANDed on only when it is non-empty.
                    oResult.Append("  WHERE ");
                    oResult.AppendName("tblPlayer", PlayerFieldIndex.fldPlayer).Append('=');
                    oResult.AppendName("tblMatchPlayer", MatchPlayerFieldIndex.fldPlayer);
                    if (!string.IsNullOrEmpty(oMatchPlayerCondition))
                        oResult.Append("    AND ").Append(oMatchPlayerCondition);

                    oResult.Append(")");
                    oOrSql = " OR ";
                }

                // If neither loop yields a field index, no clause is appended and the builder's
                // text is returned as it is.
                return oResult.ToString();
            }

            #endregion

            #region Private methods and properties

            // Fields.
            private static readonly Specific _instance = new Specific();

            // Constructor.
            private Specific()
            {
            }

            #endregion
        }

        #endregion

    }

    #endregion

}
