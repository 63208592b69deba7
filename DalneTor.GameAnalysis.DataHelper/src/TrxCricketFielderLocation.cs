/*
 * Holds one fielder location entry: its location id, description text and sort position.
 */
using DalneTor.GameAnalysis.Metadata;
using System;

namespace DalneTor.GameAnalysis.DataHelper
{
    public sealed class TrxCricketFielderLocation
    {
        public TrxCricketFielderLocationId LocationId { get; set; }
        public String Description { get; set; }
        public Int32 SortOrder { get; set; }
    }
}
