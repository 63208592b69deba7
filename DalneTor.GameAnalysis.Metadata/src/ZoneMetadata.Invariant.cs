/*
 * ZoneMetadata builds the Zone record's layout once, on first use of the type. The layout is the
 * table name, 26 field definitions matching Zone's 26 properties, a primary key, and no indexes or
 * foreign keys, combined into one RecordInvariantMetadata. That object is then paired with the
 * nested Specific singleton to form the full RecordMetadata returned by Instance. Invariant hands
 * out the layout alone for Zone's constructors and validation.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Represents the class that provides information
    /// about the Zone record.
    /// </summary>
    public static partial class ZoneMetadata
    {
        #region Constants - Public

        /// <summary>
        /// A const is copied into each compiled caller, so renaming the table also means rebuilding
        /// any assembly that reads TableName.
        /// </summary>
        public const string TableName = "tblZone";

        #endregion

        #region Construction

        static readonly RecordInvariantMetadata _invariantInstance =
            GetInvariantMetadata();

        // using explicit static constructor to make sure _instance gets
        // initialized after _invariantInstance.
        static ZoneMetadata()
        {
        }

        /// <summary>
        /// Reads _invariantInstance, so this field must stay below it in this file: initializers
        /// run in textual order, and if it were moved above, it would receive null.
        /// </summary>
        static readonly RecordMetadata _instance =
            new RecordMetadata(_invariantInstance, Specific.Instance);

        #endregion

        #region Properties - Public

        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        ///<summary>
        /// The metadata for the Zone record.
        /// </summary>
        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        #endregion

        #region Methods - Private

        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            // Each Get helper runs only inside this call, during static initialization. The
            // arguments go in the order table, fields, primary key, foreign keys, indexes.
            return new RecordInvariantMetadata(
                TableName, GetInvariantFieldMetadata(), GetPrimaryKey(),
                GetForeignKeys(), GetIndexes());
        }
        
        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // Each field's overload is picked by the type of its literal: an Int32, Double or
            // Boolean alone, or a string followed by a number for the text fields.
            return new FieldInvariantMetadata[]
            {
                new FieldInvariantMetadata("fldZone", -1),
                new FieldInvariantMetadata("fldDescriptionPreA", "-", 50),
                new FieldInvariantMetadata("fldDescriptionPostA", "-", 50),
                new FieldInvariantMetadata("fldIncludedTeamA", "A", 1),
                new FieldInvariantMetadata("fldXX1A", 0.0d),
                new FieldInvariantMetadata("fldXX2A", 0.0d),
                new FieldInvariantMetadata("fldYY1A", 0.0d),
                new FieldInvariantMetadata("fldYY2A", 0.0d),
                new FieldInvariantMetadata("fldDescriptionPreB", "-", 50),
                new FieldInvariantMetadata("fldDescriptionPostB", "-", 50),
                new FieldInvariantMetadata("fldIncludedTeamB", "B", 1),
                new FieldInvariantMetadata("fldXX1B", 0.0d),
                new FieldInvariantMetadata("fldXX2B", 0.0d),
                new FieldInvariantMetadata("fldYY1B", 0.0d),
                new FieldInvariantMetadata("fldYY2B", 0.0d),
                new FieldInvariantMetadata("fldStartZoneFlag", false),
                new FieldInvariantMetadata("fldChannel", 0),
                new FieldInvariantMetadata("fldChannelDescription", "-", 30),
                new FieldInvariantMetadata("fldChannelFontSize", 8),
                new FieldInvariantMetadata("fldSection", 0),
                new FieldInvariantMetadata("fldSectionDescription", "-", 30),
                new FieldInvariantMetadata("fldSectionFontSize", 8),
                new FieldInvariantMetadata("fldPhysicalX1", 0),
                new FieldInvariantMetadata("fldPhysicalX2", 0),
                new FieldInvariantMetadata("fldPhysicalY1", 0),
                new FieldInvariantMetadata("fldPhysicalY2", 0)} 
                ;
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1 /* version */);
        }

        private static RecordIndex[] GetIndexes()
        {
            // Null, not an empty array, is passed on, so RecordInvariantMetadata gets no index
            // list at all; the same holds for the foreign keys below.
            return null;
        }

        private static RecordForeignKey[] GetForeignKeys()
        {
            return null;
        }
        #endregion
    }
}
