/*
 * Actions a report link can trigger, numbered 1 to 28. They cover reports and popups, downloads,
 * phone, email and SMS, playlists, match views, calendars and videos. None is 9, so a
 * zero-initialised LinkAction matches no member.
 */
namespace AMSApp.Helpers.Reporting
{
    public enum LinkAction
    {
        Report = 1,
        PopupReport = 2,
        PopupReplaceReport = 3,
        Download = 4,
        AssessmentWizardPopup = 5,
        Phone = 6,
        Email = 7,
        SMS = 8,
        None = 9,
        MatchCenter = 10,
        OpenFolder = 11,
        ViewAssessment = 12,
        SelectEvents = 13,
        MatchView = 14,
        GeneratePlaylist = 15,
        GeneratePlaylistPopup = 16,
        WatchAMatch = 17,
        Link = 18,
        MatchScoreCard = 19,
        IndividualCalendar = 20,
        Notifications = 21,
        Videos = 22,
        Profile = 23,
        VideoLibrary = 24, // same as Videos, but turns off back
        ViewPersonLayout = 25,
        GroupMatchCenter = 26,
        CalendarItem = 27,
        ViewVideo = 28 // Open Video player
    }
}
