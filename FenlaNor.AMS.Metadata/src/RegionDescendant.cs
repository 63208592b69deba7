/*
 * Pairs a row wrapper holding two region ids with the static metadata that describes its table.
 * The wrapper keeps its values in a RecordData that is either built from
 * RegionDescendantMetadata.Invariant or checked against it. That metadata is built once, when the
 * static class initializes.
 */
using System.Data;
using System.Data.Common;
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// HEY!  This class was generated and any change will disappear.
    /// </summary>
    public sealed class RegionDescendant
    {
        private readonly RecordData _data;

        public RegionDescendant()
        {
            _data = new RecordData(RegionDescendantMetadata.Invariant);
        }
        public RegionDescendant(RecordData data)
        {
            // Validation runs before assignment, and the passed instance is stored as is.
            Utilities.ValidateRecordData(data, RegionDescendantMetadata.Invariant);
            _data = data;
        }
        public static RegionDescendant Create(RecordData data)
        {
            return new RegionDescendant(data);
        }
        public RecordData RecordData { get { return _data; } }
        public RegionDescendant Clone() { return Create(_data.Clone()); }

        /// <summary>
        /// Positions 0 and 1 match the field order returned by GetFields below.
        /// </summary>
        public int RegionId { get { return _data.GetInt32(0); } set { _data.SetInt32(0, value); } }
        public int DescendantId { get { return _data.GetInt32(1); } set { _data.SetInt32(1, value); } }
    }
    /// <summary>
    /// HEY!  This class was generated and any change will disappear.
    /// </summary>
    public static class RegionDescendantMetadata
    {
        public const string TableName = "tblRegionDescendant";
        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }
        public static RecordMetadata Instance { get { return _instance; } }

        /// <summary>
        /// Static initializers run in textual order, so _invariantInstance is built before
        /// _instance uses it; moving _instance above this line would hand null to RecordMetadata.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            var invariant = new RecordInvariantMetadata(
                TableName,
                GetFields(),
                GetPrimaryKey(),
                GetForeignKeys(),
                GetIndexes());
            return invariant;
        }
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
        private static FieldInvariantMetadata[] GetFields()
        {
            // Both fields get the same AutoIncrementSource value.
            const int AutoIncrementSource = FP.UnknownId;
            return new[]
            {
                new FieldInvariantMetadata("fldRegionId", AutoIncrementSource),
                new FieldInvariantMetadata("fldDescendantId", AutoIncrementSource),
            };
        }
        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(2);
        }
        private static RecordIndex[] GetIndexes()
        {
            // No indexes are declared; null goes into the invariant constructor.
            return null;
        }
        private static RecordForeignKey[] GetForeignKeys()
        {
            // Both fields, at positions 0 and 1, reference tblRegion with the prefix "fldRegion",
            // so each id in a row points at a region row.
            return new[]
            {
                new RecordForeignKey(new RecordForeignKeyField(0, "fldRegion" /*prefix*/), "tblRegion"),
                new RecordForeignKey(new RecordForeignKeyField(1, "fldRegion" /*prefix*/), "tblRegion"),
            };
        }
    }
}
