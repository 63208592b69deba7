/*
 * Holds the lookup data for one match. The constructor stores each argument in a readonly field,
 * and the properties return those fields unchanged, with no validation or conversion. The
 * parameterless constructor chains to the full one with placeholder values, so both paths fill
 * every field the same way. GetAllOfficialIds is the only member that computes a result: it builds
 * a fresh array from the three official arrays. The readonly modifier only stops a field from
 * being reassigned, so array contents can still change after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DalneTor;
using DalneTor.Core;

using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Layouts
{
   /// <summary>
   /// Lookup item for one match: dates, competition ids, officials and staff ids, plus per-team
   /// arrays. The arrays are kept by reference, so callers share and can alter them.
   /// </summary>
   public sealed class GameAnalysisMatchDictionaryItem
   {
      /// <summary>
      /// Scalar values are fixed once the constructor returns, because they are readonly and no
      /// member writes them.
      /// </summary>
      private readonly int _id;
      private readonly string _description;
      private readonly DateTime _date;
      private readonly DateTime _dateEnd;
      private readonly int _seasonId;
      private readonly int _seriesId;
      private readonly int _poolId;
      private readonly int _roundId;
      private readonly int _venueId;
      private readonly int _matchLengthId;
      private readonly int _ballTypeId;
      /// <summary>
      /// The default item uses index 0 and 1 for its two teams in _teamIds, _teamCoachIds and
      /// _teamPlayerIds. No check keeps the lengths of these arrays equal.
      /// </summary>
      private readonly int[] _teamIds;
      private readonly int[] _teamCoachIds;
      /// <summary>
      /// This is a jagged array with one inner array per team, so each team can list a different
      /// number of players.
      /// </summary>
      private readonly int[][] _teamPlayerIds;
      /// <summary>
      /// Slots are kept by position, so a slot holding FP.UnknownId stays in place rather than
      /// shifting later officials down.
      /// </summary>
      private readonly int[] _officialIdsByIndex;
      private readonly int[] _videoOfficialIds;
      private readonly int[] _officialReplacementIds;
      private readonly int _curatorId;
      private readonly int _coderId;
      private readonly int _reviewerId;

      /// <summary>
      /// Default item: every id is 28, the description is empty and both dates are FP.UnknownDate.
      /// It has two teams, each with one player, six indexed officials, two video officials and two
      /// replacement officials.
      /// </summary>
      public GameAnalysisMatchDictionaryItem()
         : this( FP.UnknownId, string.Empty, FP.UnknownDate, FP.UnknownDate,
                   FP.UnknownId, FP.UnknownId, FP.UnknownId, FP.UnknownId,
                   FP.UnknownId, FP.UnknownId, FP.UnknownId,
                   new int[] { FP.UnknownId, FP.UnknownId }, new int[] { FP.UnknownId, FP.UnknownId },
                   new int[][] { new int[] { FP.UnknownId }, new int[] { FP.UnknownId } },
                   new int[] { FP.UnknownId, FP.UnknownId, FP.UnknownId, FP.UnknownId, FP.UnknownId, FP.UnknownId },
                   new int[] { FP.UnknownId, FP.UnknownId },
                   new int[] { FP.UnknownId, FP.UnknownId },
                   FP.UnknownId, FP.UnknownId, FP.UnknownId )
      {
      }

      /// <summary>
      /// Each argument is stored as given, with no null or length checks. A null array passes
      /// through its property unchanged and only fails once GetAllOfficialIds or a caller reads it.
      /// </summary>
      public GameAnalysisMatchDictionaryItem( int id, 
                                              string description, 
                                              DateTime date, DateTime dateEnd,
                                              int seasonId, int seriesId, int poolId, int roundId, int venueId, int matchLengthId, int ballTypeId,
                                              int[] teamIds,
                                              int[] teamCoachIds,
                                              int[][] teamPlayerIds,
                                              int[] officialIdsByIndex,
                                              int[] videoOfficialIds,
                                              int[] officialReplacementIds,
                                              int curatorId, int coderId, int reviewerId )
      {
         _id = id;
         _description = description;
         _date = date;
         _dateEnd = dateEnd;
         _seasonId = seasonId;
         _seriesId = seriesId;
         _poolId = poolId;
         _roundId = roundId;
         _venueId = venueId;
         _matchLengthId = matchLengthId;
         _ballTypeId = ballTypeId;
         // The fields are assigned, not cloned, so the caller's array and this field are the same
         // object from here on.
         _teamIds = teamIds;
         _teamCoachIds = teamCoachIds;
         _teamPlayerIds = teamPlayerIds;
         _officialIdsByIndex = officialIdsByIndex;
         _videoOfficialIds = videoOfficialIds;
         _officialReplacementIds = officialReplacementIds;
         _curatorId = curatorId;
         _coderId = coderId;
         _reviewerId = reviewerId;
      }

      public int Id
      {
         get
         {
            return _id;
         }
      }

      public string Description
      {
         get
         {
            return _description;
         }
      }

      public DateTime Date
      {
         get
         {
            return _date;
         }
      }

      public DateTime DateEnd
      {
         get
         {
            return _dateEnd;
         }
      }

      public int SeasonId
      {
         get
         {
            return _seasonId;
         }
      }

      public int SeriesId
      {
         get
         {
            return _seriesId;
         }
      }

      public int PoolId
      {
         get
         {
            return _poolId;
         }
      }

      public int RoundId
      {
         get
         {
            return _roundId;
         }
      }

      public int VenueId
      {
         get
         {
            return _venueId;
         }
      }

      public int MatchLengthId
      {
         get
         {
            return _matchLengthId;
         }
      }

      public int BallTypeId
      {
         get
         {
            return _ballTypeId;
         }
      }

      public int[] TeamIds
      {
         get
         {
            return _teamIds;
         }
      }

      public int[] TeamCoachIds
      {
         get
         {
            return _teamCoachIds;
         }
      }

      /// <summary>
      /// The array is indexed first by team and then by player. For example, in the default item
      /// TeamPlayerIds[1][0] is the only player slot of the second team.
      /// </summary>
      public int[][] TeamPlayerIds
      {
         get
         {
            return _teamPlayerIds;
         }
      }

      public int[] OfficialIdsByIndex
      {
         get
         {
            return _officialIdsByIndex;
         }
      }
      
      /// <summary>
      /// The default item sizes this array and OfficialReplacementIds at two each, compared with
      /// six indexed slots. Nothing here enforces those sizes for other items.
      /// </summary>
      public int[] VideoOfficialIds
      {
         get
         {
            return _videoOfficialIds;
         }
      }

      public int[] OfficialReplacementIds
      {
         get
         {
            return _officialReplacementIds;
         }
      }

      /// <summary>
      /// Concatenates indexed, video and replacement officials in that order. Duplicates are kept.
      /// With the default item, 6 + 2 + 2 = 10 entries are returned. Throws if any of the three
      /// arrays is null.
      /// </summary>
      public int[] GetAllOfficialIds()
      {
         // A List is used because the combined length is only known at run time.
         var result = new List<int>();
         result.AddRange( _officialIdsByIndex );
         result.AddRange( _videoOfficialIds );
         result.AddRange( _officialReplacementIds );
         // ToArray returns a new array, so changing the result leaves the three stored official
         // arrays untouched. This is unlike the properties, which hand out the stored arrays
         // themselves.
         return result.ToArray();
      }
      
      /// <summary>
      /// CuratorId, CoderId and ReviewerId are separate from the official arrays and are not
      /// included in GetAllOfficialIds.
      /// </summary>
      public int CuratorId
      {
         get
         {
            return _curatorId;
         }
      }
      
      public int CoderId
      {
         get
         {
            return _coderId;
         }
      }
      
      public int ReviewerId
      {
         get
         {
            return _reviewerId;
         }
      }
   }
}
