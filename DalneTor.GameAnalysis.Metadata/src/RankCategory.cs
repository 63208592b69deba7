using DalneTor.GameAnalysis.Metadata ;
using DalneTor.Metadata ;
using DalneTor.Utilities ;
using System ;
using System.Diagnostics.CodeAnalysis ;
using CU = System.Globalization.CultureInfo ;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Represents data item within 'RankCategory' table.
    /// </summary>

    public sealed class RankCategory
    {
        /// <summary>
        /// Every property reads and writes this record directly, so the object holds no copy of its
        /// own values.
        /// </summary>
        private readonly RecordData _data ;

        /// <summary>
        /// Initializes a new instance of the <see cref="RankCategory" /> class.
        /// </summary>

        public RankCategory ( )
        {
            // A fresh record built from the invariant RankCategory layout.
            _data = new RecordData ( RankCategoryMetadata.Invariant ) ;
        } // constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RankCategory" /> class.
        /// </summary>
        /// <param name="data">Record data to be embedded.</param>
        /// <exception cref="InvalidOperationException">
        /// Thrown if <paramref name="data" /> does not represent the same metadata.
        /// </exception>

        public RankCategory ( RecordData data )
        {
            // The check runs before the data is stored, so an instance can never wrap a record of
            // some other layout.
            data.ValidateRecordData ( RankCategoryMetadata.Invariant ) ;

            // The given record is shared, not copied, so later changes through either reference
            // are visible to both. Use Clone for a separate copy.
            _data = data ;
        } // constructor

        /// <summary>
        /// Creates a new record instance which wraps the specified data.
        /// </summary>
        /// <param name="data">Record data to be embedded.</param>
        /// <returns>The created instance.</returns>
        /// <exception cref="InvalidOperationException">
        /// Thrown if <paramref name="data" /> does not represent the same metadata.
        /// </exception>

        public static RankCategory Create ( RecordData data )
        {
            return new RankCategory ( data ) ;
        } // method

        /// <summary>
        /// Gets the embedded record data.
        /// </summary>

        public RecordData RecordData
        {
            get
            {
                return _data ;
            } // getter
        } // property


        /// <summary>
        /// Clones the record, returning a new instance with copied values.
        /// </summary>
        /// <returns>Created clone.</returns>

        public RankCategory Clone ( )
        {
            return Create ( _data.Clone ( ) ) ;
        } // method

        /// <summary>
        /// Gets or sets 'RankCategoryId' field in data record.
        /// </summary>
        /// <remarks>
        /// Ordinal of field 'fldRankCategory' within data structure is 0.
        /// Description: Identifier in within the data set
        /// </remarks>

        public int RankCategoryId
        {
            get
            {
                // Ordinal 0 must match the position of fldRankCategory in
                // RankCategoryMetadata.GetInvariantFieldMetadata.
                return _data.GetInt32 ( 0 ) ;
            } // getter
            set
            {
                _data.SetInt32 ( 0 , value ) ;
            } // setter
        } // property

        /// <summary>
        /// Gets or sets 'Name' field in data record.
        /// </summary>
        /// <remarks>
        /// Ordinal of field 'fldName' within data structure is 1.
        /// Maximal allowed length is 50 chars.
        /// </remarks>

        public string Name
        {
            get
            {
                return _data.GetString ( 1 ) ;
            } // getter
            set
            {
                _data.SetString ( 1 , value ) ;
            } // setter
        } // property

// --------------------------------------------------

        /// <summary>
        /// Gets array of field indexes specifying all 'Formula' fields.
        /// </summary>
        /// <returns>Newly-allocated array of field indexes.</returns>

        public static RankCategoryFieldIndex [ ] GetFormulaFieldIndexes ( )
        {
            // A copy is returned so callers cannot change the shared static array.
            return _formulaFieldIndexes.CloneFieldIndexArray ( ) ;
        } // method

        /// <summary>
        /// Sets specified cell within 'Formula' fields in data record.
        /// </summary>
        /// <param name="formulaIndex">
        /// Specified index of 1st dimension [0..1].
        /// </param>
        /// <param name="value">Value to set.</param>

        public void SetFormulaByIndex ( int formulaIndex , string value )
        {
            // formulaIndex must be 0 or 1 because the table has exactly two entries; any other
            // value throws IndexOutOfRangeException from the array lookup.
            _data.SetString ( ( int ) _formulaFieldIndexes [ formulaIndex ] , value ) ;
        } // method

        /// <summary>
        /// Gets specified cell from 'Formula' fields in data record.
        /// </summary>
        /// <param name="formulaIndex">
        /// Specified index of 1st dimension [0..1].
        /// </param>
        /// <returns>Retrieved value.</returns>

        public string GetFormulaByIndex ( int formulaIndex )
        {
            return _data.GetString ( ( int ) _formulaFieldIndexes [ formulaIndex ] ) ;
        } // method

        /// <summary>
        /// Gets or sets 'ShortName' field in data record.
        /// </summary>
        /// <remarks>
        /// Ordinal of field 'fldShortName' within data structure is 6.
        /// Maximal allowed length is 50 chars.
        /// </remarks>

        public string ShortName
        {
            get
            {
                // ShortName sits at ordinal 6, after the four formula and custom report fields,
                // and not next to Name.
                return _data.GetString ( 6 ) ;
            } // getter
            set
            {
                _data.SetString ( 6 , value ) ;
            } // setter
        } // property

// --------------------------------------------------

        /// <summary>
        /// Gets array of field indexes specifying all 'CustomReport' fields.
        /// </summary>
        /// <returns>Newly-allocated array of field indexes.</returns>

        public static RankCategoryFieldIndex [ ] GetCustomReportFieldIndexes ( )
        {
            return _customReportFieldIndexes.CloneFieldIndexArray ( ) ;
        } // method

        /// <summary>
        /// Sets specified cell within 'CustomReport' fields in data record.
        /// </summary>
        /// <param name="customReportIndex">
        /// Specified index of 1st dimension [0..1].
        /// </param>
        /// <param name="value">Value to set.</param>

        public void SetCustomReportByIndex ( int customReportIndex , int value )
        {
            // Only 0 and 1 are valid; 0 maps to fldCustomReport and 1 to fldCustomReport2.
            _data.SetInt32 ( ( int ) _customReportFieldIndexes [ customReportIndex ] , value ) ;
        } // method

        /// <summary>
        /// Gets specified cell from 'CustomReport' fields in data record.
        /// </summary>
        /// <param name="customReportIndex">
        /// Specified index of 1st dimension [0..1].
        /// </param>
        /// <returns>Retrieved value.</returns>

        public int GetCustomReportByIndex ( int customReportIndex )
        {
            return _data.GetInt32 ( ( int ) _customReportFieldIndexes [ customReportIndex ] ) ;
        } // method

        /// <summary>
        /// The order here sets the meaning of index 0 and index 1 in the ByIndex accessors.
        /// </summary>
        private static readonly RankCategoryFieldIndex [ ] _formulaFieldIndexes =
        {
            RankCategoryFieldIndex.fldFormula ,
            RankCategoryFieldIndex.fldFormula2
        } ;

        private static readonly RankCategoryFieldIndex [ ] _customReportFieldIndexes =
        {
            RankCategoryFieldIndex.fldCustomReport ,
            RankCategoryFieldIndex.fldCustomReport2
        } ;

    } // class
} // partial namespace
