using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Represents the class that provides information about the Zone record.
    /// </summary>
    public static partial class ZoneMetadata
    {
        ///<summary>
        /// Specific (as in shop-floor) version of metadata.
        /// </summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            #region Constructors

            /// <summary>
            /// A private constructor makes the static instance the only one.
            /// </summary>
            private Specific() { }

            private static readonly Specific _instance = new Specific();

            /// <summary>
            /// Gets the singleton specific metadata
            /// instance.
            /// </summary>
            public static Specific Instance
            {
                get { return _instance; }
            }

            #endregion // Constructors

            #region IRecordMetadataGameAnalysis Members

            /// <summary>
            /// if record import is supported across call types.
            /// </summary>
            public bool ImportableAcrossCallTypes
            {
                // Zone records cannot be imported across call types.
                get { return false; }
            }

            /// <summary>
            /// Gets the SQL condition that can be used to export
            /// Zone, optionally limited by export type and/or context.
            /// </summary>
            /// <param name="exportType"></param>
            /// <param name="context"></param>
            /// <returns>null to skip export</returns>
            public string MakeExportSqlCondition(
                RecordExportTypeGameAnalysis exportType, object context)
            {
                switch (exportType)
                {
                    // Returning null means zones are left out of import/export.
                    case RecordExportTypeGameAnalysis.ImportExport:
                        return null;
                    case RecordExportTypeGameAnalysis.Standalone:
                        // An empty condition, as opposed to null, means zones are exported for
                        // standalone use, with no row filter implied.
                        return "";
                    default:
                        // Any export type added later must get a case here, or exporting it
                        // throws.
                        throw new System.NotSupportedException(
                            "Unsupported export type = " + exportType);
                }
            }

            #endregion // IRecordMetadataGameAnalysis Members
        }
    }
}
