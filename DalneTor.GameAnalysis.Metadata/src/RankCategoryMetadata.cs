/*
 * Builds the description of the tblRankCategory table once, in static field initializers. It
 * exposes this description as Invariant, and as Instance when combined with a
 * game-analysis-specific part. The invariant part lists seven fields in ordinal order, plus a
 * primary key, and null for foreign keys and indexes. The nested Specific class marks the table
 * importable across call types. Its export condition is null for import/export and a condition no
 * row meets for standalone export, and any other export type throws.
 */
using DalneTor.Core ;
using DalneTor.GameAnalysis.Core ;
using DalneTor.Metadata ;
using System ;
using System.Diagnostics.CodeAnalysis ;
using CU = System.Globalization.CultureInfo ;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Defines metadata of 'RankCategory' table.
    /// </summary>

    public static class RankCategoryMetadata
    {
        /// <summary>
        /// Name of table in database.
        /// </summary>

        public const string TableName = "tblRankCategory" ;

        /// <summary>
        /// Gets a value representing configuration-invariant metadata.
        /// </summary>

        public static RecordInvariantMetadata Invariant
        {
            get
            {
                return _invariantInstance ;
            } // getter
        } // property

        /// <summary>
        /// Gets a value representing configuration-specific metadata.
        /// </summary>

        public static RecordMetadata Instance
        {
            get
            {
                return _instance ;
            } // getter
        } // property

        private static RecordInvariantMetadata GetInvariantMetadata ( )
        {
            return new RecordInvariantMetadata
                (
                TableName ,
                GetInvariantFieldMetadata ( ) ,
                GetPrimaryKey ( ) ,
                GetForeignKeys ( ) ,
                GetIndexes ( )
                ) ;
        } // method

        /// <summary>
        /// Array position fixes each field's ordinal: fldRankCategory is 0 and fldShortName is 6,
        /// matching the indexes RankCategory passes to GetInt32 and GetString. The 50 on fldName
        /// and fldShortName matches the 50-char limit documented on Name and ShortName.
        /// </summary>
        private static FieldInvariantMetadata [ ] GetInvariantFieldMetadata ( )
        {
            return new FieldInvariantMetadata []
                {
                new FieldInvariantMetadata ( "fldRankCategory" , 0 ) ,
                new FieldInvariantMetadata ( "fldName" , "" , 50 ) ,
                new FieldInvariantMetadata ( "fldFormula" , "" , 0 ) ,
                new FieldInvariantMetadata ( "fldFormula2" , "" , 0 ) ,
                new FieldInvariantMetadata ( "fldCustomReport" , FP.UnknownId ) ,
                new FieldInvariantMetadata ( "fldCustomReport2" , FP.UnknownId ) ,
                new FieldInvariantMetadata ( "fldShortName" , "" , 50 )
                } ;
        } // method

        private static RecordPrimaryKey GetPrimaryKey ( )
        {
            return new RecordPrimaryKey ( 1 ) ;
        } // method

        private static RecordIndex [ ] GetIndexes ( )
        {
            return null ;
        } // method

        private static RecordForeignKey [ ] GetForeignKeys ( )
        {
            return null ;
        } // method

        /// <summary>
        /// Static initializers run in textual order, so _invariantInstance must stay above
        /// _instance. If they were swapped, RecordMetadata would receive null.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata ( ) ;
        private static readonly RecordMetadata _instance = new RecordMetadata ( _invariantInstance , Specific.Instance ) ;

        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            public static Specific Instance
            {
                get
                {
                    return _instance ;
                } // getter
            } // property

            /// <summary>
            /// The private constructor leaves _instance as the only Specific object.
            /// </summary>
            private Specific ( )
            {
            } // constructor

            public bool ImportableAcrossCallTypes
            {
                get
                {
                    return true ;
                } // getter
            } // property

            /// <summary>
            /// Standalone returns "1=2", an SQL condition that is never true, so a standalone
            /// export selects no RankCategory rows. ImportExport returns null instead of a
            /// condition.
            /// </summary>
            public string MakeExportSqlCondition ( RecordExportTypeGameAnalysis exportType , object context )
            {
                switch ( exportType )
                {
                    case RecordExportTypeGameAnalysis.ImportExport :
                        return null ;

                    case RecordExportTypeGameAnalysis.Standalone :
                        return "1=2" ;

                    default :
                        throw new NotSupportedException ( "Unsupported export type = " + exportType.ToString ( ) ) ;
                } // switch
            } // method

            private static readonly Specific _instance = new Specific ( ) ;
        } // class
    } // class
} // partial namespace
