/*
 * Builds the online-activity table's schema once, when the type is first initialised, and shares
 * it through Invariant and Instance: fields with defaults, key, three foreign keys and no indexes.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	public static class OnlineActivityMetadata
	{
		public const string TableName = "tblOnlineActivity";

		public static RecordInvariantMetadata Invariant => _invariantInstance;
		public static RecordMetadata Instance => _instance;

		private static RecordInvariantMetadata GetInvariantMetadata() =>
			new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());

		private static FieldInvariantMetadata[] GetFields() => new[]
		{
			new FieldInvariantMetadata("fldPerson", FP.UnknownId),
			new FieldInvariantMetadata("fldPage", FP.UnknownId),
			new FieldInvariantMetadata("fldDateTime", FP.UnknownDate),
			new FieldInvariantMetadata("fldIPAddress", "", 50),
			new FieldInvariantMetadata("fldAction", FP.UnknownId),
			new FieldInvariantMetadata("fldAuditItem", FP.UnknownId),
			new FieldInvariantMetadata("fldKeyValue1", FP.UnknownId),
			new FieldInvariantMetadata("fldKeyValue2", FP.UnknownId),
			new FieldInvariantMetadata("fldText", "", 0),
			new FieldInvariantMetadata("fldCurrentRole", FP.UnknownId),
			new FieldInvariantMetadata("fldCurrentRegion", FP.UnknownId),
		};

		private static RecordPrimaryKey GetPrimaryKey() =>
			new RecordPrimaryKey(1);

		/// <summary>
		/// Passes null for the index list.
		/// </summary>
		private static RecordIndex[] GetIndexes() => null;

		/// <summary>
		/// Positions refer to the field list above. 0 is fldPerson pointing at tblPerson with no
		/// values ignored. 10 is fldCurrentRegion pointing at fldRegion, ignoring -1 and
		/// FP.UnknownId. 9 is fldCurrentRole pointing at fldRole, ignoring FP.UnknownId.
		/// </summary>
		private static RecordForeignKey[] GetForeignKeys() => new[]
		{
			new RecordForeignKey(
				new RecordForeignKeyField( 0, "fldPerson"),
				"tblPerson"),
			new RecordForeignKey(
				new RecordForeignKeyField(10, "fldRegion", new[] { -1, FP.UnknownId }),
				"tblRegion"),
			new RecordForeignKey(
				new RecordForeignKeyField( 9, "fldRole", new[] { FP.UnknownId }),
				"tblRole"),
		};

		/// <summary>
		/// Must come first, since field initialisers run in textual order and _instance reads this
		/// value.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance); // note: must be declared after _invariantInstance
	}
}
