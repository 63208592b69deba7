/*
 * Defines the kind of value an external link holds and the kind of entity it is attached to, each
 * as a fixed integer.
 */
using System;

namespace DalneTor.GameAnalysis
{

    //
    // ****************************************************************
    //
    public enum ExternalLinkDataType
    {
        Int32   = 0,              
        String  = 1,
        Int64   = 2,
   }

    //
    // ****************************************************************
    //
    public enum ExternalLinkScope
    {
        /// <summary>
        /// Scope values run from 0 to 14 in declaration order with no gaps.
        /// </summary>
        Season     = 0,
        Series     = 1,
        Pool      = 2,
        Round    = 3,
        Match   = 4,
        Club    = 5,
        Player  = 6,
        Official= 7,
        Venue   = 8,
        SeasonSeries          = 9,
        Competition           =10,
        VenueNEnd = 11,
        VenueSEnd = 12,
        Country   = 13,
        GlobalOnly = 14
    }

}
