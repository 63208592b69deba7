/*
 * Builds the table description for Qualifier records once, at type initialization: the table name,
 * six field definitions, a primary key, and no foreign keys or indexes. Invariant holds that
 * shared description, and Instance pairs it with the Specific singleton, which supplies export
 * rules for this table. Qualifier validates its records against Invariant.
 */
using System;
using DalneTor;
using DalneTor.Metadata;
using DalneTor.GameAnalysis.Core;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class QualifierMetadata
    {
        public const string TableName = "tblQualifier";
    
        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
        public static RecordMetadata Instance { get { return _instance; } }
        
        /// <summary>
        /// Static initializers run in textual order, so this field must stay above _instance; if
        /// the two were swapped, _instance would be built while this field is still null.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);
        
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName,
                                        GetInvariantFieldMetadata(),
                                        GetPrimaryKey(),
                                        GetForeignKeys(),
                                        GetIndexes());
        }

        #region Invariant info
        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // Fields are named by their table columns; each entry's second argument is a number,
            // string or Boolean matching the getter Qualifier uses for that field.
            return new FieldInvariantMetadata[] {
				new FieldInvariantMetadata("fldQualifier", 0),
				new FieldInvariantMetadata("fldDescription", "", 50),
				new FieldInvariantMetadata("fldUsesPossessionSourceZoneForValue", false),
				new FieldInvariantMetadata("fldUsesCurrentTackleForValue", false),
				new FieldInvariantMetadata("fldIsOvercode", false),
				new FieldInvariantMetadata("fldActiveFlag", true)
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        /// <summary>
        /// Null rather than an empty array stands for "no indexes" here; GetForeignKeys does the
        /// same.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            return null;
        }
        #endregion
        
        #region Specific info
        /// <summary>
        /// Private constructor and a static readonly instance make this a single shared object,
        /// used only as the specific half of Instance.
        /// </summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            private Specific()
            {
            }
            
            public static Specific Instance { get { return _instance; } }
            private static readonly Specific _instance = new Specific();
            
            /// <summary>
            /// Always false for this table.
            /// </summary>
            public bool ImportableAcrossCallTypes { get { return false; } }
        
            /// <summary>
            /// context is never read. ImportExport yields null and Standalone yields an empty
            /// string, so callers can tell the two apart. Any other export type throws
            /// NotSupportedException, with the type's name in the message.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                switch (exportType)
                {
        			case RecordExportTypeGameAnalysis.ImportExport:
        				return null;
        				
        			case RecordExportTypeGameAnalysis.Standalone:
        				return "";

                    default:
                        throw new NotSupportedException("Unsupported export type = " + exportType.ToString());
                }
            }
        }
        #endregion
    }
}
