/*
 * Builds the fixed description of the tblCoach table once: 31 field names with their defaults, a
 * primary key, a single foreign key to the club table and no indexes. It is cached in static
 * fields that Coach uses to create and validate records. The nested Specific class adds the
 * game-analysis behaviour. Its main job is building an SQL condition that selects the coaches
 * linked to exported matches through three routes: coach columns on match rows, coaches of the
 * match teams' clubs, and coaches of clubs of players who appear in those matches.
 */
using DalneTor.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class CoachMetadata
    {
        public static RecordInvariantMetadata Invariant
        {
            get { return _invariantInstance; }
        }

        public static RecordMetadata Instance
        {
            get { return _instance; }
        }

        public const string TableName = "tblCoach";

        static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName,
                                                GetInvariantFieldMetadata(),
                                                GetPrimaryKey(),
                                                GetForeignKeys(),
                                                GetIndexes());
        }

        /// <summary>
        /// The array position of each entry is the field index that Coach's properties and the
        /// foreign key below use. An entry must not be inserted or moved without updating those
        /// numbers.
        /// </summary>
        static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // Field names && default values.
            FieldInvariantMetadata[] fieldMetadata = {
            /* 0*/  new FieldInvariantMetadata("fldCoach", 0),
            /* 1*/  new FieldInvariantMetadata("fldSurname", "", 40),
            /* 2*/  new FieldInvariantMetadata("fldOtherNames", "", 40),
            /* 3*/  new FieldInvariantMetadata("fldInitials", "", 12),
            /* 4*/  new FieldInvariantMetadata("fldNameFormat", 1),
            /* 5*/  new FieldInvariantMetadata("fldActiveFlag", true),
            /* 6*/  new FieldInvariantMetadata("fldDOB", FP.UnknownDate),
            /* 7*/  new FieldInvariantMetadata("fldClub", FP.UnknownId),
            /* 8*/  new FieldInvariantMetadata("fldDebutNote", "", 0),
            /* 9*/  new FieldInvariantMetadata("fldPlayingRecord", "", 0),
            /*10*/  new FieldInvariantMetadata("fldRepPlayingRecord", "", 0),
            /*11*/  new FieldInvariantMetadata("fldCoachingRecord", "", 0),
            /*12*/  new FieldInvariantMetadata("fldRepCoachingRecord", "", 0),
            /*13*/  new FieldInvariantMetadata("fldFinalsRecord", "", 0),
            /*14*/  new FieldInvariantMetadata("fldRunnersUpRecord", "", 0),
            /*15*/  new FieldInvariantMetadata("fldGFRecord", "", 0),
            /*16*/  new FieldInvariantMetadata("fldOtherCoachingRecord", "", 0),
            /*17*/  new FieldInvariantMetadata("fldExternalIds0", "", 0),
            /*18*/  new FieldInvariantMetadata("fldExternalIds1", "", 0),
            /*19*/  new FieldInvariantMetadata("fldExternalIds2", "", 0),
            /*20*/  new FieldInvariantMetadata("fldExternalIds3", "", 0),
            /*21*/  new FieldInvariantMetadata("fldExternalIds4", "", 0),
            /*22*/  new FieldInvariantMetadata("fldExternalIds5", "", 0),
            /*23*/  new FieldInvariantMetadata("fldExternalIds6", "", 0),
            /*24*/  new FieldInvariantMetadata("fldExternalIds7", "", 0),
            /*25*/  new FieldInvariantMetadata("fldExternalIds8", "", 0),
            /*26*/  new FieldInvariantMetadata("fldExternalIds9", "", 0),
            /*27*/  new FieldInvariantMetadata("fldExternalIds10", "", 0),
            /*28*/  new FieldInvariantMetadata("fldExternalIds11", "", 0),
            /*29*/  new FieldInvariantMetadata("fldUpdateDateTimeUtc", FP.UnknownDate),
            /*30*/  new FieldInvariantMetadata("fldUpdateLicenceNumber", 28),
            };
            return fieldMetadata;
        }

        static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(1);
        }

        static RecordIndex[] GetIndexes()
        {
            // Returns null, not an empty array, as the index list passed to
            // RecordInvariantMetadata.
            return null;
        }

        static RecordForeignKey[] GetForeignKeys()
        {
            // Define foreign keys
            var ignoreValues0 = new int[] { FP.UnknownId };
            // Field 7 (fldClub) links to the club table; FP.UnknownId in it links to no club.
            var fkFields0 = new RecordForeignKeyField(7, "fldClub", ignoreValues0);
            // A single foreign key on fldClub, with FP.UnknownId excluded through ignoreValues0.
            RecordForeignKey[] fks =
            {
                new RecordForeignKey(fkFields0, ClubMetadata.TableName),
            };
            return fks;
        }

        /// <summary>
        /// Static initializers run in textual order, so this line must stay above _instance.
        /// Swapped, RecordMetadata would receive a null invariant.
        /// </summary>
        static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();
        static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);

        /// <summary>
        /// The private constructor and the static _instance field limit this class to the single
        /// object used when building CoachMetadata.Instance.
        /// </summary>
        sealed class Specific : IRecordMetadataGameAnalysis
        {
            private Specific() { }

            public static Specific Instance { get { return _instance; } }

            public bool ImportableAcrossCallTypes { get { return true; } }

            /// <summary>
            /// Produces an OR-joined list of "fldCoach IN (subquery)" clauses, one for each index
            /// returned by the three enumerations. For example, two coach-id fields, two team
            /// fields and one player club field give five clauses joined by four ORs. The context
            /// must be an ExportContext_Match, otherwise the cast throws InvalidCastException; a
            /// null context fails when MatchCalls is read.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                // Only ImportExport and Standalone exports are handled; every other type throws
                // before the context is cast.
                if (exportType != RecordExportTypeGameAnalysis.ImportExport && exportType != RecordExportTypeGameAnalysis.Standalone)
                {
                    throw new System.NotSupportedException("Unsupported export type = " + exportType);
                }
                var exportContext = (ExportContext_Match)context;
                var matchCondition = ExtractGameAnalysis.BuildMatchExportSqlCondition(exportContext.MatchCalls, MatchFieldIndex.fldMatch);
                var result = ExtractGameAnalysis.CreateDefaultSqlBuilder();
                const string orOperator = " OR ";
                // Empty for the first clause and set to " OR " after each one, so the condition
                // never starts with a dangling OR.
                string opFirstOrNext = string.Empty;
                // First route: coach ids stored directly in the coach columns of matching match
                // rows.
                foreach (MatchFieldIndex matchCoachIdFieldIndex in Match.GetCoachIdFieldIndexes())
                {
                    result.Append(opFirstOrNext).AppendName(CoachFieldIndex.fldCoach).Append(" IN ");
                    result.Append('(');
                    result.Append(" SELECT ").AppendName(matchCoachIdFieldIndex);
                    result.Append("   FROM ").AppendName(MatchMetadata.TableName);
                    // With an empty match condition the subquery has no WHERE and draws on every
                    // match row.
                    if (!string.IsNullOrEmpty(matchCondition))
                    {
                        result.Append("  WHERE ").Append(matchCondition);
                    }
                    result.Append(')');
                    opFirstOrNext = orOperator;
                }
                // Second route is two levels deep: the coach of each club whose id appears in one
                // of the match's team columns.
                foreach (MatchFieldIndex matchTeamFieldIndex in Match.GetTeamFieldIndexes())
                {
                    result.Append(opFirstOrNext).AppendName(CoachFieldIndex.fldCoach).Append(" IN ");
                    result.Append('(');
                    result.Append(" SELECT ").AppendName(ClubFieldIndex.fldCoach);
                    result.Append("   FROM ").AppendName(ClubMetadata.TableName);
                    result.Append("  WHERE ").AppendName(ClubFieldIndex.fldClub).Append(" IN ");
                    result.Append(" (");
                    result.Append("  SELECT ").AppendName(matchTeamFieldIndex);
                    result.Append("    FROM ").AppendName(MatchMetadata.TableName);
                    if (!string.IsNullOrEmpty(matchCondition))
                    {
                        result.Append("   WHERE ").Append(matchCondition);
                    }
                    result.Append(" )");
                    result.Append(')');
                    opFirstOrNext = orOperator;
                }
                // Built separately against MatchPlayerFieldIndex.fldMatch, because the player
                // subquery filters match-player rows rather than match rows.
                string matchPlayerCondition = ExtractGameAnalysis.BuildMatchExportSqlCondition(exportContext.MatchCalls, MatchPlayerFieldIndex.fldMatch);
                // Third route: the coach of each club that appears in a player club field of
                // players listed in the selected matches. Names are qualified by table because the
                // FROM joins two tables.
                foreach (PlayerFieldIndex playerClubFieldIndex in Player.GetClubFieldIndexes())
                {
                    result.Append(opFirstOrNext).AppendName(CoachFieldIndex.fldCoach).Append(" IN ");
                    result.Append('(');
                    result.Append(" SELECT ").AppendName(ClubFieldIndex.fldCoach);
                    result.Append("   FROM ").AppendName(ClubMetadata.TableName);
                    result.Append("  WHERE ").AppendName(ClubFieldIndex.fldClub).Append(" IN ");
                    result.Append(" (");
                    result.Append(" SELECT DISTINCT ").AppendName(PlayerMetadata.TableName, playerClubFieldIndex);
                    result.Append("   FROM ").AppendName(PlayerMetadata.TableName).Append(", ").AppendName(MatchPlayerMetadata.TableName);
                    result.Append("  WHERE ").AppendName(PlayerMetadata.TableName, PlayerFieldIndex.fldPlayer).Append('=').AppendName(MatchPlayerMetadata.TableName, MatchPlayerFieldIndex.fldPlayer);
                    // Uses AND because the join condition on the line above has already opened the
                    // WHERE.
                    if (!string.IsNullOrEmpty(matchPlayerCondition))
                    {
                        result.Append("    AND ").Append(matchPlayerCondition);
                    }
                    result.Append(" )");
                    result.Append(')');
                    opFirstOrNext = orOperator;
                }
                return result.ToString();
            }

            /// <summary>
            /// Created during type initialization of Specific, so Instance never returns null.
            /// </summary>
            private static readonly Specific _instance = new Specific();
        }
    }
}
