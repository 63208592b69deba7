/*
 * Supports club maintenance in two ways: deciding whether a club row may be deleted, and
 * describing how two club records differ. ValidDelete runs its database lookups in a fixed order
 * and stops at the first reference it finds. It then returns false with a user-facing message
 * built from the caller's singular and plural labels. EntitiesAgree and GetCompareText share one
 * comparison routine. That routine either stops at the first differing field or gathers every
 * difference into a comma-separated list. Only the full list form looks up country and coach
 * descriptions.
 */
namespace DalneTor.GameAnalysis
{
    #region using ...
    using System;
    using System.Linq;
    using System.Text;
    using System.Collections.Generic;
    using DalneTor.Core;
    using DalneTor.Data;
    using DalneTor.Metadata;
    using DalneTor.GameAnalysis.Metadata;
    #endregion

    public static class ClubHelper
    {
        /// <summary>
        /// Returns true with an empty message only when the id is not the reserved unknown id and
        /// no match player, club player or match row refers to the club. Otherwise the message
        /// names one blocking record and, when there are several, how many there are.
        /// </summary>
        public static Boolean ValidDelete(
            DBDatabase db,
            int clubId,
            String matchLiteralUL,
            String matchLiteralPluralUL,
            String clubLiteralUL,
            String playerLiteralPluralUL,
            out String message)
        {
            // The reserved unknown id is refused before any query is run.
            if (clubId == FP.UnknownId)
            {
                message = String.Format
                    (
                        "{0} [{1}] is required by the system, so cannot be deleted",
                        clubLiteralUL.ToLower(),
                        clubId
                    );
                return false;
            }

            var sql = db.CreateSqlBuilder();

            // Are there Match Player records that use this club?
            int count;
            int matchId = 0;
            // One builder serves all three queries, so it is cleared before each WHERE clause is
            // written.
            sql.Length = 0;
            sql.AppendNameEqualsValue(MatchPlayerFieldIndex.fldClub, clubId);
            var matchPlayers = MatchPlayerOrm.FindAll
                (
                    db.Orm,
                    new MatchPlayerFieldIndex[1],
                    sql.ToString(),
                    null,
                    -1,
                    true
                );
            count = matchPlayers.Length;
            // The first returned row supplies the example id shown in the message.
            if (count > 0) matchId = matchPlayers[0].MatchId;
            if (count > 0)
            {
                message = "This " + clubLiteralUL.ToLower() + " has " + playerLiteralPluralUL.ToLower() + " recorded for ";
                // The count and plural label are added only when more than one record refers to
                // the club. Count 3 gives "This club has players recorded for 3 matches, including
                // match [17], so cannot be deleted", while count 1 gives "...recorded for match
                // [17], so cannot be deleted".
                if (count > 1)
                {
                    message = message +
                        String.Format
                            (
                                "{0} {1}, including ",
                                count,
                                matchLiteralPluralUL.ToLower()
                            );
                }
                message = message
                    + String.Format
                        (
                            "{0} [{1}], so cannot be deleted",
                            matchLiteralUL.ToLower(),
                            matchId
                        );
                return false;
            }

            // Are ClubPlayer table entries for this Club?
            sql.Length = 0;
            sql.AppendNameEqualsValue(ClubPlayerFieldIndex.fldClub, clubId);
            var clubPlayerRecords = ClubPlayerOrm.FindAll
                (
                    db.Orm,
                    new ClubPlayerFieldIndex[1] {
                        ClubPlayerFieldIndex.fldPlayer
                    },
                    sql.ToString(),
                    null,
                    -1
                );
            count = clubPlayerRecords.Length;
            // When no club player row exists, playerId keeps the unknown id, but it is only read
            // when count is above 0.
            const int dummyPlayerId = FP.UnknownId;
            int playerId = dummyPlayerId;
            if (count > 0) playerId = clubPlayerRecords[0].PlayerId;
            if (count > 0)
            {
                message = "This " + clubLiteralUL.ToLower() + " appears in the record of ";
                if (count > 1)
                {
                    message = message +
                        String.Format
                            (
                                "{0} {1}, including ",
                                count,
                                playerLiteralPluralUL.ToLower()
                            );
                }
                var player = new Player();
                var playerText = String.Format("[{0}]", playerId);
                // If Find returns false, the text stays as the bracketed id alone, e.g. "[42]"
                // rather than "[42]" followed by the full name.
                if (PlayerOrm.Find(player, db.Orm, playerId, false))
                {
                    playerText = playerText + " " + player.FullName;
                }
                message = message
                    + playerText
                    + ", so cannot be deleted";
                return false;
            }

            // Are there Matches that use this team?
            sql.Length = 0;
            // The club counts whichever side of a match it is on: the clause reads TeamA = id OR
            // TeamB = id.
            sql.AppendNameEqualsValue(MatchFieldIndex.fldTeamA, clubId);
            sql.Append(" OR ");
            sql.AppendNameEqualsValue(MatchFieldIndex.fldTeamB, clubId);
            var matches = MatchOrm.FindAll
                (
                    db.Orm,
                    new MatchFieldIndex[1],
                    sql.ToString(),
                    null,
                    -1
                );
            count = matches.Length;
            // Reaching this line means the first check found no rows, so matchId is set afresh
            // from the first match returned here.
            if (count > 0) matchId = matches[0].MatchId;
            if (count > 0)
            {
                message = "This " + clubLiteralUL.ToLower() + " appears in ";
                if (count > 1)
                {
                    message = message +
                        String.Format
                            (
                                "{0} {1}, including ",
                                count,
                                matchLiteralPluralUL.ToLower()
                            );
                }
                message = message
                    + String.Format
                        (
                            "{0} [{1}], so cannot be deleted",
                            matchLiteralUL.ToLower(),
                            matchId
                        );
                return false;
            }

            // Valid delete
            message = String.Empty;
            return true;
        }

