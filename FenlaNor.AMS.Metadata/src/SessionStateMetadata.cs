/*
 * Builds, when the class is first used, the layout that SessionState records use: the table name,
 * eleven field definitions with defaults, a primary key, one foreign key and no index list.
 * GetInvariantMetadata gathers these into a RecordInvariantMetadata, which is then wrapped in a
 * RecordMetadata. SessionState reads Invariant to create and validate its records, so the field
 * order here fixes each property's slot.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using System;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// SessionState - Metadata (Table, Standard)
    /// </summary>
    public static class SessionStateMetadata
    {
        public const string TableName = "tblSessionState";
    
        /// <summary>
        /// Static initializers run in textual order, so this must stay above _instance; moved below
        /// it, _instance would be built from a null invariant.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static readonly RecordMetadata _instance = new RecordMetadata( _invariantInstance );
    
        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }
    
        public static RecordMetadata Instance
        {
            get { return _instance; }
        }
    
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(
                TableName, 
                GetFields(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes()
            );
        }    
    
        private static FieldInvariantMetadata[] GetFields()
        {
            // Array position is the slot SessionState passes to RecordData: fldSessionId is 0,
            // fldPersonId 1, up to fldIPAddressOriginal at 10, so inserting or reordering entries
            // shifts every accessor. String fields take an empty default plus a number such as 32
            // or 50.
            return new FieldInvariantMetadata[]
            {
    
                new FieldInvariantMetadata( 
                    "fldSessionId", 
                    "", 
                    32
                ),    
    
                new FieldInvariantMetadata( 
                    "fldPersonId", 
                    FP.UnknownId
                ),    
    
                new FieldInvariantMetadata( 
                    "fldDateTimeCreatedUtc", 
                    FP.UnknownDate
                ),    
    
                new FieldInvariantMetadata( 
                    "fldIdentityProviderId", 
                    FP.UnknownId
                ),    
    
                new FieldInvariantMetadata( 
                    "fldMechanism", 
                    (Int16)0
                ),    
    
                new FieldInvariantMetadata( 
                    "fldTimeZoneOffsetMinutes", 
                    (Int16)(-1)
                ),    
    
                new FieldInvariantMetadata( 
                    "fldCultureString", 
                    "", 
                    20
                ),    
    
                new FieldInvariantMetadata( 
                    "fldFirstName", 
                    "", 
                    30
                ),    
    
                new FieldInvariantMetadata( 
                    "fldLastName", 
                    "", 
                    30
                ),    
    
                new FieldInvariantMetadata( 
                    "fldIPAddress", 
                    "", 
                    50
                ),    
    
                new FieldInvariantMetadata( 
                    "fldIPAddressOriginal", 
                    "", 
                    50
                )
    
            };
        }    
        
        private static RecordPrimaryKey GetPrimaryKey()
        {
            // The key is the single fldPersonId column, given by its SessionStateFieldIndex value
            // cast to int.
            return new RecordPrimaryKey(
                (int)SessionStateFieldIndex.fldPersonId
            ); 
            
        }
        
        private static RecordIndex[] GetIndexes()
        {
            // Returns null, so the layout is built with no index array.
            return null;
        }
        
        private static RecordForeignKey[] GetForeignKeys()
        {
            int[] ignoreValues;
            
            // FP.UnknownId is also the default GetFields gives fldPersonId, so a freshly created
            // record carries exactly the value listed here.
            ignoreValues = new int[] 
            { 
                FP.UnknownId
            };
            // One foreign key: the fldPersonId slot refers to fldPerson in tblPerson.
            return new RecordForeignKey[]
            {
                new RecordForeignKey( 
                    new RecordForeignKeyField( 
                    (int)SessionStateFieldIndex.fldPersonId, "fldPerson", ignoreValues 
                    ), "tblPerson" 
                )
            };
        }
    }
}
