/*
 * Builds the fixed schema for tblDepthChart once, when the type is initialized. It exposes that
 * schema as Invariant and, wrapped in a RecordMetadata, as Instance. The schema comes from four
 * private builders for fields, primary key, foreign keys and indexes.
 */
using System.Diagnostics.CodeAnalysis;
using DalneTor.Metadata;
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
	public static class DepthChartMetadata
	{
		public const string TableName = "tblDepthChart";

		private static readonly RecordInvariantMetadata _invariantInstance =
			GetInvariantMetadata();

		/// <summary>
		/// Static initializers run in textual order, so _invariantInstance must stay above this
		/// line; otherwise the RecordMetadata would be built from null.
		/// </summary>
		private static readonly RecordMetadata _instance =
			new RecordMetadata(_invariantInstance);

		public static RecordInvariantMetadata Invariant
		{
			get
			{
				return _invariantInstance;
			}
		}

		public static RecordMetadata Instance
		{
			get
			{
				return _instance;
			}
		}

		#region Invariant Metadata

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(
				TableName,
				GetFields(),
				GetPrimaryKey(),
				GetForeignKeys(),
				GetIndexes());
		}

		/// <summary>
		/// Array order fixes each field's slot: DepthChart reads slot 0 as fldDepthChart through
		/// slot 13 as fldShowMode. Inserting or moving an entry shifts every later property onto
		/// the wrong column.
		/// </summary>
		private static FieldInvariantMetadata[] GetFields()
		{
			return new FieldInvariantMetadata[]
				{
					new FieldInvariantMetadata("fldDepthChart", FP.UnknownId),
					new FieldInvariantMetadata("fldName", "", 255),
					new FieldInvariantMetadata("fldIsActive", true),
					new FieldInvariantMetadata("fldCreator", FP.UnknownId),
					new FieldInvariantMetadata("fldModifiedBy", FP.UnknownId),
					new FieldInvariantMetadata("fldDateCreatedUTC", FP.UnknownDate),
					new FieldInvariantMetadata("fldDateModifiedUTC", FP.UnknownDate),
					new FieldInvariantMetadata("fldSecurityModel", FP.UnknownId),
					new FieldInvariantMetadata("fldAccessModel", FP.UnknownId),
					new FieldInvariantMetadata("fldRankingColumnVisibility", "", 0),
					new FieldInvariantMetadata("fldRankingColumnSkillArea", "", 0),
					new FieldInvariantMetadata("fldRankingColumnRankArea", "", 0),
					new FieldInvariantMetadata("fldRatingToolOption", "", 0),
					new FieldInvariantMetadata("fldShowMode", 1)
				};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(1);
		}

		private static RecordIndex[] GetIndexes()
		{
			// No indexes are declared for this table.
			return null;
		}

		/// <summary>
		/// The two keys tie field 3 (fldCreator) and field 4 (fldModifiedBy) to fldPerson in
		/// tblPerson. Only the second key lists FP.UnknownId in ignoreValues.
		/// </summary>
		private static RecordForeignKey[] GetForeignKeys()
		{
			int[] ignoreValues = new[] {
				FP.UnknownId
			};

			return new RecordForeignKey[]
				{
					new RecordForeignKey(
						new RecordForeignKeyField(3, "fldPerson"),
						"tblPerson"),
					new RecordForeignKey(
						new RecordForeignKeyField(4,"fldPerson",ignoreValues),
						"tblPerson")
				};
		}

		#endregion
	}
}
