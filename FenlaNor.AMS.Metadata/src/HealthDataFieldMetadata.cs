/*
 * Builds, once per process through static field initializers, the fixed metadata for the
 * tblHealthDataField table: six field definitions, a primary key, and null foreign keys and
 * indexes. That invariant description is then wrapped in a RecordMetadata exposed through
 * Instance.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public static class HealthDataFieldMetadata
	{
		// Invariant
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		/// <summary>
		/// _invariantInstance must stay declared above _instance, because static initializers run
		/// in textual order and _instance would otherwise be built from null.
		/// </summary>
		public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }

		// Dynamic
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
        public static RecordMetadata Instance { get { return _instance; } }

        /// <summary>
        /// Being const, TableName is available to GetInvariantMetadata during static initialization
        /// wherever it is declared.
        /// </summary>
        public const string TableName = "tblHealthDataField";

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
            return new RecordInvariantMetadata(TableName, GetFields(), 
                GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		private static FieldInvariantMetadata[] GetFields()
		{
			return new FieldInvariantMetadata[] 
			{
				new FieldInvariantMetadata("fldHealthDataPointId", FP.UnknownId),
                new FieldInvariantMetadata("fldHealthDataFieldId", FP.UnknownId),
                new FieldInvariantMetadata("fldInt32Value", FP.UnknownId),
                new FieldInvariantMetadata("fldStringValue", "", 0),
                new FieldInvariantMetadata("fldFloatValue", 28d),
                new FieldInvariantMetadata("fldFieldType", FP.UnknownId)
            };
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(2);
		}

		private static RecordIndex[] GetIndexes()
		{
			// Null rather than an empty array marks that no indexes are declared.
			return null;
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			return null;
		}
	}
}
