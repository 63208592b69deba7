/*
 * Reads match data from the game-analysis data access for a playlist and converts video rows into
 * PlaylistMatchVideo records.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata.Serialization;
using DalneTor.Playlist;
using FenlaNor.AMS.AMSData;

namespace AMSApp.Helpers
{
    public sealed class PlaylistLoaderDB
    {
        private readonly IGADataAccess _gaDataAccess;
        private readonly ProductNumber _productNumber;

        public PlaylistLoaderDB(IGADataAccess dbGA, ProductNumber productNumber)
        {
            _gaDataAccess = dbGA;
            _productNumber = productNumber;
        }

        public ICollection<int> FindMatchIds(ICollection<int> matchIds)
        {
            // Returns only the ids that the data access finds, so unknown ids drop out.
            return _gaDataAccess.GetMatchesByMatchIds(new MatchFieldIndex[1], matchIds).Select(x=>x.MatchId).ToArray();
        }

        public ICollection<PlaylistMatchVideo> FindMatchVideos(ICollection<int> matchIds)
        {
            // The first argument is passed as null, and each row of the returned array maps to one
            // result.
            var matchVideos = _gaDataAccess.GetMatchVideos(null, matchIds);

            // The field names differ: Filename becomes FileName and Offset becomes
            // OffsetMilliseconds.
            return Array.ConvertAll(matchVideos, matchVideo => new PlaylistMatchVideo
            {
                MatchId = matchVideo.MatchId,
                VideoSeqNo = matchVideo.VideoSeqNo,
                Angle = matchVideo.Angle,
                FileName = matchVideo.Filename,
                OffsetMilliseconds = matchVideo.Offset
            });
        }

        public ICollection<PlaylistTrxCricket> FindTrxCrickets(ICollection<int> matchIds)
        {
            // Returns an empty collection whatever ids are passed.
            return new PlaylistTrxCricket[0];
        }
    }
}
