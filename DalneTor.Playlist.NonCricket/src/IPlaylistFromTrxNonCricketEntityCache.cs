using System.Collections.Generic;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.Playlist
{
    /// <summary>
    /// Gives the text and background colours of the playlist row built from a touch.
    /// </summary>
    public delegate void GetPlaylistRowColors(Trx trx, out int foreColorArgb, out int backColorArgb);
}

namespace DalneTor.Playlist.NonCricket
{
    /// <summary>
    /// The lookups that PlaylistFromTrxNonCricket makes while it fills rows. A TryGet member gives
    /// null (or 0 for numbers) when the entity is not found.
    /// </summary>
    public interface IPlaylistFromTrxNonCricketEntityCache : IPlaylistFromTrxEntityCache
    {
        Match TryGetMatchById(int matchId);
        IList<MatchVideo> TryGetMatchVideosById(int matchId);
        StatType TryGetStatTypeByCode(string statTypeCode);
        string TryGetClubNameById(int clubId);
        string TryGetPlayerNameById(int playerId);
        Position TryGetPositionById(int positionId);
        string TryGetOfficialNameById(int officialId);
        Zone TryGetZoneById(int zoneId);
        string GetZoneDescriptionById(int zoneId);
        string TryGetFreeReasonDescriptionById(int freeReasonId);
        string TryGetQualifierDescriptionById(int qualifierId);
        string TryGetQualifierValueDescriptionByIds(int qualifierId, int qualifierValueId);
        int TryGetMatchPlayerJumperNumber(int matchId, int playerId);
        int TryGetLongNumberByStatTypeCodeQualifierId(string statTypeCode, int qualifierId);
        string TryGetVenueNameById(int venueId);
        string TryGetCoderNameById(int coderId);
        string TryGetReviewerNameById(int reviewerId);
        double PitchX2DistanceOut(double pitchX);
    }
}
