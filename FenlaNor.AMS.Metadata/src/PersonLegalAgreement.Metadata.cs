/*
 * Describes the tblPersonLegalAgreement table as record metadata: six fields with default values,
 * a primary key, three foreign keys and no indexes. The pieces are built once, when the type is
 * initialized, into a shared invariant object. That object is then wrapped in a variant
 * RecordMetadata.
 */
using DalneTor.Core;
using DalneTor.Metadata;
namespace FenlaNor.AMS.Metadata
{
	public static class PersonLegalAgreementMetadata
	{

		/// <summary>
		/// The virtual table name used for a PersonLegalAgreement.
		/// </summary>
		public const string TableName = "tblPersonLegalAgreement";

		/// <summary>
		/// Gets the invariant metadata for a PersonLegalAgreement.
		/// </summary>
		public static RecordInvariantMetadata Invariant
		{
			get
			{
				return _invariantInstance;
			}
		}

		/// <summary>
		/// Gets the variant metadata for a PersonLegalAgreement.
		/// </summary>
		public static RecordMetadata Instance
		{
			get
			{
				return _instance;
			}
		}

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		private static FieldInvariantMetadata[] GetFields()
		{
			// The array order sets each field's column index, from 0 to 5, which the foreign keys
			// below refer to by number.
			return new[]
			{
				new FieldInvariantMetadata("fldPersonLegalAgreementId", 0),
				new FieldInvariantMetadata("fldPersonId", 0),
				new FieldInvariantMetadata("fldLegalAgreementId", 0),
				new FieldInvariantMetadata("fldDateAgreedUtc", FP.UnknownDate),
				new FieldInvariantMetadata("fldDateUpdatedUtc", FP.UnknownDate),
				new FieldInvariantMetadata("fldUpdatedById", 0),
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
			// The indexes 1, 2 and 5 are positions in the GetFields array, so reordering fields
			// means renumbering these.
			return new RecordForeignKey[]
			{
				new RecordForeignKey(new RecordForeignKeyField(1,"fldPerson"),"tblPerson"),
				new RecordForeignKey(new RecordForeignKeyField(2,"fldLegalAgreementId"),"tblLegalAgreement"),
				new RecordForeignKey(new RecordForeignKeyField(5,"fldPerson"),"tblPerson"),
			};
		}

		private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		/// <summary>
		/// This must stay below _invariantInstance, because static field initializers run in
		/// textual order and would otherwise pass null here.
		/// </summary>
		private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance);
	}
}
