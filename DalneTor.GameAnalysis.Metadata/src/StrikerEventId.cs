/*
 * Gives every kind of striker event a fixed, explicit number rather than a position in the list.
 * The values fall in separate bands with gaps between them. Members can therefore sit in any
 * order, but a new member needs a number that is not already used in this enum.
 */
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    public enum StrikerEventId
    {   // See ShotQ.StrikerEventIdEnum.cs

        // Id > 0 : Concerns batting team
        // Id < 0 : Concerns fielding team

        // Id already used at level of DalneTor.GameAnalysis.Core.StrikerEventATypeIdEnum.cs are not included here for clarity.

        GoodContact = 5,
        InsideEdge = 10,
        OutsideEdge = 12,
        PlayAndMiss = 13,
        HitOnPads = 14,
        HitOnHead = 17,
        HitOnBody = 18,
        OtherContactError = 19,
        GaveChance = 20,
        Opportunity = 21,
        FalseShot = 22,
        Out = 30,
        RetiredHurt = 40,
        Appeal = 50,
        FreeHit = 55,
        ErrorBall = 99,

        /// <summary>
        /// Individual milestones run one apart, from 60 to 65, while the partnership milestones
        /// below step by 10 from 2000. The matching flags in TrxCricketStrikerEventMask1Values are
        /// bit positions, so MilestoneIndividual50 is 60 here but 1 &lt;&lt; 6 (64) there. No
        /// arithmetic converts one numbering into the other.
        /// </summary>
        MilestoneIndividual50 = 60,
        MilestoneIndividual100 = 61,
        MilestoneIndividual150 = 62,
        MilestoneIndividual200 = 63,
        MilestoneIndividual250 = 64,
        MilestoneIndividual300 = 65,

        SlowerBall = 70,
        BatterCharge = 71,
        SweepShot = 72,
        RampPaddleShot = 73,
        // Added 10 November 2020
        UmpireReferral = 74,
        ReverseSwitch = 75,
        // Added CWC 2019 Technical v1.008
        ReferralByBowlerWon = 76,               // Upheld
        ReferralByBowlerLost = 77,              // Overturned
        ReferralByStrikerWon = 78,              // Upheld
        ReferralByStrikerLost = 79,             // Overturned
        /// <summary>
        /// The two umpire-call outcomes run striker (80) then bowler (81).
        /// TrxCricketEventMask1Values puts the bowler flag at bit 4 before the striker flag at bit
        /// 5, so the two cannot be paired by position.
        /// </summary>
        ReferralByStrikerLostUmpireCall = 80,   // "Stays"
        ReferralByBowlerLostUmpireCall = 81,    // "Stays"
        CodingReviewRequired = 1000,

        // 20 December 2018
        MilestonePartnership50 = 2000,
        MilestonePartnership100 = 2010,
        MilestonePartnership150 = 2020,
        MilestonePartnership200 = 2030,
        MilestonePartnership250 = 2040,
        MilestonePartnership300 = 2050,
        /// <summary>
        /// These are listed after the 2000 band but take low numbers: 41 and 42 sit next to
        /// RetiredHurt, and 82 to 96 continue on from 81.
        /// </summary>
        InjuredByBowledBall = 41,
        InjuredNotByBowledBall = 42,
        Bunt = 82,
        LateCut = 83,
        Complaint_Against_Fielding_Team = 84,
        BallRolledToWicketKeeper = 85,
        BallRolledToBowler = 86,
        BallRolledToSquareLeg = 87,
        BallRolledToBackOfBat = 88,
        BallRolledToHitWickets = 89,
        ContactDelayed = 90,
        Unfair_Contact = 91,
        Mediacal_Issue_Bat = 92,
        Mediacal_Issue_Body = 93,
        Mediacal_Issue_Cipla = 94,
        Mediacal_Issue_Grill = 95,
        Mediacal_Issue_Other = 96,
    }
}
