/*
 * Defines the metadata for the player/rep-level/club table: column defaults, primary key, foreign
 * keys, and how rows are filtered for game-analysis export. On type initialization, the Get*
 * construction methods run once to build a cached invariant description. Instance pairs that
 * description with the nested Specific singleton, which supplies the export behaviour. The export
 * condition keeps two kinds of rows: those whose player is the unknown id, and those whose player
 * appears in the match-player table under the caller's match filter. _invariantInstance must be
 * initialized before _instance, which reads it.
 */
using System;
using DalneTor.Core;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public static class Player2RepLevel2ClubMetadata
    {
        #region Table

        public const string TableName = "tblPlayer2RepLevel2Club";

        #endregion

        #region Invariant Metadata

        #region Instances

        /// <summary>
        /// Returns the invariant description built once during type initialization, so every caller
        /// shares the same object.
        /// </summary>
        public static RecordInvariantMetadata Invariant { get { return _invariantInstance; } }

        /// <summary>
        /// Returns the full metadata, which combines the invariant description with the Specific
        /// behaviour object.
        /// </summary>
        public static RecordMetadata Instance { get { return _instance; } }

        #endregion

        #region Construction Methods

        /// <summary>
        /// Assembles the table name, field list, primary key, foreign keys and indexes into one
        /// invariant description. The arguments are evaluated left to right, so the field list is
        /// built before the keys that refer to its positions.
        /// </summary>
        private static RecordInvariantMetadata GetInvariantMetadata()
        {
            return new RecordInvariantMetadata(TableName, GetInvariantFieldMetadata(),
                                          GetPrimaryKey(), GetForeignKeys(), GetIndexes());
        }

        private static FieldInvariantMetadata[] GetInvariantFieldMetadata()
        {
            // Order must match Player2RepLevel2ClubFieldIndex, because properties and keys address
            // fields by enum position. Ids default to _newUnknownId, SeqNo to 1 and ActiveFlag to
            // true.
            return new FieldInvariantMetadata[]
            { 
                new FieldInvariantMetadata("fldPlayer", _newUnknownId),
                new FieldInvariantMetadata("fldRepLevel", _newUnknownId),
                new FieldInvariantMetadata("fldClub", _newUnknownId), 
                new FieldInvariantMetadata("fldSeqNo", 1),
                new FieldInvariantMetadata("fldSelectionDebutSeason", _newUnknownId),
                new FieldInvariantMetadata("fldSelectionDebutMatch", _newUnknownId),
                new FieldInvariantMetadata("fldSelectionDebutOpposition", _newUnknownId),
                new FieldInvariantMetadata("fldSelectionDebutVenue", _newUnknownId),
                new FieldInvariantMetadata("fldSelectionDebutNote", "", 0),
                new FieldInvariantMetadata("fldRunOnDebutSeason", _newUnknownId),
                new FieldInvariantMetadata("fldRunOnDebutMatch", _newUnknownId),
                new FieldInvariantMetadata("fldRunOnDebutOpposition", _newUnknownId),
                new FieldInvariantMetadata("fldRunOnDebutVenue", _newUnknownId),
                new FieldInvariantMetadata("fldRunOnDebutNote", "", 0),
                new FieldInvariantMetadata("fldLastSeason", _newUnknownId), 
                new FieldInvariantMetadata("fldActiveFlag", true),
            };
        }

        private static RecordPrimaryKey GetPrimaryKey()
        {
            return new RecordPrimaryKey(4);
        }

        /// <summary>
        /// Returns null instead of an array, so the invariant description receives no secondary
        /// index definitions.
        /// </summary>
        private static RecordIndex[] GetIndexes()
        {
            return null;
        }

        /// <summary>
        /// Player and RepLevel must reference existing rows. Debut fields may also hold _unknownId.
        /// LastSeason may instead hold -1. fldClub has no foreign key here.
        /// </summary>
        private static RecordForeignKey[] GetForeignKeys()
        {
            // Used only for fldLastSeason. The debut fields use the unknown id as their exempt
            // value instead.
            const int NilTableId = -1;
            const int SpecialId = _unknownId;
            int[] ignoreValues0 = { NilTableId };
            // One array is shared by all eight debut foreign keys. Changing its contents changes
            // the exempt values for every one of them.
            int[] ignoreValues1 = { SpecialId };
            // Each key binds one field position to a referenced table, paired with a column name
            // from that table. Several fields can target the same table; for example, three fields
            // reference tblSeason, one with a different exempt value.
            return new RecordForeignKey[]
            {
                new RecordForeignKey(new RecordForeignKeyField((int)Player2RepLevel2ClubFieldIndex.fldPlayer, "fldPlayer"), "tblPlayer"),
                new RecordForeignKey(new RecordForeignKeyField((int)Player2RepLevel2ClubFieldIndex.fldRepLevel, "fldRepLevel"), "tblRepLevel"),
                new RecordForeignKey(new RecordForeignKeyField((int)Player2RepLevel2ClubFieldIndex.fldSelectionDebutSeason, "fldSeason", ignoreValues1), "tblSeason"),
                new RecordForeignKey(new RecordForeignKeyField((int)Player2RepLevel2ClubFieldIndex.fldSelectionDebutMatch, "fldMatch", ignoreValues1), "tblMatch"),
                new RecordForeignKey(new RecordForeignKeyField((int)Player2RepLevel2ClubFieldIndex.fldSelectionDebutOpposition, "fldClub", ignoreValues1), "tblClub"),
                new RecordForeignKey(new RecordForeignKeyField((int)Player2RepLevel2ClubFieldIndex.fldSelectionDebutVenue, "fldVenue", ignoreValues1), "tblVenue"),
                
                new RecordForeignKey(new RecordForeignKeyField((int)Player2RepLevel2ClubFieldIndex.fldRunOnDebutSeason, "fldSeason", ignoreValues1), "tblSeason"),
                new RecordForeignKey(new RecordForeignKeyField((int)Player2RepLevel2ClubFieldIndex.fldRunOnDebutMatch, "fldMatch", ignoreValues1), "tblMatch"),
                new RecordForeignKey(new RecordForeignKeyField((int)Player2RepLevel2ClubFieldIndex.fldRunOnDebutOpposition, "fldClub", ignoreValues1), "tblClub"),
                new RecordForeignKey(new RecordForeignKeyField((int)Player2RepLevel2ClubFieldIndex.fldRunOnDebutVenue, "fldVenue", ignoreValues1), "tblVenue"),
                
                new RecordForeignKey(new RecordForeignKeyField((int)Player2RepLevel2ClubFieldIndex.fldLastSeason, "fldSeason", ignoreValues0), "tblSeason"),
            };
        }

        #endregion

        #region Class Members

        /// <summary>
        /// Built during type initialization from the construction methods above. It is declared
        /// before _instance because static initializers run in textual order. If the order were
        /// swapped, _instance would receive null.
        /// </summary>
        private static readonly RecordInvariantMetadata _invariantInstance = GetInvariantMetadata();

        /// <summary>
        /// Reading Specific.Instance here triggers the nested class's own static initialization,
        /// which creates its singleton.
        /// </summary>
        private static readonly RecordMetadata _instance = new RecordMetadata(_invariantInstance, Specific.Instance);
        /// <summary>
        /// Default for ids of a new row. Kept distinct from _unknownId, which is the value the
        /// foreign keys accept as special.
        /// </summary>
        private const int _newUnknownId = FP.NewUnknownId;
        /// <summary>
        /// Serves two purposes: it is the exempt value in the debut foreign keys, and it is the
        /// player value that the export condition always includes.
        /// </summary>
        private const int _unknownId = FP.UnknownId;

        #endregion
        #endregion

        #region Specific Metadata

        /// <summary>
        /// Supplies the game-analysis behaviour for this table. It has a private constructor and a
        /// single static instance, so all metadata shares one object.
        /// </summary>
        private sealed class Specific : IRecordMetadataGameAnalysis
        {
            #region Instance
            public static Specific Instance { get { return _instance; } }
            #endregion

            #region IRecordMetadataGameAnalysis implementation

            /// <summary>
            /// Rows of this table may be imported across call types.
            /// </summary>
            public bool ImportableAcrossCallTypes
            {
                get { return true; }
            }
            /// <summary>
            /// Only All and Match are supported; other export types throw NotSupportedException.
            /// context must be an ExportContext_Match, or the cast throws InvalidCastException.
            /// </summary>
            public string MakeExportSqlCondition(RecordExportTypeGameAnalysis exportType, object context)
            {
                switch (exportType)
                {
                    case RecordExportTypeGameAnalysis.ImportExport:
                    case RecordExportTypeGameAnalysis.Standalone:
                        {
                            // A null context passes this cast. It then fails with a
                            // NullReferenceException when MatchCalls is read on the next
                            // statement.
                            ExportContext_Match exportContextMatch = (ExportContext_Match)context;

                            // The condition is built against the match column of the match-player
                            // table. It is therefore valid only inside the subquery below over
                            // that table, not against this table's own columns.
                            string matchExportCondition = ExtractGameAnalysis.BuildMatchExportSqlCondition(exportContextMatch.MatchCalls,
                                                                                                    MatchPlayerFieldIndex.fldMatch);

                            DalneTor.Metadata.SqlBuilder sqlBuilder = ExtractGameAnalysis.CreateDefaultSqlBuilder();

                            // Rows whose player is _unknownId are always exported, whatever the
                            // match filter.
                            sqlBuilder.AppendNameEqualsValue(Player2RepLevel2ClubFieldIndex.fldPlayer, _unknownId);

                            // Other rows go only when their player appears in the match-player
                            // table under the same match condition.
                            sqlBuilder.Append(" OR ");
                            // The finished text has this shape: player = unknown id OR player IN (
                            // SELECT match-player player FROM match-player table WHERE condition
                            // ). The OR sits at the top level of the returned string.
                            sqlBuilder.AppendName(Player2RepLevel2ClubFieldIndex.fldPlayer).Append(" IN ");
                            sqlBuilder.Append('(');
                            {
                                sqlBuilder.Append(" SELECT ").AppendName(MatchPlayerFieldIndex.fldPlayer);
                                sqlBuilder.Append("   FROM ").AppendName(MatchPlayerMetadata.TableName);
                                // With an empty condition the subquery takes every match-player
                                // row, so every player found there qualifies.
                                if (!String.IsNullOrEmpty(matchExportCondition))
                                {
                                    sqlBuilder.Append("  WHERE ").Append(matchExportCondition);
                                }
                            }
                            // Closes the subquery whether or not a WHERE clause was added, so the
                            // parentheses always balance.
                            sqlBuilder.Append(')');

                            return sqlBuilder.ToString();
                        }
                    // Every export type other than ImportExport and Standalone ends here and
                    // produces no condition.
                    default: throw new NotSupportedException("Unsupported export type = " + exportType.ToString());
                }
            }
            #endregion

            #region Construction / Dispose

            /// <summary>
            /// Private, so _instance is the only object of this type that can exist.
            /// </summary>
            private Specific()
            {
            }

            #endregion

            #region Class Members

            private static readonly Specific _instance = new Specific();

            #endregion
        }

        #endregion
    }
}
