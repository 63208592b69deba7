/*
 * Describes the tblGACode table once as static metadata. The field list, primary key, one foreign
 * key to tblGACodeType and no indexes are assembled into a RecordInvariantMetadata, which is then
 * paired with a private Specific object holding game-analysis options. Both objects are built by
 * static initializers and exposed read-only through Invariant and Instance.
 */
using DalneTor.Metadata;
using System;

namespace DalneTor.GameAnalysis.Metadata
{
	public static class GACodeMetadata
	{
		public const string TableName = "tblGACode";

		public static RecordMetadata Instance
		{
			get
			{
				return _instance;
			}
		}

		public static RecordInvariantMetadata Invariant
		{
			get
			{
				return _invariantInstance;
			}
		}

		private static RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(GACodeMetadata.TableName, GetInvariantFieldMetadata(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
		{
			// Array position is each field's ordinal; it must match the numbers GACode passes to
			// RecordData and the field 0 used by the foreign key. fldExternalId0 and
			// fldExternalId1 have no named property in GACode.
			return new []
				{
					new FieldInvariantMetadata("fldCodeType", 0),
					new FieldInvariantMetadata("fldCode", 0),
					new FieldInvariantMetadata("fldDescription", "Unknown", 64),
					new FieldInvariantMetadata("fldExportCode1", "-", 20),
					new FieldInvariantMetadata("fldSortOrder", 0),
					new FieldInvariantMetadata("fldDefault", false),
					new FieldInvariantMetadata("fldActive", true),
					new FieldInvariantMetadata("fldInteger1", 0),
					new FieldInvariantMetadata("fldInteger2", 0),
					new FieldInvariantMetadata("fldInteger3", 0),
					new FieldInvariantMetadata("fldInteger4", 0),
					new FieldInvariantMetadata("fldInteger5", 0),
					new FieldInvariantMetadata("fldBoolean1", false),
					new FieldInvariantMetadata("fldBoolean2", false),
					new FieldInvariantMetadata("fldBoolean3", false),
					new FieldInvariantMetadata("fldBoolean4", false),
					new FieldInvariantMetadata("fldBoolean5", false),
					new FieldInvariantMetadata("fldString1", "-", 64),
					new FieldInvariantMetadata("fldString2", "-", 64),
					new FieldInvariantMetadata("fldString3", "-", 64),
					new FieldInvariantMetadata("fldString4", "-", 64),
					new FieldInvariantMetadata("fldString5", "-", 64),
					new FieldInvariantMetadata("fldExternalId0", 0),
					new FieldInvariantMetadata("fldExternalId1", 0)
				};
		}

		private static RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(2);
		}

		private static RecordIndex[] GetIndexes()
		{
			// No indexes are declared for this table.
			return null;
		}

		private static RecordForeignKey[] GetForeignKeys()
		{
			return new []
				{
					new RecordForeignKey(new RecordForeignKeyField(0, "fldCodeType"), "tblGACodeType")
				};
		}

		/// <summary>
		/// Static field initializers run in textual order, so this must stay above _instance, which
		/// would otherwise be built with a null invariant.
		/// </summary>
		private static readonly RecordInvariantMetadata _invariantInstance = GACodeMetadata.GetInvariantMetadata();
		private static readonly RecordMetadata _instance = new RecordMetadata(GACodeMetadata._invariantInstance, GACodeMetadata.Specific.Instance);

		/// <summary>
		/// Stateless singleton: the constructor is private and the only instance is the static
		/// _instance below.
		/// </summary>
		private sealed class Specific : IRecordMetadataGameAnalysis
		{
			public static Specific Instance
			{
				get
				{
					return GACodeMetadata.Specific._instance;
				}
			}

			private Specific()
			{
			}

			public bool ImportableAcrossCallTypes
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// ImportExport exports only rows whose code type is 6 or 7. Standalone returns an empty
			/// condition. Any other export type throws.
			/// </summary>
			public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
			{
				switch (exportType)
				{
				case RecordExportTypeGameAnalysis.ImportExport:
					{
						SqlBuilder sqlBuilder = ExtractGameAnalysis.CreateDefaultSqlBuilder();
						// The condition is built on fldCodeType, field position 0.
						sqlBuilder.AppendNameIn(GACodeFieldIndex.fldCodeType, new int[] { 6, 7 });
						return sqlBuilder.ToString();
					}
				case RecordExportTypeGameAnalysis.Standalone:
					return "";
				default:
					throw new NotSupportedException("Unsupported export type = " + exportType.ToString());
				}
			}

			private static readonly Specific _instance = new Specific();
		}
	}
}
