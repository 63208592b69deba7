/*
 * Holds the static metadata for the tblGAPerson table: its field list with default values, a
 * primary key, a single foreign key from fldNationality to tblCountry, and no indexes. The
 * invariant part is built once from the private builder methods and then paired with the Specific
 * singleton to form the general RecordMetadata. Specific supplies the game-analysis export rule, a
 * SQL condition that keeps the unknown person row plus every person referenced by a tblMatch
 * person column.
 */
using System;

using DalneTor.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Contains the static metadata for the table <see cref="GAPersonMetadata.TableName"/>.
    /// </summary>
    public static class GAPersonMetadata
    {
        /// <summary>
        /// The table name.
        /// </summary>
        public const string TableName = "tblGAPerson";

        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        /// <summary>
        /// Static initializers run in textual order, so _invariantInstance is already set here;
        /// moving this field above it would pass null into RecordMetadata.
        /// </summary>
        private static readonly RecordMetadata _instance =
            new RecordMetadata(GAPersonMetadata._invariantInstance, Specific.Instance);

        /// <summary>
        /// Gets the invariant metadata.
        /// </summary>
        /// <value>The invariant metadata.</value>
        public static RecordInvariantMetadata Invariant
        {
            get { return GAPersonMetadata._invariantInstance; }
        }

        /// <summary>
        /// Gets the general metadata.
        /// </summary>
        /// <value>The general metadata.</value>
        public static RecordMetadata Instance
        {
            get { return GAPersonMetadata._instance; }
        }

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName, GetInvariantFieldMetadata(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // Each entry pairs a field name with its default value, and string fields pass an
            // extra numeric argument, for example "" with 10 for fldInitials.
            return new FieldInvariantMetadata[]
            {

                new FieldInvariantMetadata("fldGAPerson", 0),
                new FieldInvariantMetadata("fldInitials", "", 10),
                new FieldInvariantMetadata("fldSurname", "", 30),
                new FieldInvariantMetadata("fldOtherNames", "", 30),
                new FieldInvariantMetadata("fldNameFormat", 1),
                new FieldInvariantMetadata("fldDOB", FP.UnknownDate),
                new FieldInvariantMetadata("fldGender", 1),
                new FieldInvariantMetadata("fldHeightCms", 0),
                new FieldInvariantMetadata("fldWeightKgs", 0),
                new FieldInvariantMetadata("fldBirthCity", "-", 40),
                new FieldInvariantMetadata("fldNationality", FP.UnknownId),
                new FieldInvariantMetadata("fldNickName", "-", 15),
                new FieldInvariantMetadata("fldIsACurator", false),
                new FieldInvariantMetadata("fldIsACoder", false),
                new FieldInvariantMetadata("fldIsAReviewer", false),
                new FieldInvariantMetadata("fldIsACitingCommissioner", false),
                new FieldInvariantMetadata("fldActiveFlag", true),
                new FieldInvariantMetadata("fldUpdateDateTimeUtc", FP.UnknownDate),
                new FieldInvariantMetadata("fldUpdateLicenceNumber", 28)
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        private static RecordIndex[] GetIndexes()
        {
            // Null is passed through to RecordInvariantMetadata rather than an empty array.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            return new RecordForeignKey[]
            {
                new RecordForeignKey(new RecordForeignKeyField((int)GAPersonFieldIndex.fldNationality, "fldCountry"), "tblCountry"),
            };
        }

        /// <summary>
        /// The private constructor means the static Instance is the only object of this type.
        /// </summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            private static readonly Specific _instance = new Specific();

            public static Specific Instance
            {
                get { return _instance; }
            }

            private Specific()
            { }

            public bool ImportableAcrossCallTypes
            {
                get { return true; }
            }

            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, Object context)
            {
                // Any export type other than ImportExport or Standalone throws here, before the
                // context is cast.
                if (exportType != RecordExportTypeGameAnalysis.ImportExport &&
                    exportType != RecordExportTypeGameAnalysis.Standalone)
                {
                    throw new System.NotSupportedException(string.Format("Unsupported export type = {0}", exportType));
                }

                // The context must be an ExportContext_Match, otherwise the cast throws; cond
                // restricts tblMatch rows to the exported match calls via fldMatch.
                string cond = ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match)context).MatchCalls, MatchFieldIndex.fldMatch, null);

                SqlBuilder sql = ExtractGameAnalysis.CreateDefaultSqlBuilder();

                // Keeping fldGAPerson = UnknownId means the placeholder row is exported even when
                // no match refers to any person.
                sql.AppendNameEqualsValue(GAPersonFieldIndex.fldGAPerson, FP.UnknownId);

                // Each match person column adds one OR branch, so with columns A and B the result
                // reads "id = unknown OR id IN (SELECT A FROM tblMatch WHERE cond) OR id IN
                // (SELECT B FROM tblMatch WHERE cond)".
                foreach (MatchFieldIndex fid in MatchMetadata.GetAllGAPersonFieldIndexes())
                {
                    sql.Append(" OR ").AppendName(GAPersonFieldIndex.fldGAPerson).Append(" IN ");
                    sql.Append('(');
                    sql.Append(" SELECT ").AppendName(fid);
                    sql.Append("   FROM ").AppendName("tblMatch");

                    // With an empty cond the subquery takes persons from every row of tblMatch.
                    if (!string.IsNullOrEmpty(cond))
                    {
                        sql.Append("  WHERE ").Append(cond);
                    }

                    sql.Append(')');
                }

                return sql.ToString();
            }
        }
    }
}
