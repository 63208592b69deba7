/*
 * Home page blocks, numbered explicitly and with gaps from 2 to 18; block 13 is the configurable
 * one.
 */
namespace FenlaNor.AMS.AMSData
{
    public enum HomePageBlock
    {
        Folders = 2,
        Personal = 3,
        RecentActivity = 5,
        InjuryStatus = 8,
        FeaturedAssessmentLayout = 9,
        Assessments = 10,
        CompetitionSchedule = 12,
        ConfigurableHomePageBlock = 13,
        RecentMatches = 16,
        MySessions = 17,
        MyRecentMatches = 18
    }
}
