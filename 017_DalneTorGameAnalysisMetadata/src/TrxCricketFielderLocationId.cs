namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Values follow a different numbering from the listed order; the trailing numbers note
    /// positions, not values.
    /// </summary>
    public enum TrxCricketFielderLocationId : byte
    {   // See AnalyzerCricket\ShotQ.H - ShotQCricketFieldLocationId

        Unknown = 0,
        Bowler = 1,
        WicketKeeper = 2,

        /// <summary>
        /// Slips use even values 4 to 14, leaving the odd values between them unassigned.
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

        /// <summary>
        /// Values above 73 were added later and are placed by field position, not by value.
        /// </summary>
        ShortExtraCover = 32,
        ShortThirdMan = 33,
        BackwardPoint = 34,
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
        /// Value 77 sits before FineLeg's 76 in the listing.
        /// </summary>
        SquareFineLeg = 77,     // Out of order
        FineLeg = 76,               // Renamed DalneTor 25 September 2024
        DeepFineLeg = 73,

        /// <summary>
        /// 99 keeps Umpire clear of every fielding position value.
        /// </summary>
        Umpire = 99
    }
}
