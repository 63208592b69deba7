/*
 * Describes the tblAutoNumber table as a RecordInvariantMetadata with the fields fldType and
 * fldNext, a primary key, and null for both foreign keys and indexes. It is built once in static
 * initialisers and shared through Invariant and through a RecordMetadata wrapper in Instance.
 */
using DalneTor.Metadata;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
	public static class AutoNumberMetadata
	{
		public const string TableName = "tblAutoNumber";
		/// <summary>
		/// _invariantInstance is declared before _instance, and static fields initialise in text
		/// order, so the invariant already exists when _instance is constructed from it.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);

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
			return new FieldInvariantMetadata[] {
				new FieldInvariantMetadata("fldType", FP.UnknownId),
				new FieldInvariantMetadata("fldNext", 0)
			};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(1);
		}

		private static RecordIndex[] GetIndexes()
		{
			return null;
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			return null;
		}
	}
}
