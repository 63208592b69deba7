/*
 * Describes the tblGACodeType table: its name, its three fields with their defaults, and its
 * primary key. It has no indexes or foreign keys. Static initializers build the invariant metadata
 * once and pair it with a private singleton that supplies game-analysis export rules. These are
 * joined into the RecordMetadata that Instance exposes.
 */
using System;

using DalneTor.Utilities;
using DalneTor.Core;

using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	/// <summary>
	/// Provides definition and other metadata about the tblgacodetype table/row/fields.
	/// </summary>
	public static class GACodeTypeMetadata
	{
        #region Table and field metadata

        public const string TableName = "tblGACodeType";

        /// <summary>
        /// Private singleton supplying this table's game-analysis behaviour; outside code only
        /// reaches it through the combined RecordMetadata.
        /// </summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            static readonly Specific _instance = new Specific();

            /// <summary>
            /// Gets the singleton instance of this class.
            /// </summary>
            public static Specific Instance => _instance;

            private Specific()
            {
            }

            /// <summary>
            /// A constant false for every instance, since the property has no logic of its own.
            /// </summary>
            public bool ImportableAcrossCallTypes => false;

            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                switch (exportType)
                {
                    // An import/export extract exports only the code-type rows whose fldCodeType
                    // is 6 or 7, as the code table does.
                    case RecordExportTypeGameAnalysis.ImportExport:
                        // Starts from the shared default builder and adds an IN clause on the
                        // code-type field.
                        var sqlBuilder = ExtractGameAnalysis.CreateDefaultSqlBuilder();
                        sqlBuilder.AppendNameIn(GACodeTypeFieldIndex.fldCodeType, new[] { 6, 7 });
                        return sqlBuilder.ToString();

                    case RecordExportTypeGameAnalysis.Standalone:
                        return "";
                        
                    default:
                        // Any export type other than the two handled ones fails at once rather
                        // than exporting unfiltered rows.
                        throw new NotSupportedException($"Unsupported export type = {exportType.ToString()}");
                }
            }
        }

        /// <summary>
        /// Static fields are set in textual order, so this must stay above _instance, which reads
        /// it.
        /// </summary>
        static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName, 
                GetInvariantFieldMetadata(), 
                GetPrimaryKey(), 
                GetForeignKeys(), 
                GetIndexes());
        }

        static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // The order of these entries sets the positions that GACodeType's properties use: 0, 1
            // and 2.
            return new[] {
                new FieldInvariantMetadata("fldCodeType", 0),
                new FieldInvariantMetadata("fldDescription", "Unknown", 64),
                new FieldInvariantMetadata("fldSortOrder", 0)
            };
        }

        static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        static RecordIndex[] GetIndexes()
        {
            return null;
        }

        static RecordForeignKey[] GetForeignKeys()
        {
            return null;
        }

        /// <summary>
        /// Joins the invariant table description with the game-analysis singleton.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

        #endregion

        #region Public properties

	    public static RecordMetadata Instance => _instance;

	    public static RecordInvariantMetadata Invariant => _invariantInstance;

        #endregion

    } // class GACodeTypeMetadata
}
