/*
 * Declares the MenuItem enum with explicit numbers, plus an interface of read-only menu text
 * strings.
 */
namespace FenlaNor.AMS.AMSData
{
    public enum MenuItem
    {
        Assessments = 1,
        Resources = 2,
        Settings = 3,
        Calendar = 4,
        /// <summary>
        /// Values are explicit and skip 5, 6, 11, 12 and 15, so reordering members does not change
        /// their numbers.
        /// </summary>
        Home1 = 7,
        Home2 = 8,
        Home3 = 9,
        Home4 = 10,
        Notifications = 13,
        Medical = 14,
        Videos = 16,
        SelectEvents = 17,
        Users =18

    }


    public interface IMenuAMSStrings
    {
        string Exercise { get; }

        string SelectAssessment { get; }

        string New { get; }

        string Assessment { get; }

        string Calendar { get; }

        string Settings { get; }

        string Notifications { get; }

        string Medical { get; }

        string Assessments { get; }

        string VideoLibrary { get; }

        string SelectEvents { get; }
    }
}
