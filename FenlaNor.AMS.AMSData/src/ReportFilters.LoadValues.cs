/*
 * Loads the matches with the given ids through the analysis data access. It requests three fields
 * for every sport plus sport-specific ones: cricket adds scores-and-umpires and verifications
 * JSON, other sports add counter scores. The one sport-specific field picked as countIndex is also
 * sent, complemented, as the exclusion list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Text;

using DalneTor.Core;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.Expressions;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Metadata;
using DalneTor.Utilities;
using DalneTor.Video;
using FenlaNor;
using FenlaNor.AMS;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.ReportEngine;
using FenlaNor.AMS.Reporting;

// Kept out of the build (see the csproj): the match columns this method names (Code, CoachCounts,
// FullDescription, ScoresAndUmpiresJSON, VerificationsJSON, CounterScores) are not columns of
// this schema's Match table, and nothing calls it.
namespace FenlaNor.AMS.AMSData
{
    public static partial class ReportFilters
    {
        public static List<Match> LoadValues(IGADataAccess dataAccess, bool isCricket, ICollection<int> restrictToMatchIds)
        {
            // These three are requested whatever the sport; the sport-specific fields are appended
            // below.
            var fi = new List<MatchFieldIndex> {
                MatchFieldIndex.Code,
                MatchFieldIndex.CoachCounts,
                MatchFieldIndex.FullDescription
                };

            // Set on both branches, so it always holds the last sport-specific field added.
            MatchFieldIndex countIndex;
            if (isCricket)
            {
                countIndex = MatchFieldIndex.ScoresAndUmpiresJSON;
                fi.Add(countIndex);
                fi.Add(MatchFieldIndex.VerificationsJSON);
            }
            else
            {
                countIndex = MatchFieldIndex.CounterScores;
                fi.Add(countIndex);
            }

            // Holds one entry, the bitwise complement of countIndex; for example, an index of 5
            // becomes -6.
            var exclude = new MatchFieldIndex[] { (MatchFieldIndex)(~(int)countIndex) };
            return dataAccess.GetMatchesByMatchIds(fi.ToArray(), restrictToMatchIds, exclude).ToList();
        }
    }
}
