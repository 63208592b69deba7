/*
 * Exposes a fixed set of display strings through two interface contracts by forwarding each
 * property to a static member of AMSApp.iOSAndAndroid.AMSStrings. The class keeps no fields, so an
 * instance acts only as an adapter: code that depends on IAMSStrings or IMenuAMSStrings gets its
 * text without referring to AMSStrings directly. Each getter reads its static member when it is
 * called and caches nothing, so the caller receives whatever AMSStrings returns at that moment,
 * including null. No call order is needed, and any property may be read at any time after
 * construction.
 */
using System;

namespace AMSApp.Shared
{
    /// <summary>
    /// Both interfaces are implemented implicitly: a public property whose name and type match an
    /// interface member serves as that member's implementation, and one property can satisfy a
    /// member of the same name in both interfaces at once. Renaming or deleting a property that
    /// either interface declares stops the build. Adding a member to either interface needs a
    /// matching property here. A property that neither interface declares can only be reached
    /// through a reference typed as AMSStringsHelper.
    /// </summary>
    public class AMSStringsHelper : FenlaNor.AMS.App.IAMSStrings, FenlaNor.AMS.AMSData.IMenuAMSStrings
    {
        /// <summary>
        /// The constructor assigns nothing because the class has no state. Separate instances
        /// return the same value for each property at the same moment, so creating more than one
        /// changes nothing observable.
        /// </summary>
        public AMSStringsHelper()
        {
        }

