/*
 * Declares enums for report date ranges, how many of the latest items to show, and default date
 * range types, all with explicit int values.
 */
namespace FenlaNor.AMS.AMSData
{
    public enum ReportBlockDateRangeIds
    {
        /// <summary>
        /// Values are not in time order (YearsAgo1 is 0, YearsAgo2 is 17), so numeric comparison
        /// does not sort ranges by time; being 0, YearsAgo1 is the default.
        /// </summary>
        YearsAgo100 = 30,
        YearsAgo10 = 6,
        YearsAgo2 = 17,
        MonthsAgo18 = 18,
        YearsAgo1 = 0,
        MonthsAgo9 = 19,
        MonthsAgo6 = 1,
        MonthsAgo3 = 2,
        MonthsAgo2 = 20,
        WeeksAgo6 = 21,
        MonthsAgo1 = 3,
        WeeksAgo2 = 22,
        WeeksAgo1 = 4,
        DaysAgo1 = 5,
        Now = 7,
        DaysTime1 = 8,
        WeeksTime1 = 9,
        WeeksTime2 = 23,
        MonthsTime1 = 10,
        WeeksTime6 = 24,
        MonthsTime2 = 25,
        MonthsTime3 = 11,
        MonthsTime6 = 12,
        MonthsTime9 = 26,
        YearsTime1 = 13,
        MonthsTime18 = 27,
        YearsTime2 = 28,
        YearsTime10 = 14,
        DefaultStart = 15,
        DefaultEnd = 16,
        Literal = 29
    }


    public enum ReportBlockShowLatestIds
    {
        /// <summary>
        /// For each member except All the value equals its count, e.g. Latest5 is 5; All uses
        /// int.MaxValue.
        /// </summary>
        Lastest = 1,
        Latest2 = 2,
        Latest3 = 3,
        Latest4 = 4,
        Latest5 = 5,
        Latest10 = 10,
        Latest20 = 20,
        Latest50 = 50,
        Latest100 = 100,
        All = int.MaxValue
    }

    public enum ReportDefaultDateRangeType
    {
        /// <summary>
        /// No member is 0, so a default value matches no named type.
        /// </summary>
        Offset = 28,
        Week = 1,
        Year = 2,
        Month = 3,
        FinancialYear = 4,
        TwoYearsAroundStartDate = 5,
        TwoYearsAroundEndDate = 6,
        FromFinancialYear = 7,
        TwoYear = 8,
        ThreeYear = 9,
        FourWeeks = 10
    }
}