        /// <summary>
        /// Returns true when the shared routine finds no difference. Passing null countries and
        /// coaches works only because first-difference mode returns before either dictionary is
        /// read. A null club makes the routine return empty text, so that case also reports
        /// agreement.
        /// </summary>
        public static Boolean EntitiesAgree(
            CallTypeParams callTypeParams,
            Club club1,
            Club club2)
        {
            return String.IsNullOrEmpty
                    (
                        GetCompareTextInternal(callTypeParams, null, null, club1, club2, true)
                    );
        }


        /// <summary>
        /// Lists every differing field. countries and coaches must be non-null whenever the clubs'
        /// CountryId or CoachId differ, because they are read in that case. In each tuple, Item1
        /// holds the record for club1 and Item2 the record for club2.
        /// </summary>
        public static String GetCompareText(
            CallTypeParams callTypeParams,
            Dictionary<int, Tuple<Country, Country>> countries,
            Dictionary<int, Tuple<Coach, Coach>> coaches,
            Club club1,
            Club club2)
        {
            return GetCompareTextInternal(callTypeParams, countries, coaches, club1, club2, false);
        }

        /// <summary>
        /// Fields are checked in a fixed order: name, code, nick name, province, country, coach,
        /// gender, then external ids. Text fields are compared under the invariant culture, so a
        /// null value differs from an empty one. In first-difference mode the first mismatch's text
        /// is returned at once; otherwise all mismatches are joined.
        /// </summary>
        private static String GetCompareTextInternal(
            CallTypeParams callTypeParams,
            Dictionary<int, Tuple<Country, Country>> countries,
            Dictionary<int, Tuple<Coach, Coach>> coaches,
            Club club1,
            Club club2,
            Boolean returnAtFirstDifference)
        {
            // A missing club yields empty text, which both callers treat as no difference.
            if (club1 == null) return "";
            if (club2 == null) return "";

            StringBuilder compareText = new StringBuilder();
            // sep stays empty until a difference is written and then becomes ", ", so two
            // differences read "Name: 'A' v 'B', Gender: 1 v 2" with no leading separator.
            String sep = "";

            // Name
            if (!String.Equals(club1.Name, club2.Name, StringComparison.InvariantCulture))
            {
                var diff = "Name: '" + club1.Name + "' v '" + club2.Name + "'";
                if (returnAtFirstDifference) return diff;
                compareText.Append(sep).Append(diff);
                sep = ", ";
            }

            // Code
            if (!String.Equals(club1.Code, club2.Code, StringComparison.InvariantCulture))
            {
                var diff = "Abbreviation: '" + club1.Code + "' v '" + club2.Code + "'";
                if (returnAtFirstDifference) return diff;
                compareText.Append(sep).Append(diff);
                sep = ", ";
            }

            // Nick Name
            if (!String.Equals(club1.NickName, club2.NickName, StringComparison.InvariantCulture))
            {
                var diff = "Nick Name: '" + club1.NickName + "' v '" + club2.NickName + "'";
                if (returnAtFirstDifference) return diff;
                compareText.Append(sep).Append(diff);
                sep = ", ";
            }

            // Province
            if (!String.Equals(club1.Province, club2.Province, StringComparison.InvariantCulture))
            {
                var diff = "Province: '" + club1.Province + "' v '" + club2.Province + "'";
                if (returnAtFirstDifference) return diff;
                compareText.Append(sep).Append(diff);
                sep = ", ";
            }

            // Country
            if (club1.CountryId != club2.CountryId)
            {
                // First-difference mode returns this id-only form; the fuller form with
                // descriptions is built only when listing all differences.
                var diff = String.Format("Country: {0} v {1}", club1.CountryId, club2.CountryId);
                if (returnAtFirstDifference) return diff;

                // Each side falls back to "Unknown" when its id is missing from the dictionary or
                // its tuple item is null, e.g. "Country: '[3] desc' v '[5] Unknown'".
                var description = "Unknown";
                Tuple<Country, Country> country;
                if (countries.TryGetValue(club1.CountryId, out country) && country.Item1 != null)
                    description = country.Item1.Description;
                var description2 = "Unknown";
                if (countries.TryGetValue(club2.CountryId, out country) && country.Item2 != null)
                    description2 = country.Item2.Description;
                compareText
                    .Append(sep)
                    .Append(String.Format("Country: '[{0}] {1}' v '[{2}] {3}'", club1.CountryId, description, club2.CountryId, description2));
                sep = ", ";
            }

            // Coach
            if (club1.CoachId != club2.CoachId)
            {
                var diff = String.Format("Coach: {0} v {1}", club1.CoachId, club2.CoachId);
                if (returnAtFirstDifference) return diff;

                var description = "Unknown";
                Tuple<Coach, Coach> coach;
                // Coach descriptions are written as surname, a comma, then other names.
                if (coaches.TryGetValue(club1.CoachId, out coach) && coach.Item1 != null)
                    description = coach.Item1.Surname + ", " + coach.Item1.OtherNames;
                var description2 = "Unknown";
                if (coaches.TryGetValue(club2.CoachId, out coach) && coach.Item2 != null)
                    description2 = coach.Item2.Surname + ", " + coach.Item2.OtherNames;
                // diff is replaced by the described form only after the early return, so
                // first-difference mode still gets the id-only text.
                diff = String.Format("Coach: '[{0}] {1}' v '[{2}] {3}'", club1.CoachId, description, club2.CoachId, description2);

                compareText.Append(sep).Append(diff);
                sep = ", ";
            }

            // Gender
            if (club1.GenderId != club2.GenderId)
            {
                var diff = String.Format("Gender: {0} v {1}", club1.GenderId, club2.GenderId);
                if (returnAtFirstDifference) return diff;
                compareText.Append(sep).Append(diff);
                sep = ", ";
            }

            // External Ids
            var defs = callTypeParams.ExternalLinkDefs
                .Where(l => l.Scope.Contains(ExternalLinkScope.Club));
            // Only external link definitions whose scope includes clubs are compared, each by its
            // own index on both clubs.
            foreach (var def in defs)
            {
                var externalIds1 = club1.GetExternalIdsByIndex(def.Index);
                var externalIds2 = club2.GetExternalIdsByIndex(def.Index);
                // When ExternalIdsHelper.AreEqual reports a mismatch, each side's ids are shown
                // joined with ", ".
                if (!ExternalIdsHelper.AreEqual(externalIds1, externalIds2))
                {
                    var diff = def.Description + ": " + String.Join(", ", externalIds1)
                        + " v " + String.Join(", ", externalIds2);
                    if (returnAtFirstDifference) return diff;
                    compareText.Append(sep).Append(diff);
                    sep = ", ";
                }
            }

            // Empty when nothing differed.
            return compareText.ToString();
        }
    }
}
