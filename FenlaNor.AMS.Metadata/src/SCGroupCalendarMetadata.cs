/*
 * Describes the tblSCGroupCalendar table to the data layer: a fixed list of field names with
 * default values, a primary key, and null for foreign keys and indexes. The description is built
 * once in static initializers and shared as an invariant object and a RecordMetadata wrapped
 * around it.
 */
using DalneTor.Core;
using DalneTor.Metadata;
using System.Diagnostics.CodeAnalysis;

namespace FenlaNor.AMS.Metadata {
    public static class SCGroupCalendarMetadata {

        public const string TableName = "tblSCGroupCalendar";

        public static RecordInvariantMetadata Invariant {
            get => _invariantInstance;
        }

        public static RecordMetadata Instance {
            get => _instance;
        }

        static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        static FieldInvariantMetadata[] GetFields()
        {
            // Each entry pairs a column name with its default: ids default to FP.UnknownId, dates
            // to FP.UnknownDate, both colours to -1 and the access flag to false.
            return new [] {
                new FieldInvariantMetadata ("fldGroupCalendar", FP.UnknownId),
                new FieldInvariantMetadata ("fldName", "", 60),
                new FieldInvariantMetadata ("fldCreator", FP.UnknownId),
                new FieldInvariantMetadata ("fldModifiedBy", FP.UnknownId),
                new FieldInvariantMetadata ("fldDateCreated", FP.UnknownDate),
                new FieldInvariantMetadata ("fldDateLastUpdated", FP.UnknownDate),
                new FieldInvariantMetadata ("fldImage", FP.UnknownId),
                new FieldInvariantMetadata ("fldBackgroundColor", -1),
                new FieldInvariantMetadata ("fldForegroundColor", -1),
                new FieldInvariantMetadata ("fldAccessGrantedViaGroupMembership", false),
                new FieldInvariantMetadata ("fldRegion", FP.UnknownId)
            };
        }

        static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }
        
        /// <summary>
        /// Returns null rather than an empty array, and GetForeignKeys does the same.
        /// </summary>
        static RecordIndex[]? GetIndexes()
        {
            return null;
        }
        
        static RecordForeignKey[]? GetForeignKeys()
        {
            return null;
        }
        
        
        /// <summary>
        /// Static initializers run in textual order, so this field must stay above _instance, which
        /// reads it; swapped, _instance would be built from null.
        /// </summary>
        static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
        
    }
}
