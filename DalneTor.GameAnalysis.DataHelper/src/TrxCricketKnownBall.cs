/*
 * Three enums code ball height, pitch length and line bands, each with -1 meaning all bands
 * combined.
 */
namespace DalneTor.GameAnalysis.DataHelper
  {
  public enum TrxCricketKnownBallHeight
    {
    AllCombined = -1,
    Height_0_00m_to_0_25m = 100,
    Height_0_25m_to_0_50m = 200,
    Height_0_50m_to_0_75m = 300,
    Height_0_75m_to_1_00m = 400,
    Height_1_00m_to_1_25m = 500,
    Height_1_25m_to_1_50m = 600,
    Height_1_50m_to_1_75m = 700,
    Height_1_75m_Plus = 800,
    }

  /// <summary>
  /// Length codes step by 10 from 100 to 200, while the height and line codes step by 100.
  /// </summary>
  public enum TrxCricketKnownBallLength
    {
    AllCombined = -1,
    BeyondHalfway = 100,
    From9mToHalfway = 110,
    From8mTo9m = 120,
    From7mTto8m = 130,
    From6mTo7m = 140,
    From5mTo6m = 150,
    From4mTo5m = 160,
    From3mTo4m = 170,
    From2mTo3m = 180,
    From0mTo2m = 190,
    Full = 200,
    }

  public enum TrxCricketKnownBallLinesOrWidth
    {
    AllCombined = -1,
    VeryVeryWideLegSide = 100,
    VeryWideLegSide = 200,
    WideLegSide = 300,
    LegSide = 400,
    Good = 500,
    WideOffSide = 600,
    VeryWideOffSide = 700,
    VeryVeryWideOffSide = 800,
    }
  }