        /// <summary>
        /// Each expression-bodied property has only a getter, so callers cannot assign text through
        /// this type. The right-hand side is evaluated on every read rather than once at
        /// construction. If AMSStrings.AMS returns a different value between two reads, the second
        /// read sees the new value. A caller that stores the returned string keeps the old text
        /// until it reads the property again.
        /// </summary>
        public string AMS => AMSApp.iOSAndAndroid.AMSStrings.AMS;
        public string Found => AMSApp.iOSAndAndroid.AMSStrings.Found;
        public string AReminderAlreadyExistsForThisAssessmentLayout => AMSApp.iOSAndAndroid.AMSStrings.AReminderAlreadyExistsForThisAssessmentLayout;
        public string About => AMSApp.iOSAndAndroid.AMSStrings.About;
        public string Account => AMSApp.iOSAndAndroid.AMSStrings.Account;
        public string Address => AMSApp.iOSAndAndroid.AMSStrings.Address;
        public string All => AMSApp.iOSAndAndroid.AMSStrings.All;
        /// <summary>
        /// Message-style members such as this one are returned exactly as AMSStrings supplies them.
        /// No formatting, trimming or argument substitution happens here, so any punctuation or
        /// placeholders in the source text reach the caller unchanged.
        /// </summary>
        public string AnErrorOccurredWhileSigningIn => AMSApp.iOSAndAndroid.AMSStrings.AnErrorOccurredWhileSigningIn;
        public string ApplicationData => AMSApp.iOSAndAndroid.AMSStrings.ApplicationData;
        /// <summary>
        /// AreYouSureYouWantToExit and AreYouSureYouWantToExitFull read two separate source
        /// members. Neither is derived from the other, so changing one text leaves the other as it
        /// was.
        /// </summary>
        public string AreYouSureYouWantToExit => AMSApp.iOSAndAndroid.AMSStrings.AreYouSureYouWantToExit;
        public string AreYouSureYouWantToExitFull => AMSApp.iOSAndAndroid.AMSStrings.AreYouSureYouWantToExitFull;
        public string Assessment => AMSApp.iOSAndAndroid.AMSStrings.Assessment;
        public string AssessmentAdded => AMSApp.iOSAndAndroid.AMSStrings.AssessmentAdded;
        public string AssessmentAddedToLocalCache => AMSApp.iOSAndAndroid.AMSStrings.AssessmentAddedToLocalCache;
        public string AssessmentLayout => AMSApp.iOSAndAndroid.AMSStrings.AssessmentLayout;
        public string AssessmentUpdated => AMSApp.iOSAndAndroid.AMSStrings.AssessmentUpdated;
        public string AssessmentUpdatedInLocalCache => AMSApp.iOSAndAndroid.AMSStrings.AssessmentUpdatedInLocalCache;
        public string Assessments => AMSApp.iOSAndAndroid.AMSStrings.Assessments;
        public string Athletes => AMSApp.iOSAndAndroid.AMSStrings.Athletes;
        public string AthletesOrStaff => AMSApp.iOSAndAndroid.AMSStrings.AthletesOrStaff;
        public string Back => AMSApp.iOSAndAndroid.AMSStrings.Back;
        public string Both => AMSApp.iOSAndAndroid.AMSStrings.Both;
        public string By => AMSApp.iOSAndAndroid.AMSStrings.By;
        public string Calendar => AMSApp.iOSAndAndroid.AMSStrings.Calendar;
        public string CalendarSettings => AMSApp.iOSAndAndroid.AMSStrings.CalendarSettings;
        public string Cancel => AMSApp.iOSAndAndroid.AMSStrings.Cancel;
        public string ChooseMediaSource => AMSApp.iOSAndAndroid.AMSStrings.ChooseMediaSource;
        public string Confirm => AMSApp.iOSAndAndroid.AMSStrings.Confirm;
        public string ConfirmPassword => AMSApp.iOSAndAndroid.AMSStrings.ConfirmPassword;
        public string Connecting => AMSApp.iOSAndAndroid.AMSStrings.Connecting;
        public string ContactEmail => AMSApp.iOSAndAndroid.AMSStrings.ContactEmail;
        public string ContactName => AMSApp.iOSAndAndroid.AMSStrings.ContactName;
        public string ContactTelephone => AMSApp.iOSAndAndroid.AMSStrings.ContactTelephone;
        public string CouldNotSendEmail => AMSApp.iOSAndAndroid.AMSStrings.CouldNotSendEmail;
        public string CreateCopy => AMSApp.iOSAndAndroid.AMSStrings.CreateCopy;
        public string Created => AMSApp.iOSAndAndroid.AMSStrings.Created;
        public string Creator => AMSApp.iOSAndAndroid.AMSStrings.Creator;
        public string CurrentGroupMembersOnly => AMSApp.iOSAndAndroid.AMSStrings.CurrentGroupMembersOnly;
        public string Data => AMSApp.iOSAndAndroid.AMSStrings.Data;
        public string Date => AMSApp.iOSAndAndroid.AMSStrings.Date;
        /// <summary>
        /// Day, DaysAgo and DaysTime are three independent source members. Nothing here handles
        /// pluralisation or counts, so a caller that shows a number of days must combine the number
        /// with the returned text itself.
        /// </summary>
        public string Day => AMSApp.iOSAndAndroid.AMSStrings.Day;
        public string DaysAgo => AMSApp.iOSAndAndroid.AMSStrings.DaysAgo;
        public string DaysTime => AMSApp.iOSAndAndroid.AMSStrings.DaysTime;
        public string Delete => AMSApp.iOSAndAndroid.AMSStrings.Delete;
        public string Description => AMSApp.iOSAndAndroid.AMSStrings.Description;
        public string Details => AMSApp.iOSAndAndroid.AMSStrings.Details;
        public string Disable => AMSApp.iOSAndAndroid.AMSStrings.Disable;
        public string Distance => AMSApp.iOSAndAndroid.AMSStrings.Distance;
        public string Done => AMSApp.iOSAndAndroid.AMSStrings.Done;
        public string Doubles => AMSApp.iOSAndAndroid.AMSStrings.Doubles;
        public string Downloading => AMSApp.iOSAndAndroid.AMSStrings.Downloading;
        public string DownloadingUpdates => AMSApp.iOSAndAndroid.AMSStrings.DownloadingUpdates;
        public string Edit => AMSApp.iOSAndAndroid.AMSStrings.Edit;
        public string Enable => AMSApp.iOSAndAndroid.AMSStrings.Enable;
        public string End => AMSApp.iOSAndAndroid.AMSStrings.End;
        public string EnterNewDescription => AMSApp.iOSAndAndroid.AMSStrings.EnterNewDescription;
        public string EnterNewFilename => AMSApp.iOSAndAndroid.AMSStrings.EnterNewFilename;
        public string Entry => AMSApp.iOSAndAndroid.AMSStrings.Entry;
        public string Error => AMSApp.iOSAndAndroid.AMSStrings.Error;
        public string Errors => AMSApp.iOSAndAndroid.AMSStrings.Errors;
        public string Exercise => AMSApp.iOSAndAndroid.AMSStrings.Exercise;
        public string Exercises => AMSApp.iOSAndAndroid.AMSStrings.Exercises;
        public string Existing => AMSApp.iOSAndAndroid.AMSStrings.Existing;
        public string Filter => AMSApp.iOSAndAndroid.AMSStrings.Filter;
        public string FilterHelpText => AMSApp.iOSAndAndroid.AMSStrings.FilterHelpText;
        /// <summary>
        /// The weekday names are separate properties placed by alphabetical position: Friday,
        /// Monday, Saturday, Sunday, Thursday, Tuesday and Wednesday. Nothing in this class gathers
        /// them into an ordered collection, so code that needs them in week order must assemble
        /// that order itself.
        /// </summary>
        public string Friday => AMSApp.iOSAndAndroid.AMSStrings.Friday;
        public string Fullscreen => AMSApp.iOSAndAndroid.AMSStrings.Fullscreen;
        public string Gender => AMSApp.iOSAndAndroid.AMSStrings.Gender;
        public string Global => AMSApp.iOSAndAndroid.AMSStrings.Global;
        public string Group => AMSApp.iOSAndAndroid.AMSStrings.Group;
        public string GroupBy => AMSApp.iOSAndAndroid.AMSStrings.GroupBy;
        public string GroupMembers => AMSApp.iOSAndAndroid.AMSStrings.GroupMembers;
        public string GroupSettings => AMSApp.iOSAndAndroid.AMSStrings.GroupSettings;
        public string Groups => AMSApp.iOSAndAndroid.AMSStrings.Groups;
        public string IncludeUsersInNoGroups => AMSApp.iOSAndAndroid.AMSStrings.IncludeUsersInNoGroups;
        public string Intensity => AMSApp.iOSAndAndroid.AMSStrings.Intensity;
        public string Item => AMSApp.iOSAndAndroid.AMSStrings.Item;
        public string KeepMeSignedIn => AMSApp.iOSAndAndroid.AMSStrings.KeepMeSignedIn;
        public string Link => AMSApp.iOSAndAndroid.AMSStrings.Link;
        public string Load => AMSApp.iOSAndAndroid.AMSStrings.Load;
        public string Loading => AMSApp.iOSAndAndroid.AMSStrings.Loading;
        public string Location => AMSApp.iOSAndAndroid.AMSStrings.Location;
        public string Message => AMSApp.iOSAndAndroid.AMSStrings.Message;
        public string Mismatch => AMSApp.iOSAndAndroid.AMSStrings.Mismatch;
        public string Monday => AMSApp.iOSAndAndroid.AMSStrings.Monday;
        public string Multiselect => AMSApp.iOSAndAndroid.AMSStrings.Multiselect;
        public string MyReminders => AMSApp.iOSAndAndroid.AMSStrings.MyReminders;
        public string Name => AMSApp.iOSAndAndroid.AMSStrings.Name;
        public string New => AMSApp.iOSAndAndroid.AMSStrings.New;
        public string NewPassword => AMSApp.iOSAndAndroid.AMSStrings.NewPassword;
        public string No => AMSApp.iOSAndAndroid.AMSStrings.No;
        public string NoAssessmentsFound => AMSApp.iOSAndAndroid.AMSStrings.NoAssessmentsFound;
        public string NoDetailAvailableForThisExercise => AMSApp.iOSAndAndroid.AMSStrings.NoDetailAvailableForThisExercise;
        public string NoFilesOrFoldersFound => AMSApp.iOSAndAndroid.AMSStrings.NoFilesOrFoldersFound;
        public string NoItemsForToday => AMSApp.iOSAndAndroid.AMSStrings.NoItemsForToday;
        public string NoNetworkConnection => AMSApp.iOSAndAndroid.AMSStrings.NoNetworkConnection;
        public string NoUsersFound => AMSApp.iOSAndAndroid.AMSStrings.NoUsersFound;
        public string Notes => AMSApp.iOSAndAndroid.AMSStrings.Notes;
        public string OK => AMSApp.iOSAndAndroid.AMSStrings.OK;
        public string Occurs => AMSApp.iOSAndAndroid.AMSStrings.Occurs;
        /// <summary>
        /// OldPassword, NewPassword, ConfirmPassword and, further down, CurrentPassword each
        /// forward to their own source member. A screen that switches from one label to another
        /// must read the other property, because none of them falls back to another.
        /// </summary>
        public string OldPassword => AMSApp.iOSAndAndroid.AMSStrings.OldPassword;
        public string OldPasswordIsIncorrect => AMSApp.iOSAndAndroid.AMSStrings.OldPasswordIsIncorrect;
        public string Options => AMSApp.iOSAndAndroid.AMSStrings.Options;
        public string Password => AMSApp.iOSAndAndroid.AMSStrings.Password;
        public string PasswordExpired => AMSApp.iOSAndAndroid.AMSStrings.PasswordExpired;
        public string PasswordMismatch => AMSApp.iOSAndAndroid.AMSStrings.PasswordMismatch;
        public string PasswordUpdated => AMSApp.iOSAndAndroid.AMSStrings.PasswordUpdated;
        public string Person => AMSApp.iOSAndAndroid.AMSStrings.Person;
        public string PhotoCamera => AMSApp.iOSAndAndroid.AMSStrings.PhotoCamera;
        public string PhotoLibrary => AMSApp.iOSAndAndroid.AMSStrings.PhotoLibrary;
        public string PleaseCreateANewPassword => AMSApp.iOSAndAndroid.AMSStrings.PleaseCreateANewPassword;
        public string PleaseEnterYourUsernameAndPassword => AMSApp.iOSAndAndroid.AMSStrings.PleaseEnterYourUsernameAndPassword;
        public string PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork => AMSApp.iOSAndAndroid.AMSStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork;
        public string PleaseSelectALayout => AMSApp.iOSAndAndroid.AMSStrings.PleaseSelectALayout;
        public string PleaseSelectAtLeastOnePerson => AMSApp.iOSAndAndroid.AMSStrings.PleaseSelectAtLeastOnePerson;
        public string PleaseWaitUntilTheSaveIsCompleted => AMSApp.iOSAndAndroid.AMSStrings.PleaseWaitUntilTheSaveIsCompleted;
        public string PleaseWaitUntilTheSyncProcessHasCompleted => AMSApp.iOSAndAndroid.AMSStrings.PleaseWaitUntilTheSyncProcessHasCompleted;
        public string Preferences => AMSApp.iOSAndAndroid.AMSStrings.Preferences;
        public string Private => AMSApp.iOSAndAndroid.AMSStrings.Private;
        public string PrizeMoney => AMSApp.iOSAndAndroid.AMSStrings.PrizeMoney;
        public string Public => AMSApp.iOSAndAndroid.AMSStrings.Public;
        public string RPE => AMSApp.iOSAndAndroid.AMSStrings.RPE;
        public string RecoveryTime => AMSApp.iOSAndAndroid.AMSStrings.RecoveryTime;
        public string Reminder => AMSApp.iOSAndAndroid.AMSStrings.Reminder;
        public string Reminders => AMSApp.iOSAndAndroid.AMSStrings.Reminders;
        public string Reps => AMSApp.iOSAndAndroid.AMSStrings.Reps;
        /// <summary>
        /// RequestTimedOut and the later RequestTimeout are distinct members with distinct sources.
        /// A change to one leaves the other unchanged, so keep both in step if they should read
        /// alike.
        /// </summary>
        public string RequestTimedOut => AMSApp.iOSAndAndroid.AMSStrings.RequestTimedOut;
        public string ResourceUnavailable => AMSApp.iOSAndAndroid.AMSStrings.ResourceUnavailable;
        public string Resources => AMSApp.iOSAndAndroid.AMSStrings.Resources;
        public string Role => AMSApp.iOSAndAndroid.AMSStrings.Role;
        public string Roles => AMSApp.iOSAndAndroid.AMSStrings.Roles;
        public string Rotate => AMSApp.iOSAndAndroid.AMSStrings.Rotate;
        public string Saturday => AMSApp.iOSAndAndroid.AMSStrings.Saturday;
        public string Save => AMSApp.iOSAndAndroid.AMSStrings.Save;
        public string Saving => AMSApp.iOSAndAndroid.AMSStrings.Saving;
        public string Schedule => AMSApp.iOSAndAndroid.AMSStrings.Schedule;
        public string SearchDotDotDot => AMSApp.iOSAndAndroid.AMSStrings.SearchDotDotDot;
        public string Select => AMSApp.iOSAndAndroid.AMSStrings.Select;
        public string SelectAll => AMSApp.iOSAndAndroid.AMSStrings.SelectAll;
        public string SelectAssessment => AMSApp.iOSAndAndroid.AMSStrings.SelectAssessment;
        public string ServiceUnavailable => AMSApp.iOSAndAndroid.AMSStrings.ServiceUnavailable;
        public string Session => AMSApp.iOSAndAndroid.AMSStrings.Session;
        public string SessionSaved => AMSApp.iOSAndAndroid.AMSStrings.SessionSaved;
        public string SessionSavedToLocalCache => AMSApp.iOSAndAndroid.AMSStrings.SessionSavedToLocalCache;
        public string Set => AMSApp.iOSAndAndroid.AMSStrings.Set;
        public string Sets => AMSApp.iOSAndAndroid.AMSStrings.Sets;
        public string Settings => AMSApp.iOSAndAndroid.AMSStrings.Settings;
        public string SignIn => AMSApp.iOSAndAndroid.AMSStrings.SignIn;
        public string SignOut => AMSApp.iOSAndAndroid.AMSStrings.SignOut;
        public string SigningIn => AMSApp.iOSAndAndroid.AMSStrings.SigningIn;
        /// <summary>
        /// Single and Singles are two separate members, as are Set and Sets and Error and Errors.
        /// This class never builds a plural from a singular, so each form needs its own entry in
        /// AMSStrings.
        /// </summary>
        public string Single => AMSApp.iOSAndAndroid.AMSStrings.Single;
        public string Singles => AMSApp.iOSAndAndroid.AMSStrings.Singles;
        public string Site => AMSApp.iOSAndAndroid.AMSStrings.Site;
        public string Staff => AMSApp.iOSAndAndroid.AMSStrings.Staff;
        public string Start => AMSApp.iOSAndAndroid.AMSStrings.Start;
        public string Success => AMSApp.iOSAndAndroid.AMSStrings.Success;
        public string Sunday => AMSApp.iOSAndAndroid.AMSStrings.Sunday;
        public string Surface => AMSApp.iOSAndAndroid.AMSStrings.Surface;
        public string SyncInProgress => AMSApp.iOSAndAndroid.AMSStrings.SyncInProgress;
        public string SyncOnAppStart => AMSApp.iOSAndAndroid.AMSStrings.SyncOnAppStart;
        public string Tempo => AMSApp.iOSAndAndroid.AMSStrings.Tempo;
        public string TheRequestedFileWasNotFoundOnTheServer => AMSApp.iOSAndAndroid.AMSStrings.TheRequestedFileWasNotFoundOnTheServer;
        public string ThisFileDoesNotExistInYourLocalCache => AMSApp.iOSAndAndroid.AMSStrings.ThisFileDoesNotExistInYourLocalCache;
        public string Thursday => AMSApp.iOSAndAndroid.AMSStrings.Thursday;
        public string Time => AMSApp.iOSAndAndroid.AMSStrings.Time;
        public string Today => AMSApp.iOSAndAndroid.AMSStrings.Today;
        public string Tournament => AMSApp.iOSAndAndroid.AMSStrings.Tournament;
        public string Tuesday => AMSApp.iOSAndAndroid.AMSStrings.Tuesday;
        public string Type => AMSApp.iOSAndAndroid.AMSStrings.Type;
        public string UnableToConnectToAuthenticationServer => AMSApp.iOSAndAndroid.AMSStrings.UnableToConnectToAuthenticationServer;
        public string UnableToSyncOverMobileData => AMSApp.iOSAndAndroid.AMSStrings.UnableToSyncOverMobileData;
        public string UnableToUpdatePassword => AMSApp.iOSAndAndroid.AMSStrings.UnableToUpdatePassword;
        public string Unknown => AMSApp.iOSAndAndroid.AMSStrings.Unknown;
        public string UnknownAssessmentLayout => AMSApp.iOSAndAndroid.AMSStrings.UnknownAssessmentLayout;
        public string Updated => AMSApp.iOSAndAndroid.AMSStrings.Updated;
        public string UpdateDescription => AMSApp.iOSAndAndroid.AMSStrings.UpdateDescription;
        public string UseMobileData => AMSApp.iOSAndAndroid.AMSStrings.UseMobileData;
        public string User => AMSApp.iOSAndAndroid.AMSStrings.User;
        public string Username => AMSApp.iOSAndAndroid.AMSStrings.Username;
        public string UsernameAndPasswordUpdated => AMSApp.iOSAndAndroid.AMSStrings.UsernameAndPasswordUpdated;
        public string Venue => AMSApp.iOSAndAndroid.AMSStrings.Venue;
        public string Version => AMSApp.iOSAndAndroid.AMSStrings.Version;
        public string VideoCamera => AMSApp.iOSAndAndroid.AMSStrings.VideoCamera;
        public string VideoLibrary => AMSApp.iOSAndAndroid.AMSStrings.VideoLibrary;
        public string Website => AMSApp.iOSAndAndroid.AMSStrings.Website;
        public string Wednesday => AMSApp.iOSAndAndroid.AMSStrings.Wednesday;
        public string WeeksAgo => AMSApp.iOSAndAndroid.AMSStrings.WeeksAgo;
        public string WeeksTime => AMSApp.iOSAndAndroid.AMSStrings.WeeksTime;
        public string When => AMSApp.iOSAndAndroid.AMSStrings.When;
        public string Yes => AMSApp.iOSAndAndroid.AMSStrings.Yes;
        /// <summary>
        /// This combined message is separate from the later IncorrectUsername,
        /// YourUsernameWasEnteredIncorrectly, IncorrectPassword and
        /// YourPasswordWasEnteredIncorrectly. Choosing which one to show is left entirely to the
        /// caller.
        /// </summary>
        public string YourUsernameOrPasswordWasEnteredIncorrectly => AMSApp.iOSAndAndroid.AMSStrings.YourUsernameOrPasswordWasEnteredIncorrectly;
        /// <summary>
        /// From SelectMe onward the properties are no longer in alphabetical order, so look a
        /// member up by name rather than by position. The forwarding pattern stays the same through
        /// the end of the class.
        /// </summary>
        public string SelectMe => AMSApp.iOSAndAndroid.AMSStrings.SelectMe;
        public string SelectUser => AMSApp.iOSAndAndroid.AMSStrings.SelectUser;
        public string Notification => AMSApp.iOSAndAndroid.AMSStrings.Notification;
        public string Send => AMSApp.iOSAndAndroid.AMSStrings.Send;
        public string UploadFailed => AMSApp.iOSAndAndroid.AMSStrings.UploadFailed;
        public string NotificationsSavedToLocalCache => AMSApp.iOSAndAndroid.AMSStrings.NotificationsSavedToLocalCache;
        public string NotificationsSyncedToAMS => AMSApp.iOSAndAndroid.AMSStrings.NotificationsSyncedToAMS;
        public string Notifications => AMSApp.iOSAndAndroid.AMSStrings.Notifications;
        public string LocalCache => AMSApp.iOSAndAndroid.AMSStrings.LocalCache;
        public string Items => AMSApp.iOSAndAndroid.AMSStrings.Items;
        public string NextTime => AMSApp.iOSAndAndroid.AMSStrings.NextTime;
        public string Update => AMSApp.iOSAndAndroid.AMSStrings.Update;
        public string UpdateAvailable => AMSApp.iOSAndAndroid.AMSStrings.UpdateAvailable;
        public string Files => AMSApp.iOSAndAndroid.AMSStrings.Files;
        public string Library => AMSApp.iOSAndAndroid.AMSStrings.Library;
        public string Images => AMSApp.iOSAndAndroid.AMSStrings.Images;
        public string Videos => AMSApp.iOSAndAndroid.AMSStrings.Videos;
        public string NoExercisesFound => AMSApp.iOSAndAndroid.AMSStrings.NoExercisesFound;
        public string NoImagesVideosAvailable => AMSApp.iOSAndAndroid.AMSStrings.NoImagesVideosAvailable;
        /// <summary>
        /// ACommunicationErrorHasOccurred and CommunicationError come from two source members. A
        /// caller can pair them, for example as a title and a body, but this class does not link
        /// them.
        /// </summary>
        public string ACommunicationErrorHasOccurred => AMSApp.iOSAndAndroid.AMSStrings.ACommunicationErrorHasOccurred;
        public string CommunicationError => AMSApp.iOSAndAndroid.AMSStrings.CommunicationError;
        /// <summary>
        /// RequestTimeout and TheOperationHasTimedOut are separate from the earlier
        /// RequestTimedOut. All three are read independently, and no property here chooses between
        /// them.
        /// </summary>
        public string RequestTimeout => AMSApp.iOSAndAndroid.AMSStrings.RequestTimeout;
        public string TheOperationHasTimedOut => AMSApp.iOSAndAndroid.AMSStrings.TheOperationHasTimedOut;
        public string Sync => AMSApp.iOSAndAndroid.AMSStrings.Sync;
        public string SyncHelpText => AMSApp.iOSAndAndroid.AMSStrings.SyncHelpText;
        public string Continuous => AMSApp.iOSAndAndroid.AMSStrings.Continuous;
        public string On => AMSApp.iOSAndAndroid.AMSStrings.On;
        public string Off => AMSApp.iOSAndAndroid.AMSStrings.Off;
        public string Quality => AMSApp.iOSAndAndroid.AMSStrings.Quality;
        public string StopAfterMarkOut => AMSApp.iOSAndAndroid.AMSStrings.StopAfterMarkOut;
        public string High => AMSApp.iOSAndAndroid.AMSStrings.High;
        public string Low => AMSApp.iOSAndAndroid.AMSStrings.Low;
        public string NoPlaylistRowsFound => AMSApp.iOSAndAndroid.AMSStrings.NoPlaylistRowsFound;
        public string TacticalVideoIsNotSupported => AMSApp.iOSAndAndroid.AMSStrings.TacticalVideoIsNotSupported;
        public string VideoNotFound => AMSApp.iOSAndAndroid.AMSStrings.VideoNotFound;
        public string PleaseSelectAVideoSource => AMSApp.iOSAndAndroid.AMSStrings.PleaseSelectAVideoSource;
        public string Unspecified => AMSApp.iOSAndAndroid.AMSStrings.Unspecified;
        public string NoCurrentGroupMembersFound => AMSApp.iOSAndAndroid.AMSStrings.NoCurrentGroupMembersFound;
        public string ReportLayoutNotFound => AMSApp.iOSAndAndroid.AMSStrings.ReportLayoutNotFound;
        public string UnableToOpenFile => AMSApp.iOSAndAndroid.AMSStrings.UnableToOpenFile;
        public string Angle => AMSApp.iOSAndAndroid.AMSStrings.Angle;
        public string RemoteVideo => AMSApp.iOSAndAndroid.AMSStrings.RemoteVideo;
        public string LocalVideo => AMSApp.iOSAndAndroid.AMSStrings.LocalVideo;
        public string ManageVideo => AMSApp.iOSAndAndroid.AMSStrings.ManageVideo;
        public string Rename => AMSApp.iOSAndAndroid.AMSStrings.Rename;
        public string RenameFile => AMSApp.iOSAndAndroid.AMSStrings.RenameFile;
        public string Filename => AMSApp.iOSAndAndroid.AMSStrings.Filename;
        public string Period => AMSApp.iOSAndAndroid.AMSStrings.Period;
        public string FileSize => AMSApp.iOSAndAndroid.AMSStrings.FileSize;
        public string Size => AMSApp.iOSAndAndroid.AMSStrings.Size;
        public string Download => AMSApp.iOSAndAndroid.AMSStrings.Download;
        public string Pause => AMSApp.iOSAndAndroid.AMSStrings.Pause;
        public string AreYouSureYouWantToDeleteThisVideo => AMSApp.iOSAndAndroid.AMSStrings.AreYouSureYouWantToDeleteThisVideo;
        public string PendingDownloads => AMSApp.iOSAndAndroid.AMSStrings.PendingDownloads;
        public string Resume => AMSApp.iOSAndAndroid.AMSStrings.Resume;
        public string Warning => AMSApp.iOSAndAndroid.AMSStrings.Warning;
        /// <summary>
        /// Long sentence-style names like this one forward exactly like single-word names. Their
        /// length has no effect on how the value is obtained.
        /// </summary>
        public string YouAreAboutToDownloadThisVideoOverCellularData => AMSApp.iOSAndAndroid.AMSStrings.YouAreAboutToDownloadThisVideoOverCellularData;
        public string Advanced => AMSApp.iOSAndAndroid.AMSStrings.Advanced;
        public string Status => AMSApp.iOSAndAndroid.AMSStrings.Status;
        public string AvailableForDownload => AMSApp.iOSAndAndroid.AMSStrings.AvailableForDownload;
        public string Downloaded => AMSApp.iOSAndAndroid.AMSStrings.Downloaded;
        public string Queued => AMSApp.iOSAndAndroid.AMSStrings.Queued;
        public string Paused => AMSApp.iOSAndAndroid.AMSStrings.Paused;
        public string NA => AMSApp.iOSAndAndroid.AMSStrings.NA;
        public string NoActiveDownloads => AMSApp.iOSAndAndroid.AMSStrings.NoActiveDownloads;
        public string DownloadsRemaining => AMSApp.iOSAndAndroid.AMSStrings.DownloadsRemaining;
        public string Opponents => AMSApp.iOSAndAndroid.AMSStrings.Opponents;
        public string GroupNotFound => AMSApp.iOSAndAndroid.AMSStrings.GroupNotFound;
        public string ScheduleItems => AMSApp.iOSAndAndroid.AMSStrings.ScheduleItems;
        public string ScheduleItemSaved => AMSApp.iOSAndAndroid.AMSStrings.ScheduleItemSaved;
        /// <summary>
        /// Minutes and Mins read different source members. The shorter form is not produced by
        /// cutting the longer one, so editing one text does not change the other.
        /// </summary>
        public string Minutes => AMSApp.iOSAndAndroid.AMSStrings.Minutes;
        public string Mins => AMSApp.iOSAndAndroid.AMSStrings.Mins;
        public string ScheduleItemSavedToLocalCache => AMSApp.iOSAndAndroid.AMSStrings.ScheduleItemSavedToLocalCache;
        public string Duration => AMSApp.iOSAndAndroid.AMSStrings.Duration;
        public string Layout => AMSApp.iOSAndAndroid.AMSStrings.Layout;
        public string Layouts => AMSApp.iOSAndAndroid.AMSStrings.Layouts;
        public string Contacts => AMSApp.iOSAndAndroid.AMSStrings.Contacts;
        public string Continue => AMSApp.iOSAndAndroid.AMSStrings.Continue;
        public string View => AMSApp.iOSAndAndroid.AMSStrings.View;
        public string NoAthletesOrGroupsHaveBeenSelectedForThisReport => AMSApp.iOSAndAndroid.AMSStrings.NoAthletesOrGroupsHaveBeenSelectedForThisReport;
        public string InvalidPhoneNumber => AMSApp.iOSAndAndroid.AMSStrings.InvalidPhoneNumber;
        public string Region => AMSApp.iOSAndAndroid.AMSStrings.Region;
        public string PendingUploads => AMSApp.iOSAndAndroid.AMSStrings.PendingUploads;
        public string LastSync => AMSApp.iOSAndAndroid.AMSStrings.LastSync;
        public string Calendars => AMSApp.iOSAndAndroid.AMSStrings.Calendars;
        public string People => AMSApp.iOSAndAndroid.AMSStrings.People;
        public string Me => AMSApp.iOSAndAndroid.AMSStrings.Me;
        public string Title => AMSApp.iOSAndAndroid.AMSStrings.Title;
        public string Medical => AMSApp.iOSAndAndroid.AMSStrings.Medical;
        public string Other => AMSApp.iOSAndAndroid.AMSStrings.Other;
        public string PleaseEnterYourOldPassword => AMSApp.iOSAndAndroid.AMSStrings.PleaseEnterYourOldPassword;
        public string PleaseEnterYourNewPassword => AMSApp.iOSAndAndroid.AMSStrings.PleaseEnterYourNewPassword;
        public string PleaseConfirmYourNewPassword => AMSApp.iOSAndAndroid.AMSStrings.PleaseConfirmYourNewPassword;
        public string AreYouSureYouWantToDeleteThisItem => AMSApp.iOSAndAndroid.AMSStrings.AreYouSureYouWantToDeleteThisItem;
        /// <summary>
        /// Saved, SavedToLocalCache, AddedToLocalCache, UpdatedInLocalCache, AddedOnTheAMS and
        /// UpdatedOnTheAMS are independent texts. This class knows nothing about where data was
        /// stored, so the caller must pick the member that matches the outcome of its own save.
        /// </summary>
        public string Saved => AMSApp.iOSAndAndroid.AMSStrings.Saved;
        public string SavedToLocalCache => AMSApp.iOSAndAndroid.AMSStrings.SavedToLocalCache;
        public string CalendarItem => AMSApp.iOSAndAndroid.AMSStrings.CalendarItem;
        public string Add => AMSApp.iOSAndAndroid.AMSStrings.Add;
        public string AddedToLocalCache => AMSApp.iOSAndAndroid.AMSStrings.AddedToLocalCache;
        public string UpdatedInLocalCache => AMSApp.iOSAndAndroid.AMSStrings.UpdatedInLocalCache;
        public string AddedOnTheAMS => AMSApp.iOSAndAndroid.AMSStrings.AddedOnTheAMS;
        public string UpdatedOnTheAMS => AMSApp.iOSAndAndroid.AMSStrings.UpdatedOnTheAMS;
        public string Years => AMSApp.iOSAndAndroid.AMSStrings.Years;
        public string Year => AMSApp.iOSAndAndroid.AMSStrings.Year;
        public string DOB => AMSApp.iOSAndAndroid.AMSStrings.DOB;
        public string Days => AMSApp.iOSAndAndroid.AMSStrings.Days;
        public string Age => AMSApp.iOSAndAndroid.AMSStrings.Age;
        public string Injury => AMSApp.iOSAndAndroid.AMSStrings.Injury;
        public string Attachments => AMSApp.iOSAndAndroid.AMSStrings.Attachments;
        public string Consultation => AMSApp.iOSAndAndroid.AMSStrings.Consultation;
        public string Information => AMSApp.iOSAndAndroid.AMSStrings.Information;
        public string ConsultedBy => AMSApp.iOSAndAndroid.AMSStrings.ConsultedBy;
        public string Male => AMSApp.iOSAndAndroid.AMSStrings.Male;
        public string Female => AMSApp.iOSAndAndroid.AMSStrings.Female;
        public string OverlaySettings => AMSApp.iOSAndAndroid.AMSStrings.OverlaySettings;
        public string PreGame => AMSApp.iOSAndAndroid.AMSStrings.PreGame;
        public string Half => AMSApp.iOSAndAndroid.AMSStrings.Half;
        public string Create => AMSApp.iOSAndAndroid.AMSStrings.Create;
        public string Conversation => AMSApp.iOSAndAndroid.AMSStrings.Conversation;
        public string WriteAComment => AMSApp.iOSAndAndroid.AMSStrings.WriteAComment;
        public string WriteADescription => AMSApp.iOSAndAndroid.AMSStrings.WriteADescription;
        public string Comment => AMSApp.iOSAndAndroid.AMSStrings.Comment;
        public string Post => AMSApp.iOSAndAndroid.AMSStrings.Post;
        public string Row => AMSApp.iOSAndAndroid.AMSStrings.Row;
        public string Enabled => AMSApp.iOSAndAndroid.AMSStrings.Enabled;
        public string Disabled => AMSApp.iOSAndAndroid.AMSStrings.Disabled;
        public string IHaveReadTheStatementAbove => AMSApp.iOSAndAndroid.AMSStrings.IHaveReadTheStatementAbove;
        public string Export => AMSApp.iOSAndAndroid.AMSStrings.Export;
        public string Source => AMSApp.iOSAndAndroid.AMSStrings.Source;
        public string SortOptions => AMSApp.iOSAndAndroid.AMSStrings.SortOptions;
        public string Target => AMSApp.iOSAndAndroid.AMSStrings.Target;
        public string Retry => AMSApp.iOSAndAndroid.AMSStrings.Retry;
        public string Preparing => AMSApp.iOSAndAndroid.AMSStrings.Preparing;
        public string Waiting => AMSApp.iOSAndAndroid.AMSStrings.Waiting;
        public string Exporting => AMSApp.iOSAndAndroid.AMSStrings.Exporting;
        public string Completed => AMSApp.iOSAndAndroid.AMSStrings.Completed;
        public string Failed => AMSApp.iOSAndAndroid.AMSStrings.Failed;
        public string Cancelled => AMSApp.iOSAndAndroid.AMSStrings.Cancelled;
        public string Close => AMSApp.iOSAndAndroid.AMSStrings.Close;
        /// <summary>
        /// CurrentPassword is a separate member from OldPassword above. Both are read on demand,
        /// and one does not stand in for the other if its source text is null.
        /// </summary>
        public string CurrentPassword => AMSApp.iOSAndAndroid.AMSStrings.CurrentPassword;
        public string Mark => AMSApp.iOSAndAndroid.AMSStrings.Mark;
        public string MarkAll => AMSApp.iOSAndAndroid.AMSStrings.MarkAll;
        public string MarkIn => AMSApp.iOSAndAndroid.AMSStrings.MarkIn;
        public string MarkOut => AMSApp.iOSAndAndroid.AMSStrings.MarkOut;
        public string In => AMSApp.iOSAndAndroid.AMSStrings.In;
        public string Out => AMSApp.iOSAndAndroid.AMSStrings.Out;
        public string Match => AMSApp.iOSAndAndroid.AMSStrings.Match;
        public string Conversations => AMSApp.iOSAndAndroid.AMSStrings.Conversations;
        public string MedicalEvents => AMSApp.iOSAndAndroid.AMSStrings.MedicalEvents;
        public string Consultations => AMSApp.iOSAndAndroid.AMSStrings.Consultations;
        public string WatchAMatch => AMSApp.iOSAndAndroid.AMSStrings.WatchAMatch;
        public string ConversationThreadComments => AMSApp.iOSAndAndroid.AMSStrings.ConversationThreadComments;
        public string ConversationThreads => AMSApp.iOSAndAndroid.AMSStrings.ConversationThreads;
        public string Matches => AMSApp.iOSAndAndroid.AMSStrings.Matches;
        public string Progress => AMSApp.iOSAndAndroid.AMSStrings.Progress;
        public string Upload => AMSApp.iOSAndAndroid.AMSStrings.Upload;
        public string Uploading => AMSApp.iOSAndAndroid.AMSStrings.Uploading;
        public string Suspended => AMSApp.iOSAndAndroid.AMSStrings.Suspended;
        public string NoFilesWaitingForUpload => AMSApp.iOSAndAndroid.AMSStrings.NoFilesWaitingForUpload;
        public string PrivacyAndTermsOfUse => AMSApp.iOSAndAndroid.AMSStrings.PrivacyAndTermsOfUse;
        public string Events => AMSApp.iOSAndAndroid.AMSStrings.Events;
        public string SourceLevel => AMSApp.iOSAndAndroid.AMSStrings.SourceLevel;
        public string SourceEvents => AMSApp.iOSAndAndroid.AMSStrings.SourceEvents;
        public string Players => AMSApp.iOSAndAndroid.AMSStrings.Players;
        public string Phases => AMSApp.iOSAndAndroid.AMSStrings.Phases;
        public string Periods => AMSApp.iOSAndAndroid.AMSStrings.Periods;
        public string Zones => AMSApp.iOSAndAndroid.AMSStrings.Zones;
        public string Zone => AMSApp.iOSAndAndroid.AMSStrings.Zone;
        public string ZonePicker => AMSApp.iOSAndAndroid.AMSStrings.ZonePicker;
        public string Possessions => AMSApp.iOSAndAndroid.AMSStrings.Possessions;
        public string Teams => AMSApp.iOSAndAndroid.AMSStrings.Teams;
        public string SelectEvents => AMSApp.iOSAndAndroid.AMSStrings.SelectEvents;
        public string Apply => AMSApp.iOSAndAndroid.AMSStrings.Apply;
        public string Unavailable => AMSApp.iOSAndAndroid.AMSStrings.Unavailable;
        public string Default => AMSApp.iOSAndAndroid.AMSStrings.Default;
        public string Timeline => AMSApp.iOSAndAndroid.AMSStrings.Timeline;
        public string Clip => AMSApp.iOSAndAndroid.AMSStrings.Clip;
        public string Video => AMSApp.iOSAndAndroid.AMSStrings.Video;
        public string NoItemsFound => AMSApp.iOSAndAndroid.AMSStrings.NoItemsFound;
        public string Choose => AMSApp.iOSAndAndroid.AMSStrings.Choose;
        public string File => AMSApp.iOSAndAndroid.AMSStrings.File;
        public string Generating => AMSApp.iOSAndAndroid.AMSStrings.Generating;
        public string Of => AMSApp.iOSAndAndroid.AMSStrings.Of;
        public string Report => AMSApp.iOSAndAndroid.AMSStrings.Report;
        public string Comments => AMSApp.iOSAndAndroid.AMSStrings.Comments;
        public string Tags => AMSApp.iOSAndAndroid.AMSStrings.Tags;
        public string Selected => AMSApp.iOSAndAndroid.AMSStrings.Selected;
        public string PleaseEnterAValidEmail => AMSApp.iOSAndAndroid.AMSStrings.PleaseEnterAValidEmail;
        public string PleaseEnterAValidUsername => AMSApp.iOSAndAndroid.AMSStrings.PleaseEnterAValidUsername;
        public string Reset => AMSApp.iOSAndAndroid.AMSStrings.Reset;
        public string Email => AMSApp.iOSAndAndroid.AMSStrings.Email;
        public string ForgotYourPassword => AMSApp.iOSAndAndroid.AMSStrings.ForgotYourPassword;
        public string Search => AMSApp.iOSAndAndroid.AMSStrings.Search;
        public string SearchBar => AMSApp.iOSAndAndroid.AMSStrings.SearchBar;
        public string Batters => AMSApp.iOSAndAndroid.AMSStrings.Batters;
        public string Bowlers => AMSApp.iOSAndAndroid.AMSStrings.Bowlers;
        public string Bowler => AMSApp.iOSAndAndroid.AMSStrings.Bowler;
        public string BowlerStyles => AMSApp.iOSAndAndroid.AMSStrings.BowlerStyles;
        public string BowlerHands => AMSApp.iOSAndAndroid.AMSStrings.BowlerHands;
        public string Batting => AMSApp.iOSAndAndroid.AMSStrings.Batting;
        public string Bowling => AMSApp.iOSAndAndroid.AMSStrings.Bowling;
        public string Extras => AMSApp.iOSAndAndroid.AMSStrings.Extras;
        public string Striker => AMSApp.iOSAndAndroid.AMSStrings.Striker;
        public string StrikerHands => AMSApp.iOSAndAndroid.AMSStrings.StrikerHands;
        public string HowOuts => AMSApp.iOSAndAndroid.AMSStrings.HowOuts;
        public string Ignore => AMSApp.iOSAndAndroid.AMSStrings.Ignore;
        public string Runs => AMSApp.iOSAndAndroid.AMSStrings.Runs;
        public string Month => AMSApp.iOSAndAndroid.AMSStrings.Month;
        public string Flow => AMSApp.iOSAndAndroid.AMSStrings.Flow;
        /// <summary>
        /// MonthNames and YearNumbers each return one string, not a collection. Any splitting into
        /// individual month or year entries happens outside this class.
        /// </summary>
        public string MonthNames => AMSApp.iOSAndAndroid.AMSStrings.MonthNames;
        public string MultiDay => AMSApp.iOSAndAndroid.AMSStrings.MultiDay;
        public string Week => AMSApp.iOSAndAndroid.AMSStrings.Week;
        public string YearNumbers => AMSApp.iOSAndAndroid.AMSStrings.YearNumbers;
        public string ExportToPlaylist => AMSApp.iOSAndAndroid.AMSStrings.ExportToPlaylist;
        public string SendToPreview => AMSApp.iOSAndAndroid.AMSStrings.SendToPreview;
        public string ClipsSentTo => AMSApp.iOSAndAndroid.AMSStrings.ClipsSentTo;
        public string SelectedClipsHaveAlreadyBeenAdded => AMSApp.iOSAndAndroid.AMSStrings.SelectedClipsHaveAlreadyBeenAdded;
        public string Clips => AMSApp.iOSAndAndroid.AMSStrings.Clips;
        public string Overlay => AMSApp.iOSAndAndroid.AMSStrings.Overlay;
        public string Separate => AMSApp.iOSAndAndroid.AMSStrings.Separate;
        public string UseLocalVideoWhenAvailable => AMSApp.iOSAndAndroid.AMSStrings.UseLocalVideoWhenAvailable;
        public string IncorrectUsername => AMSApp.iOSAndAndroid.AMSStrings.IncorrectUsername;
        public string YourUsernameWasEnteredIncorrectly => AMSApp.iOSAndAndroid.AMSStrings.YourUsernameWasEnteredIncorrectly;
        public string Next => AMSApp.iOSAndAndroid.AMSStrings.Next;
        public string Enter => AMSApp.iOSAndAndroid.AMSStrings.Enter;
        public string IncorrectPassword => AMSApp.iOSAndAndroid.AMSStrings.IncorrectPassword;
        public string YourPasswordWasEnteredIncorrectly => AMSApp.iOSAndAndroid.AMSStrings.YourPasswordWasEnteredIncorrectly;
        public string Contacting => AMSApp.iOSAndAndroid.AMSStrings.Contacting;
        public string MarkAsRead => AMSApp.iOSAndAndroid.AMSStrings.MarkAsRead;
        public string PleaseSelectMessagesToDelete => AMSApp.iOSAndAndroid.AMSStrings.PleaseSelectMessagesToDelete;
        public string PersonNotFound => AMSApp.iOSAndAndroid.AMSStrings.PersonNotFound;
        public string ReportsCanOnlyBeRunForExistingAssessments => AMSApp.iOSAndAndroid.AMSStrings.ReportsCanOnlyBeRunForExistingAssessments;
        public string Show => AMSApp.iOSAndAndroid.AMSStrings.Show;
        public string Hide => AMSApp.iOSAndAndroid.AMSStrings.Hide;
        public string Individual => AMSApp.iOSAndAndroid.AMSStrings.Individual;
        public string Multi => AMSApp.iOSAndAndroid.AMSStrings.Multi;
        public string NoPendingDownloads => AMSApp.iOSAndAndroid.AMSStrings.NoPendingDownloads;
        public string UnableToDeleteTheSelectedVideo => AMSApp.iOSAndAndroid.AMSStrings.UnableToDeleteTheSelectedVideo;
        public string VideoPendingEncoding => AMSApp.iOSAndAndroid.AMSStrings.VideoPendingEncoding;
        public string NoSourcesAvailable => AMSApp.iOSAndAndroid.AMSStrings.NoSourcesAvailable;
        public string Photos => AMSApp.iOSAndAndroid.AMSStrings.Photos;
        /// <summary>
        /// IsARequiredField is returned without any field name inserted. The caller must supply and
        /// join the name of the field itself.
        /// </summary>
        public string IsARequiredField => AMSApp.iOSAndAndroid.AMSStrings.IsARequiredField;
        public string FolderNotFound => AMSApp.iOSAndAndroid.AMSStrings.FolderNotFound;
        public string ClearFromDevice => AMSApp.iOSAndAndroid.AMSStrings.ClearFromDevice;
        public string Clear => AMSApp.iOSAndAndroid.AMSStrings.Clear;
        public string SyncToDevice => AMSApp.iOSAndAndroid.AMSStrings.SyncToDevice;
        public string PleaseEnableCalendarAccess => AMSApp.iOSAndAndroid.AMSStrings.PleaseEnableCalendarAccess;
        public string AreYouSureYouWantToSignOut => AMSApp.iOSAndAndroid.AMSStrings.AreYouSureYouWantToSignOut;
        public string ErrorOpeningLegalAgreementFromUrl => AMSApp.iOSAndAndroid.AMSStrings.ErrorOpeningLegalAgreementFromUrl;
        public string PleaseWaitUntilTheSignInProcessIsCompleted => AMSApp.iOSAndAndroid.AMSStrings.PleaseWaitUntilTheSignInProcessIsCompleted;
        public string PleaseSelectAtLeast1Row => AMSApp.iOSAndAndroid.AMSStrings.PleaseSelectAtLeast1Row;
        public string Deselect => AMSApp.iOSAndAndroid.AMSStrings.Deselect;
        public string None => AMSApp.iOSAndAndroid.AMSStrings.None;
        public string Fielding => AMSApp.iOSAndAndroid.AMSStrings.Fielding;
        public string Injuries => AMSApp.iOSAndAndroid.AMSStrings.Injuries;
        public string Playlist => AMSApp.iOSAndAndroid.AMSStrings.Playlist;
        public string Fielder => AMSApp.iOSAndAndroid.AMSStrings.Fielder;
        public string Remove => AMSApp.iOSAndAndroid.AMSStrings.Remove;
        public string Actual => AMSApp.iOSAndAndroid.AMSStrings.Actual;
        public string NotFound => AMSApp.iOSAndAndroid.AMSStrings.NotFound;
        public string InsufficientPermission => AMSApp.iOSAndAndroid.AMSStrings.InsufficientPermission;
        public string NoUpdatesToSave => AMSApp.iOSAndAndroid.AMSStrings.NoUpdatesToSave;
        public string History => AMSApp.iOSAndAndroid.AMSStrings.History;
        public string Accepted => AMSApp.iOSAndAndroid.AMSStrings.Accepted;
        public string ResetInProgress => AMSApp.iOSAndAndroid.AMSStrings.ResetInProgress;
        public string AnErrorOccurred => AMSApp.iOSAndAndroid.AMSStrings.AnErrorOccurred;
        public string Centre => AMSApp.iOSAndAndroid.AMSStrings.Centre;
        public string Request => AMSApp.iOSAndAndroid.AMSStrings.Request;
        public string Submitted => AMSApp.iOSAndAndroid.AMSStrings.Submitted;
        public string To => AMSApp.iOSAndAndroid.AMSStrings.To;
        public string Recurrence => AMSApp.iOSAndAndroid.AMSStrings.Recurrence;
        public string RepeatEvery => AMSApp.iOSAndAndroid.AMSStrings.RepeatEvery;
        /// <summary>
        /// NumberOfPeriods is independent of Period and Periods, so the three labels can be changed
        /// separately.
        /// </summary>
        public string NumberOfPeriods => AMSApp.iOSAndAndroid.AMSStrings.NumberOfPeriods;
        public string EndType => AMSApp.iOSAndAndroid.AMSStrings.EndType;
        public string EndBy => AMSApp.iOSAndAndroid.AMSStrings.EndBy;
        public string EndAfter => AMSApp.iOSAndAndroid.AMSStrings.EndAfter;
        public string Open => AMSApp.iOSAndAndroid.AMSStrings.Open;
        public string OpenExercise => AMSApp.iOSAndAndroid.AMSStrings.OpenExercise;
        public string Folder => AMSApp.iOSAndAndroid.AMSStrings.Folder;
        public string Rows => AMSApp.iOSAndAndroid.AMSStrings.Rows;
        public string And => AMSApp.iOSAndAndroid.AMSStrings.And;
        public string Only => AMSApp.iOSAndAndroid.AMSStrings.Only;
        public string Notify => AMSApp.iOSAndAndroid.AMSStrings.Notify;
        public string Is => AMSApp.iOSAndAndroid.AMSStrings.Is;
        public string TV => AMSApp.iOSAndAndroid.AMSStrings.TV;
        public string Deleting => AMSApp.iOSAndAndroid.AMSStrings.Deleting;
        public string Opening => AMSApp.iOSAndAndroid.AMSStrings.Opening;
        public string Not => AMSApp.iOSAndAndroid.AMSStrings.Not;
        public string Thread => AMSApp.iOSAndAndroid.AMSStrings.Thread;
        public string AccessDenied => AMSApp.iOSAndAndroid.AMSStrings.AccessDenied;
        public string Before => AMSApp.iOSAndAndroid.AMSStrings.Before;
        public string Complete => AMSApp.iOSAndAndroid.AMSStrings.Completed;
        /// <summary>
        /// Unlock, Locked, Copy and Paste follow the same forwarding pattern as the rest. A new
        /// entry here must name a static member that exists on AMSStrings and yields a string,
        /// because each getter binds to that member at compile time and the build fails if it is
        /// missing.
        /// </summary>
        public string Unlock => AMSApp.iOSAndAndroid.AMSStrings.Unlock;
        public string Locked => AMSApp.iOSAndAndroid.AMSStrings.Locked;
        public string Copy => AMSApp.iOSAndAndroid.AMSStrings.Copy;
        public string Paste => AMSApp.iOSAndAndroid.AMSStrings.Paste;
    }
}
