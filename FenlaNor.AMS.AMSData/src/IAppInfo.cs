/*
 * Facts about the running client app: device, installation, OS and app versions, app type, target
 * idiom, debug mode, and Supports flags for optional features such as offline video, health data,
 * calendar and medical. OfflineApplicationType is the only property that can be set.
 */
namespace FenlaNor.AMS.AMSData
{
    public interface IAppInfo
    {
        string Device { get; }
        string InstallationIdentifier { get; }
        string OSVersion { get; }
        Metadata.OfflineApplicationType OfflineApplicationType { get; set; }
        string AppVersion { get; }
        bool Debug { get; }
        bool SupportsOfflineVideo { get; }
        bool SupportsReminders { get; }
        bool SupportsHealthData { get; }
        bool SupportsOutputToFile { get; }
        bool SupportsFileUpload { get; }
        bool SupportsOverlayTextInOutputToFile { get; }
        bool SupportsNotifications { get; }
        bool SupportsCalendar { get; }
        bool SupportsSyncCalendarToDevice { get; }
        bool SupportsExerciseVideoLibrary { get; }
        bool SupportsMedical { get; }
        bool SupportsUsers { get; }
        Metadata.AppTargetIdiom AppTargetIdiom { get; }
        bool SupportsSelectEvents { get; }
    }
}
