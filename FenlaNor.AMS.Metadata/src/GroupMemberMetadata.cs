/*
 * Builds the schema description of the tblGroupMember table once, when the class is first
 * initialized. It exposes that description as an invariant metadata object and as a RecordMetadata
 * wrapped around the same object. GetInvariantMetadata combines the table name with the field
 * list, primary key, foreign keys and indexes from the private builders, and the two static
 * readonly fields hold the results.
 */
using C = DalneTor.Core.FP;

namespace FenlaNor.AMS.Metadata
{
	public static class GroupMemberMetadata
	{
		// {INVARIANT_METADATA_INSTANCE_STATEMENT}
		public static DalneTor.Metadata.RecordInvariantMetadata Invariant
		{
			get
			{
				return _invariantInstance;
			}
		}

		// {READ/WRITE_METADATA_INSTANCE_STATEMENT}
		public static DalneTor.Metadata.RecordMetadata Instance
		{
			get
			{
				return _instance;
			}
		}

		// {INVARIANT_METADATA_STATEMENT}
		private static DalneTor.Metadata.RecordInvariantMetadata GetInvariantMetadata()
		{
			return new DalneTor.Metadata.RecordInvariantMetadata( TableName, GetFields(), GetPrimaryKey(), GetForeignKeys(), GetIndexes() );
		}

		/// <summary>
		/// Each entry pairs a column name with a default value, and fldNote also takes 75 after its
		/// empty-string default. The positions in this array, 0 to 16, match the numbers in the
		/// foreign keys below; for example, 13 is fldCreator and 14 is fldModifiedBy.
		/// </summary>
		private static DalneTor.Metadata.FieldInvariantMetadata[] GetFields()
		{
			return new DalneTor.Metadata.FieldInvariantMetadata[]
			{
				new DalneTor.Metadata.FieldInvariantMetadata( "fldId", 0 ),
				new DalneTor.Metadata.FieldInvariantMetadata( "fldGroup", C.UnknownId ),
				new DalneTor.Metadata.FieldInvariantMetadata( "fldRoleMembership", 0 ),
				new DalneTor.Metadata.FieldInvariantMetadata( "fldDateStart", C.UnknownDate ),
				new DalneTor.Metadata.FieldInvariantMetadata( "fldDateEnd", C.UnknownDate ),
				new DalneTor.Metadata.FieldInvariantMetadata( "fldMembershipStatus", 400 ),
				new DalneTor.Metadata.FieldInvariantMetadata( "fldMembershipType", 100 ),
				new DalneTor.Metadata.FieldInvariantMetadata( "fldDateApplied", C.UnknownDate ),
				new DalneTor.Metadata.FieldInvariantMetadata( "fldDateOffered", C.UnknownDate ),
				new DalneTor.Metadata.FieldInvariantMetadata( "fldDateRejected", C.UnknownDate ),
				new DalneTor.Metadata.FieldInvariantMetadata( "fldDateAccepted", C.UnknownDate ),
				new DalneTor.Metadata.FieldInvariantMetadata( "fldDateDeclined", C.UnknownDate ),
				new DalneTor.Metadata.FieldInvariantMetadata( "fldNote", "", 75 ),
				new DalneTor.Metadata.FieldInvariantMetadata( "fldCreator", C.UnknownId ),
				new DalneTor.Metadata.FieldInvariantMetadata( "fldModifiedBy", C.UnknownId ),
				new DalneTor.Metadata.FieldInvariantMetadata( "fldDateCreatedUTC", C.UnknownDate ),
				new DalneTor.Metadata.FieldInvariantMetadata( "fldDateModifiedUTC", C.UnknownDate ),
			};
		}

		// {PRIMARY_KEY_STATEMENT}
		private static DalneTor.Metadata.RecordPrimaryKey GetPrimaryKey()
		{
			return new DalneTor.Metadata.RecordPrimaryKey( 1 );
		}

		// {INDEX_STATEMENT}
		private static DalneTor.Metadata.RecordIndex[] GetIndexes()
		{
			// Each RecordIndex takes two int arrays, and every number used here falls between 1
			// and 6, inside the 17 field positions.
			return new DalneTor.Metadata.RecordIndex[]
			{
				new DalneTor.Metadata.RecordIndex(
					new int[]
					{
						1,
						2,
						3,
						4,
					},
					new int[]
					{
						6,
					}
				),
				new DalneTor.Metadata.RecordIndex(
					new int[]
					{
						2,
						6
					},
					new int[]
					{
						3,
						4
					}
				),
				new DalneTor.Metadata.RecordIndex(
					new int[]
					{
						4
					},
					new int[]
					{
						1,
						2,
						3,
					}
				)
			};
		}

		// {FOREIGN_KEY_STATEMENT}
		private static DalneTor.Metadata.RecordForeignKey[] GetForeignKeys()
		{
			// This single array, holding only C.UnknownId, is shared by both foreign keys to
			// tblPerson.
			int[] personIdInvalidValues = new int[] { C.UnknownId };
			// The first numbers match positions in GetFields: 1 is fldGroup to tblGroup, 2 is
			// fldRoleMembership to tblRoleMember paired with fldId, and 13 and 14 are fldCreator
			// and fldModifiedBy to tblPerson paired with fldPerson.
			return new DalneTor.Metadata.RecordForeignKey[]
			{
				new DalneTor.Metadata.RecordForeignKey(
					new DalneTor.Metadata.RecordForeignKeyField( 1, "fldGroup" ),
					"tblGroup"
				),
				new DalneTor.Metadata.RecordForeignKey(
					new DalneTor.Metadata.RecordForeignKeyField( 2, "fldId"
					),
					"tblRoleMember"
				),
				new DalneTor.Metadata.RecordForeignKey(
					new DalneTor.Metadata.RecordForeignKeyField( 13, "fldPerson", personIdInvalidValues ),
					"tblPerson"
				),
				new DalneTor.Metadata.RecordForeignKey(
					new DalneTor.Metadata.RecordForeignKeyField( 14, "fldPerson", personIdInvalidValues ),
					"tblPerson"
				),
			};
		}

		// {CLASS_STATEMENT}
		private static readonly DalneTor.Metadata.RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		/// <summary>
		/// Declared after _invariantInstance because static field initializers run in text order;
		/// in the reverse order this would be built from a null value.
		/// </summary>
		private static readonly DalneTor.Metadata.RecordMetadata _instance = new DalneTor.Metadata.RecordMetadata( _invariantInstance );

		/// <summary>
		/// A const, so it already holds its value when GetInvariantMetadata reads it during static
		/// initialization.
		/// </summary>
		public const string TableName = "tblGroupMember";  // {TABLE_NAME}
	}
}
