/*
 * Contract for a historical stats row: identifying keys (season, series, match, club, player,
 * round), appearance and role fields, and indexed score counts with matching miss counts, exposing
 * its underlying record data and invariant metadata.
 */
using System;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
	public interface IStatsHistSpecific
	{
		RecordData RecordData { get; }
		RecordInvariantMetadata InvariantMetadata { get; }

		int SeasonId { get; set; }
		int SeriesId { get; set; }
		int MatchId { get; set; }
		int ClubId { get; set; }
		int PlayerId { get; set; }
		int RoundId { get; set; }
		int Appearances { get; set; }
		int Interchanges { get; set; }
		int StayedOnBench { get; set; }
		int PositionKey { get; set; }
		string PositionCode { get; set; }
		int OppositionId { get; set; }
		int VenueId { get; set; }
		int Official1Id { get; set; }
		int Points { get; set; }
		DateTime MatchDate { get; set; }
		int RepLevelId { get; set; }
		int Jumper { get; set; }
		bool Captain { get; set; }
		bool ViceCaptain { get; set; }

		/// <summary>
		/// Scores and misses are read and written by integer index; each getter pairs with the
		/// setter of the same name, and no range is set here.
		/// </summary>
		void SetScoreTypeByIndex(int index, int value);
		int GetScoreTypeByIndex(int index);
		void SetScoreTypeMissesByIndex(int index, int value);
		int GetScoreTypeMissesByIndex(int index);

		void AddValuesFrom(IStatsHistSpecific statsHistSpecific);
	}
}
