/*
 * Describes the tblPitch table for the ORM: thirteen fields each paired with a value, a primary
 * key, and no foreign keys or indexes, combined into one RecordInvariantMetadata built when the
 * class is initialized and shared through Invariant. Instance pairs that invariant with the
 * Specific singleton, which answers the game-analysis questions about import and export.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class PitchMetadata
    {
        public const string TableName = "tblPitch";

        #region public static RecordInvariantMetadata Invariant
        
        /// <summary>
        /// Must stay declared above _instance, because static initializers run in textual order and
        /// moving it below would hand RecordMetadata a null invariant.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        public static RecordInvariantMetadata Invariant
        {
            get
            {
                return _invariantInstance;
            }
        }
        
        #endregion

        #region public static RecordMetadata Instance
        
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

        public static RecordMetadata Instance
        {
            get
            {
                return _instance;
            }
        }
        
        #endregion

        #region private static (methods)
        
        /// <summary>
        /// Arguments go in the order table name, fields, primary key, foreign keys, indexes, so
        /// foreign keys come before indexes even though the helpers below are declared the other
        /// way round.
        /// </summary>
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName,
                                               GetInvariantFieldMetadata(),
                                               GetPrimaryKey(),
                                               GetForeignKeys(),
                                               GetIndexes());
        }

        /// <summary>
        /// Each entry pairs a column name with a value that is a number or, for fldIsVertical, a
        /// bool.
        /// </summary>
        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            return new FieldInvariantMetadata[]
                {
                    new FieldInvariantMetadata("fldPitch", 0),
                    new FieldInvariantMetadata("fldOuterXX1", -1.2),
                    new FieldInvariantMetadata("fldOuterXX2", 1.2),
                    new FieldInvariantMetadata("fldOuterYY1", -1.2),
                    new FieldInvariantMetadata("fldOuterYY2", 1.2),
                    new FieldInvariantMetadata("fldOuterBackColor", 16777215),
                    new FieldInvariantMetadata("fldPitchBackColor", 65280),
                    new FieldInvariantMetadata("fldPitchWidth2Height", 1.3),
                    new FieldInvariantMetadata("fldInFieldXX", 0.8),
                    new FieldInvariantMetadata("fldInFieldYY", 0.8),
                    new FieldInvariantMetadata("fldPhysicalWidth", 0),
                    new FieldInvariantMetadata("fldPhysicalLength", 0),
                    new FieldInvariantMetadata("fldIsVertical", false)
                };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        { 
            return new RecordPrimaryKey(1); 
        }
        
        /// <summary>
        /// Null rather than an empty array stands for no indexes, and GetForeignKeys does the same
        /// for foreign keys.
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
        
        /// <summary>
        /// Game-analysis behavior for this table, held as a single instance whose private
        /// constructor keeps Instance as the only one.
        /// </summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            #region public static Specific Instance
            
            private static readonly Specific _instance = new Specific();

            public static Specific Instance
            {
                get
                {
                    return _instance;
                }
            }
            
            #endregion

            #region private Specific() (ctor)
            
            private Specific()
            {
            }

            #endregion

            public bool ImportableAcrossCallTypes
            {
                get
                {
                    return false;
                }
            }
            
            /// <summary>
            /// ImportExport yields null and Standalone an empty string, two results callers can
            /// tell apart. Any other export type throws NotSupportedException with the type in its
            /// message, so a new enum value needs its own case here.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                switch (exportType)
                {
                    case RecordExportTypeGameAnalysis.ImportExport:
                        {
                            return null;
                        }
                    case RecordExportTypeGameAnalysis.Standalone:
                        {
                            return "";
                        }
                    default:
                        {
                            throw new System.NotSupportedException("Unsupported export type = " + exportType);
                        }
                }
            }
        }
    }    
}
