/*
 * Byte codes for where a fielder stands. Every value is explicit, and the list is not in numeric
 * order: codes such as 87 and 86 appear among the 30s. A value's size says nothing about where it
 * sits in the list. The highest code is 150, well inside the byte limit of 255.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum TrxCricketFielderLocationId : byte
    {   // See AnalyzerCricket\ShotQ.H - ShotQCricketFieldLocationId

        /// <summary>
        /// Unassigned codes below 100 are 3, 5, 7, 9, 11, 13, 15, 17, 23, 25 to 30, 39, 48 to 59
        /// and 92 to 98. A new location must use one of these or a code above 150.
        /// </summary>
        Unknown = 0,
        Bowler = 1,
        WicketKeeper = 2,

        /// <summary>
        /// Slip codes step by two, from Slip1 at 4 to Slip6 at 14. A seventh slip cannot continue
        /// the step, because 16 is Gully.
        /// </summary>
        Slip1 = 4,
        Slip2 = 6,
        Slip3 = 8,
        Slip4 = 10,
        Slip5 = 12,
        Slip6 = 14,

        Gully = 16,
        SillyPoint = 18,
        SillyMidOff = 19,   // Renamed DalneTor 25 September 2024
        SillyMidOn = 20,    // Renamed DalneTor 25 September 2024
        ShortLeg = 21,
        LegGully = 22,
        LegSlip = 24,
        FlySlip = 31,

        ShortExtraCover = 32,
        ShortThirdMan = 33,
        BackwardPoint = 34,
        /// <summary>
        /// From here, codes in the 30s to 60s are mixed with codes from 78 to 91. A range check
        /// such as 32 to 47 would miss members like ForwardPoint (87) listed among them.
        /// </summary>
        Point = 35,         // 20 Added DalneTor 25 September 2024
        ForwardPoint = 87,  // 21 Added DalneTor 25 September 2024
        ShortCover = 86,    // 22 Added DalneTor 25 September 2024
        Cover = 36,
        CoverPoint = 88,    // 23 Added DalneTor 25 September 2024
        ExtraCover = 37,
        ShortMidOff = 83,   // 25 Added DalneTor 25 September 2024
        MidOff = 38,
        ShortMidOn = 80,    // 27 Added DalneTor 25 September 2024
        MidOn = 40,
        ExtraMidWicket = 41,
        MidWicket = 42,
        ForwardSquareLeg = 78,  // Renamed 28 June 2020     // 31 Added DalneTor 25 September 2024
        DeepForwardSquareLeg = 79,  // Renamed 28 June 2020 // 32 Added DalneTor 25 September 2024
        SquareLeg = 43,         // Renamed 28 June 2020
        BackwardSquareLeg = 44, // Renamed 28 June 2020
        BackwardShortLeg = 74,

        ShortFineLeg = 45,  // 35 Added DalneTor 25 September 2024
        LegFlySlip = 46,
        ShortMidWicket = 47,
        LongStop = 60,          // 38 Added DalneTor 25 September 2024
        ThirdMan = 61,          // 39 Added DalneTor 25 September 2024
        DeepThirdMan = 90,      // 40 Renamed DalneTor 25 September 2024
        FineThirdMan = 91,      // 41 Added DalneTor 25 September 2024
        DeepBackwardPoint = 62,

        DeepPoint = 63,
        DeepCover = 64,
        DeepCoverPoint = 89, 
        DeepExtraCover = 65,
        WideLongOff = 85,   // 46 Added DalneTor 25 September 2024
        LongOff = 66,
        StraightLongOff = 84,   // 48 Added DalneTor 25 September 2024
        StraightHit = 67,
        StraightLongOn = 81,    // 50 Added DalneTor 25 September 2024
        LongOn = 68,            // Renamed 28 June 2020
        WideLongOn = 82,        // Renamed 28 June 2020
        CowCorner = 69,
        DeepMidWicket = 70,
        DeepSquareLeg = 71,         // Renamed 28 June 2020
        DeepBackwardSquareLeg = 72, // Renamed 28 June 2020

        StraightFineLeg = 75,
        /// <summary>
        /// This group uses 73, 75, 76 and 77; 74 belongs to BackwardShortLeg above.
        /// </summary>
        SquareFineLeg = 77,     // Out of order
        FineLeg = 76,               // Renamed DalneTor 25 September 2024
        DeepFineLeg = 73,

        /// <summary>
        /// Umpire 99 and Cow 100 sit just past the unused codes 92 to 98.
        /// </summary>
        Umpire = 99,
        Cow = 100,
        /// <summary>
        /// Every code from 101 to 150 is used once, in list order, so the first free code after
        /// this block is 151.
        /// </summary>
        Cow_Corner_Boundary = 101,
        Cow_Corner_Circle = 102,
        Deep_Forward_Point = 103,
        Deep_Mid_Off = 104,
        Deep_Mid_On = 105,
        Extra_Mid_Off = 106,
        Extra_Mid_On = 107,
        Far_Keeper = 108,
        Far_Keeper_Legside = 109,
        Far_Keeper_Offside = 110,
        Fine_Slip = 111,
        Innings_Keeper_1_Legside = 112,
        Innings_Keeper_1_Offside = 113,
        Innings_Keeper_2_Legside = 114,
        Innings_Keeper_2_Offside = 115,
        Keeper_Legside = 116,
        Keeper_Offside = 117,
        Mid_Wicket_Boundary = 118,
        Mid_Wicket_Circle = 119,
        New_Far_Keeper = 120,
        New_Far_Keeper_Legside = 121,
        New_Far_Keeper_Offside = 122,
        New_Keeper_Legside = 123,
        New_Keeper_Offside = 124,
        New_Wkt_Keeper = 125,
        Semi_Deep_Backward_Point = 126,
        Semi_Deep_Fine_Leg = 127,
        Semi_Deep_Forward_Point = 128,
        Semi_Deep_Mid_Off = 129,
        Semi_Deep_Mid_On = 130,
        Semi_Deep_Midwicket = 131,
        Semi_Deep_Square_Leg = 132,
        Short_Forward_Point = 133,
        Short_Ltd_Cover = 134,
        Short_Ltd_Extra_Cover = 135,
        Short_Ltd_Fine_Leg = 136,
        Short_Ltd_Forward_Point = 137,
        Short_Ltd_Mid_Wicket = 138,
        Short_Ltd_Off_Cover = 139,
        Short_Ltd_Off_Drive = 140,
        Short_Ltd_On_Drive = 141,
        Short_Ltd_Point = 142,
        Short_Ltd_Square_Leg = 143,
        Short_Off_Cover = 144,
        Short_Off_Drive = 145,
        Short_On_Drive = 146,
        Short_Point = 147,
        Short_Square_Leg = 148,
        Third_Man_Boundary = 149,
        Third_Man_Circle = 150,
    }
}
