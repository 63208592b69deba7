/*
 * Describes the tblOfficial2RepLevel table to the metadata layer: seven fields, a primary key,
 * foreign keys into the official, rep level, season and match tables, and no indexes.
 * GetInvariantMetadata assembles these into one RecordInvariantMetadata, which is paired with the
 * nested Specific object in a RecordMetadata. Both are built once in static fields and exposed
 * through Invariant and Instance. Specific decides which rows an export keeps: those whose
 * official is the unknown id or appears in an official column of the exported matches.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public static class Official2RepLevelMetadata
	{
		public const string TableName = "tblOfficial2RepLevel";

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

		static private FieldInvariantMetadata[] GetInvariantFieldMetadata()
		{
			return new FieldInvariantMetadata[]
			{
				new FieldInvariantMetadata("fldOfficial", 0),
				new FieldInvariantMetadata("fldRepLevel", 0),
				new FieldInvariantMetadata("fldDebutSeason", 0),
				new FieldInvariantMetadata("fldDebutMatch", 0),
				new FieldInvariantMetadata("fldDebutNote", string.Empty, 0),
				new FieldInvariantMetadata("fldLastSeason", 0),
				new FieldInvariantMetadata("fldLastMatch", 0),
			};
		}

		static private RecordPrimaryKey GetPrimaryKey()
		{
			return new RecordPrimaryKey(2);
		}

		static private RecordIndex[] GetIndexes()
		{
			return null;
		}

		/// <summary>
		/// Keys are listed in their own order, not field order, and each field is located by
		/// casting its Official2RepLevelFieldIndex to int. Both season fields point to fldSeason in
		/// tblSeason and both match fields point to fldMatch in tblMatch. The extra value lists
		/// differ: the debut season lists -1 and FP.UnknownId, while the last season lists only -1.
		/// </summary>
		static private RecordForeignKey[] GetForeignKeys()
		{
			return new RecordForeignKey[]
			{
				new RecordForeignKey(
					new RecordForeignKeyField((int)Official2RepLevelFieldIndex.fldOfficial, "fldOfficial"),
					OfficialMetadata.TableName),
				new RecordForeignKey(
					new RecordForeignKeyField((int)Official2RepLevelFieldIndex.fldRepLevel, "fldRepLevel"),
					"tblRepLevel"),
				new RecordForeignKey(
					new RecordForeignKeyField((int)Official2RepLevelFieldIndex.fldLastSeason, "fldSeason", new int[] {-1}),
					"tblSeason"),
				new RecordForeignKey(
					new RecordForeignKeyField((int)Official2RepLevelFieldIndex.fldLastMatch, "fldMatch"),
					"tblMatch"),
				new RecordForeignKey(
					new RecordForeignKeyField((int)Official2RepLevelFieldIndex.fldDebutSeason, "fldSeason", new int[] {-1, FP.UnknownId}),
					"tblSeason"),
				new RecordForeignKey(
					new RecordForeignKeyField((int)Official2RepLevelFieldIndex.fldDebutMatch, "fldMatch", new int[] {FP.UnknownId}),
					"tblMatch")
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
			/// Only the ImportExport and Standalone export types are accepted; any other type
			/// throws NotSupportedException. If context is not an ExportContext_Match, the cast
			/// below throws InvalidCastException.
			/// </summary>
			public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
			{
				if (exportType != RecordExportTypeGameAnalysis.ImportExport && exportType != RecordExportTypeGameAnalysis.Standalone)
					throw new NotSupportedException("Unsupported export type = " + exportType.ToString());

				string matchIdsSqlCondition = ExtractGameAnalysis.BuildMatchExportSqlCondition(((ExportContext_Match)context).MatchCalls, MatchFieldIndex.fldMatch, null);

                var sqlBuilder = ExtractGameAnalysis.CreateDefaultSqlBuilder();
				
                // The condition starts with fldOfficial = FP.UnknownId and gains one OR ... IN
                // subquery per official column of tblMatch. With columns A and B and match
                // condition C, it reads: fldOfficial = unknown OR fldOfficial IN ( SELECT A FROM
                // tblMatch WHERE C) OR fldOfficial IN ( SELECT B FROM tblMatch WHERE C).
                sqlBuilder
                    .AppendNameEqualsValue(Official2RepLevelFieldIndex.fldOfficial, DalneTor.Core.FP.UnknownId);
				
                foreach (MatchFieldIndex index in MatchMetadata.GetAllOfficialFieldIndexes())
                {
                    sqlBuilder
                        .Append(" OR ")
                        .AppendName(Official2RepLevelFieldIndex.fldOfficial)
                        .Append(" IN ");

					sqlBuilder.Append('(');
                    sqlBuilder.Append(" SELECT ").AppendName(index);
                    sqlBuilder.Append("   FROM ").AppendName("tblMatch");
                    // An empty match condition drops the WHERE, so the subquery reads that column
                    // from every match.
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
		/// Static initializers run in textual order, so this field must stay above _instance, or
		/// RecordMetadata would receive null.
		/// </summary>
		static private readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
		static private readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);
	}
}
