/*
 * Describes the tblOfficial table to the metadata layer: its field list, a primary key, one
 * foreign key from fldCountry to tblCountry, and no indexes. GetInvariantMetadata builds a
 * RecordInvariantMetadata from these parts, and that object is combined with the nested Specific
 * object in the RecordMetadata exposed by Instance. Both objects are created once in static
 * fields. Specific chooses which officials an export keeps: the unknown-id official plus any
 * official named in an official column of the exported matches.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public static class OfficialMetadata
	{
		/// <summary>
		/// Official2RepLevelMetadata also uses this name as the target of its fldOfficial foreign
		/// key.
		/// </summary>
		public const string TableName = "tblOfficial";
		/// <summary>
		/// Shared constant; fldInitials is declared with it below.
		/// </summary>
		public const int ExportTextCount = 10;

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

		static private RecordInvariantMetadata GetInvariantMetadata()
		{
			return new RecordInvariantMetadata(TableName, GetInvariantFieldMetadata(), GetPrimaryKey(), GetForeignKeys(), GetIndexes());
		}

		/// <summary>
		/// fldExternalIds0 through fldExternalIds11 are twelve text columns of identical shape.
		/// </summary>
		static private FieldInvariantMetadata[] GetInvariantFieldMetadata()
		{
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldOfficial", 0),
				new FieldInvariantMetadata("fldInitials", string.Empty, ExportTextCount),
				new FieldInvariantMetadata("fldSurname", string.Empty, 30),
				new FieldInvariantMetadata("fldOtherNames", string.Empty, 30),
				new FieldInvariantMetadata("fldNameFormat", 1),

				new FieldInvariantMetadata("fldMaxHeartRateBpm",
					180),
				new FieldInvariantMetadata("fldMaxSprintSpeedCps",
					750),

				new FieldInvariantMetadata("fldActiveFlag", true),
				new FieldInvariantMetadata("fldOfficialNumber", 0),

				new FieldInvariantMetadata("fldCountry", 0),

				new FieldInvariantMetadata("fldIsOfficialByLevelMask", 1),
				new FieldInvariantMetadata("fldIsActiveByLevelMask", 1),

				new FieldInvariantMetadata("fldExternalIds0", string.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds1", string.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds2", string.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds3", string.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds4", string.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds5", string.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds6", string.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds7", string.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds8", string.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds9", string.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds10", string.Empty, 0),
				new FieldInvariantMetadata("fldExternalIds11", string.Empty, 0),

				new FieldInvariantMetadata("fldUpdateDateTimeUtc", FP.UnknownDate),
				new FieldInvariantMetadata("fldUpdateLicenceNumber", 0),
			};
		}

		static private RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(1);
		}

		static private RecordIndex[] GetIndexes()
		{
			return null;
		}

		static private RecordForeignKey[] GetForeignKeys()
		{
            return new RecordForeignKey[]
            {
                new RecordForeignKey(new RecordForeignKeyField((int)OfficialFieldIndex.fldCountry,
                    "fldCountry"),
                    "tblCountry"),
            };
		}

        #region Nested types

		sealed private class Specific : IRecordMetadataGameAnalysis
		{
			static public Specific Instance
			{
				get
				{
					return _instance;
				}
			}

			private Specific()
			{
			}

	        #region Implementation of IRecordMetadataGameAnalysis

			public bool ImportableAcrossCallTypes
			{
				get
				{
					return true;
				}
			}

			/// <summary>
			/// Export types other than ImportExport and Standalone throw NotSupportedException. A
			/// context that is not an ExportContext_Match fails the cast below with
			/// InvalidCastException.
			/// </summary>
			public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
			{
				if (exportType != RecordExportTypeGameAnalysis.ImportExport && exportType != RecordExportTypeGameAnalysis.Standalone)
					throw new NotSupportedException("Unsupported export type = " + exportType.ToString());

				string matchIdsSqlCondition = ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match)context).MatchCalls, MatchFieldIndex.fldMatch, null);

                var sqlBuilder = ExtractGameAnalysis.CreateDefaultSqlBuilder();
				
                // The condition begins with the unknown-id test and gains one OR ... IN subquery
                // per official column of tblMatch. With columns A and B and match condition C, it
                // reads: fldOfficial = unknown OR fldOfficial IN ( SELECT A FROM tblMatch WHERE C)
                // OR fldOfficial IN ( SELECT B FROM tblMatch WHERE C).
                sqlBuilder
                    .AppendNameEqualsValue(OfficialFieldIndex.fldOfficial, DalneTor.Core.FP.UnknownId);
				
                // If GetAllOfficialFieldIndexes yields nothing, the result is only the fldOfficial
                // = FP.UnknownId test.
                foreach (MatchFieldIndex index in MatchMetadata.GetAllOfficialFieldIndexes())
                {
                    sqlBuilder
                        .Append(" OR ")
                        .AppendName(OfficialFieldIndex.fldOfficial)
                        .Append(" IN ");

					sqlBuilder.Append('(');
                    sqlBuilder.Append(" SELECT ").AppendName(index);
                    sqlBuilder.Append("   FROM ").AppendName("tblMatch");
                    // An empty match condition leaves out the WHERE, so every match row
                    // contributes its officials.
                    if (!string.IsNullOrEmpty(matchIdsSqlCondition))
                    {
						sqlBuilder.Append("  WHERE ").Append(matchIdsSqlCondition);
                    }
					sqlBuilder.Append(')');
				
				}
				return sqlBuilder.ToString();
			}

	        #endregion

			static private readonly Specific _instance = new Specific();
		}

        #endregion
		
		/// <summary>
		/// Static initializers run in textual order, so this field must precede _instance, or
		/// RecordMetadata would receive null.
		/// </summary>
		static private readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		static private readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);
	}
}
