/*
 * Builds the schema description of tblPersonPreference once, in the static initializers: eight
 * fields with defaults, a primary key, four foreign keys and no indexes. GetInvariantMetadata
 * combines those parts into the Invariant object, and Instance wraps that object in a
 * RecordMetadata.
 */
using DalneTor.Metadata;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata {
	#region PersonPreferenceMetadata

	public static class PersonPreferenceMetadata {

		#region GetMetadata

		public const string TableName = "tblPersonPreference";
		readonly static RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		/// <summary>
		/// Must stay declared after _invariantInstance. Static initializers run in textual order,
		/// so moving this line above would pass null to RecordMetadata.
		/// </summary>
		readonly static RecordMetadata          _instance          = new RecordMetadata(_invariantInstance);

		public static RecordInvariantMetadata Invariant {
			get { return _invariantInstance; }
		}

		public static RecordMetadata Instance {
			get { return _instance; }
		}

        static RecordInvariantMetadata GetInvariantMetadata() {
			return new RecordInvariantMetadata(
				TableName,
				GetFields(),
				GetPrimaryKey(),
				GetForeignKeys(),
				GetIndexes()
			);
		}

		/// <summary>
		/// The array position of each entry is the field index that PersonPreference's getters and
		/// the foreign keys use. For example, fldModifiedById sits at 7 and ModifiedById reads
		/// GetInt32(7), so reordering entries means changing both places.
		/// </summary>
		static FieldInvariantMetadata[] GetFields() {
			return new FieldInvariantMetadata[] {

				new FieldInvariantMetadata("fldPerson"          , 0               ), // 0
				new FieldInvariantMetadata("fldRoleMembership"  , -1              ), // 1
				new FieldInvariantMetadata("fldPreference"      , 0               ), // 2
				new FieldInvariantMetadata("fldValue"           , ""          , 0 ), // 3
				new FieldInvariantMetadata("fldCreatorId"       , FP.UnknownId              ), // 4
				new FieldInvariantMetadata("fldDateCreatedUTC"  , FP.UnknownDate  ), // 5
				new FieldInvariantMetadata("fldDateModifiedUTC" , FP.UnknownDate  ), // 6
				new FieldInvariantMetadata("fldModifiedById"    , FP.UnknownId              ), // 7
			};
		}

		static RecordPrimaryKey GetPrimaryKey() {
			return new RecordPrimaryKey(
				3
			);
		}

		/// <summary>
		/// Returns null rather than an empty array when the table has no indexes.
		/// </summary>
		static RecordIndex[] GetIndexes() {
			return null;
		}

		/// <summary>
		/// Each RecordForeignKeyField names a local field position, the column it links to in the
		/// target table and, optionally, an int array; ignoreValues1 is shared by the CreatedBy
		/// and ModifiedBy links.
		/// </summary>
		static RecordForeignKey[] GetForeignKeys() {
			// In GetFields, fldRoleMembership defaults to -1, and -1 is listed here along with
			// FP.UnknownId for the RoleMember link.
			int[] ignoreValues0 = new int[] { -1, FP.UnknownId };
			int[] ignoreValues1 = new int[] { FP.UnknownId };
			return new RecordForeignKey[] {

				new RecordForeignKey( // PersonPreference |--> Person.fldPerson
					new RecordForeignKeyField(0, "fldPerson")
					, "tblPerson"
				),
				new RecordForeignKey( // PersonPreference |--> RoleMember.fldId
					new RecordForeignKeyField(1, "fldId", ignoreValues0)
					, "tblRoleMember"
				),
				new RecordForeignKey( // PersonPreference |--> Person.fldPerson [CreatedBy]
					new RecordForeignKeyField(4, "fldPerson", ignoreValues1)
					, "tblPerson"
				),
				new RecordForeignKey( // PersonPreference |--> Person.fldPerson [ModifiedBy]
					new RecordForeignKeyField(7, "fldPerson", ignoreValues1)
					, "tblPerson"
				),
			};
		}

		#endregion
	}

	#endregion

}
