using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Core;
using DalneTor.Data;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	/// <summary>
	/// Moves every record that points at one player onto another. Related tables are handled before
	/// the player row is finalized.
	/// </summary>
	public static class PlayerMerge
	{
		/// <summary>
		/// An empty matchIds, a null one or a first entry of zero or less means a global merge.
		/// Otherwise only the listed matches are moved, and club, rep level and player rows are
		/// left alone.
		/// </summary>
		public static void Merge(DBDatabase db, int fromPlayerId, int toPlayerId, int[] matchIds, bool usesPlayersAsClubs, Func<IStatsHistSpecific> statsHistFactory)
		{
			// make sure not to merge self with self
			if (fromPlayerId == toPlayerId)
				throw new ArgumentException(string.Format("Attempt to merge entity with itself = {0}", toPlayerId), "toPlayerId");

			// check if just merging match specific or all
			bool mergeGlobal = matchIds == null || matchIds.Length == 0 || matchIds[0] <= 0;

			// Match Player
			MatchPlayerMerge.MergePlayers(db, fromPlayerId, toPlayerId, matchIds);
			MatchPlayerPositionMerge.MergePlayers(db, fromPlayerId, toPlayerId, matchIds);
			if (mergeGlobal)
				ClubPlayerMerge.MergePlayers(db, fromPlayerId, toPlayerId);

			// tblStatsHistSpecific
			StatsHistSpecificMerge.MergePlayers(statsHistFactory, db, fromPlayerId, toPlayerId, matchIds);
			// tblPlayer2RepLevel2Club
			if (mergeGlobal && db.CheckTableExists("tblPlayer2RepLevel2Club"))
				Player2RepLevel2ClubMerge.MergePlayers(db, fromPlayerId, toPlayerId);

			// tblTrx
			if (db.CheckTableExists("tblTrxCricket") || db.CheckTableExists("tblStatsSummaryCricket"))
			{
				// for Cricket, find matches for both players for given season, series and pools
				SqlBuilder builder = db.CreateSqlBuilder();
				// first build search condition for the matches
				if (mergeGlobal == false)
				{
					// In a match-scoped merge, the search is limited to the given matches before
					// the player filter is added.
					builder.AppendNameIn(MatchPlayerFieldIndex.fldMatch, matchIds);
					builder.AppendAnd();
				}
				// add player-to-be-merged-from/to
				builder.AppendNameIn(MatchPlayerFieldIndex.fldPlayer, new int[] { fromPlayerId, toPlayerId });

				// find all matches for these players
				MatchPlayer[] matchPlayers = MatchPlayerOrm.FindAll(db.Orm, new MatchPlayerFieldIndex[] { MatchPlayerFieldIndex.fldMatch }, builder.ToString(), null, -1);
				// Both players can sit in the same match, so the match ids are deduplicated before
				// they are passed to the cricket merges. For example, rows for matches 5, 5 and 7
				// give [5, 7].
				List<int> distinctMatchIds = new List<int>();
				foreach (MatchPlayer matchPlayer in matchPlayers)
					if (distinctMatchIds.Contains(matchPlayer.MatchId) == false)
						distinctMatchIds.Add(matchPlayer.MatchId);
				// if we have matches then fix the batting and bowling stats tables
				if (distinctMatchIds.Count > 0)
				{
					// update tblTrx for Cricket
					if (db.CheckTableExists("tblTrxCricket"))
						TrxCricketMerge.MergePlayers(db, fromPlayerId, toPlayerId, distinctMatchIds.ToArray());

					// update tblStatsSummaryCricket
					if (db.CheckTableExists("tblStatsSummaryCricket"))
						StatsSummaryCricketMerge.MergePlayers(db, fromPlayerId, toPlayerId, distinctMatchIds.ToArray());
				}
			}
			// tblTrx is merged only when it has the TrxTypeCode column. This happens whether or
			// not the cricket tables exist.
			if (db.CheckTableExists("tblTrx") && db.CheckFieldExists("tblTrx", TrxFieldIndex.fldTrxType.ToString()))
			{
				TrxMerge.MergePlayers(db, fromPlayerId, toPlayerId, matchIds);
			}

			// Player
			if (mergeGlobal)
			{
				// The player's external-id columns are passed as plain ints so the shared
				// finalizer can work on them.
				int[] externalIdFieldIndexes = Array.ConvertAll<PlayerFieldIndex, int>(Player.GetExternalIdsFieldIndexes(), fieldIndex => (int)fieldIndex);
				// custom specialized player stuff
				MergeUtilities.FinalizeMerge(db, PlayerMetadata.Invariant, FinalizeMergeSpecific, externalIdFieldIndexes, null, fromPlayerId, toPlayerId);

				// notes: we don't bother to manage the Player.ClubId fields (i.e. club from tblClub clashes with club from tblPlayer)
				if (usesPlayersAsClubs)
				{
					// for compatibility with RepCricket, merge in the ClubId into it's Club, which is the back-end for tblClubIdXxx
					ClubMerge.Merge(db, fromPlayerId, toPlayerId, statsHistFactory);
				}
			}
		}

		/// <summary>
		/// Called during finalization with the removed record (old) and the kept record (new).
		/// Blank fields on the kept record are filled from the removed one. It always returns true.
		/// </summary>
		private static bool FinalizeMergeSpecific(RecordData oldData, RecordData newData)
		{
			Player oldPlayer = new Player(oldData);
			Player newPlayer = new Player(newData);

			// dob
			if (newPlayer.DOB == FP.UnknownDate)
				newPlayer.DOB = oldPlayer.DOB;

			// height
			if (newPlayer.HeightCms <= 0)
				newPlayer.HeightCms = oldPlayer.HeightCms;

			// weight
			if (newPlayer.WeightKgs <= 0)
				newPlayer.WeightKgs = oldPlayer.WeightKgs;

			// junior club
			if (newPlayer.JuniorClubId <= 0 || newPlayer.JuniorClubId == FP.UnknownId)
				newPlayer.JuniorClubId = oldPlayer.JuniorClubId;

			// clubs
			int[] ids = new int[] { newPlayer.ClubId, newPlayer.Club2Id, newPlayer.Club3Id, oldPlayer.ClubId, oldPlayer.Club2Id, oldPlayer.Club3Id };
			// Gathers up to three distinct club ids, the kept record's first, skipping unset ones
			// and 28. For example, new {12, 28, 0} and old {12, 40, 9} give 12, 40, 9.
			int count = 0;
			int[] actualIds = new int[3];
			foreach (int id in ids)
			{
				if (id <= 0 || id == FP.UnknownId)
					continue;

				int foundPosition = Array.IndexOf(actualIds, id, 0, count);
				if (foundPosition >= 0)
				{
					// duplicate found
					continue;
				}

				actualIds[count] = id;
				++ count;
				if (count >= 3)
					break;
			}
			// Slots left without a club are set to 28 rather than 0.
			if (count > 0)
				newPlayer.ClubId = actualIds[0];
			else
				newPlayer.ClubId = FP.UnknownId; // n/a club

			if (count > 1)
				newPlayer.Club2Id = actualIds[1];
			else
				newPlayer.Club2Id = FP.UnknownId; // n/a club

			if (count > 2)
				newPlayer.Club3Id = actualIds[2];
			else
				newPlayer.Club3Id = FP.UnknownId; // n/a club

			return true;
		}

		/// <summary>
		/// Re-points all three club columns on player rows from one club id to another.
		/// </summary>
		internal static void MergeClubs(DBDatabase db, int fromId, int toId)
		{
			MergeUtilities.MergeNonKeyFields(db, DBMetadata.TblPrefix + "Player",
				new string[] { PlayerFieldIndex.fldClub.ToString(),
							PlayerFieldIndex.fldClub2.ToString(),
							PlayerFieldIndex.fldClub3.ToString() }, fromId, toId);
		}

		internal static void MergeJuniorClubs(DBDatabase db, int fromId, int toId)
		{
			MergeUtilities.MergeNonKeyField(db, DBMetadata.TblPrefix + "Player",
				PlayerFieldIndex.fldJuniorClub.ToString(),
				fromId, toId);
		}

		/// <summary>
		/// Birth and playing country are separate columns, so each one is re-pointed.
		/// </summary>
		internal static void MergeCountries(DBDatabase db, int fromId, int toId)
		{
			MergeUtilities.MergeNonKeyField(db, DBMetadata.TblPrefix + "Player",
				PlayerFieldIndex.fldBirthCountry.ToString(),
				fromId, toId);
			MergeUtilities.MergeNonKeyField(db, DBMetadata.TblPrefix + "Player",
				PlayerFieldIndex.fldNationality.ToString(),
				fromId, toId);
		}
	}
}
