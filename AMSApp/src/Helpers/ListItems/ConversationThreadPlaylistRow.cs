using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using AMSApp.ViewModels;
using DalneTor.Core;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using static AMSApp.Helpers.FileHelper;
using static FenlaNor.AMS.AMSData.MatchViewCentreHelper;

namespace AMSApp.Helpers.ListItems
{
    /// <summary>
    /// A conversation thread shown as a clip of the video viewer's playlist. The marks and the
    /// video (match, period, angle, file) are the thread's own; the rating images, roles and
    /// trigger texts are what the thread's codes show.
    /// </summary>
    public class ConversationThreadPlaylistRow : IPlaylistRow, INotifyPropertyChanged
    {
        private readonly SiteParametersContext _store;
        private readonly UserContextRoleMember _roleMember;
        private readonly ConversationEntityRestriction _conversationEntityRestriction;
        private bool _isLoading;

        public ConversationThreadPlaylistRow(ConversationThread thread, Conversation conversation, Person creator, ConversationLayout conversationLayout, StoredFile attachedFile,
            string ratingImage, string rating2Image, List<CodeListItem> roles, string triggerAreaText, string triggerArea2Text,
            SiteParametersContext store, UserContextRoleMember roleMember, ConversationEntityRestriction conversationEntityRestriction, double periodOffset, bool rowHasVideo)
        {
            Thread = thread;
            Conversation = conversation;
            Creator = creator;
            ConversationLayout = conversationLayout;
            AttachedFile = attachedFile;
            RatingImage = ratingImage;
            Rating2Image = rating2Image;
            Roles = roles;
            TriggerAreaText = triggerAreaText;
            TriggerArea2Text = triggerArea2Text;
            _store = store;
            _roleMember = roleMember;
            _conversationEntityRestriction = conversationEntityRestriction;
            PeriodOffset = periodOffset;
            RowHasVideo = rowHasVideo;
        }

        public ConversationThread Thread { get; set; }
        public Conversation Conversation { get; }
        public Person Creator { get; }
        public ConversationLayout ConversationLayout { get; }
        public StoredFile AttachedFile { get; set; }
        public string RatingImage { get; set; }
        public string Rating2Image { get; set; }
        public List<CodeListItem> Roles { get; set; }
        public string TriggerAreaText { get; set; }
        public string TriggerArea2Text { get; set; }

        /// <summary>
        /// The TV time typed while adding a thread; it goes in front of the thread's text.
        /// </summary>
        public string TVTime { get; set; } = string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Without a name every bound property is refreshed.
        /// </summary>
        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public IPlaylistRow Clone()
        {
            return new ConversationThreadPlaylistRow(Thread.Clone(), Conversation, Creator, ConversationLayout, AttachedFile, RatingImage, Rating2Image,
                Roles?.ToList(), TriggerAreaText, TriggerArea2Text, _store, _roleMember, _conversationEntityRestriction, PeriodOffset, RowHasVideo)
            {
                TVTime = TVTime
            };
        }

        /// <summary>
        /// A thread can be edited when its conversation is one the user may see and the user may
        /// edit the thread (its creator, or the layout lets others edit).
        /// </summary>
        public bool CanEdit => IsConversationAllowed() && CanEditConversationThread(_roleMember, _store, Thread, ConversationLayout);

        public bool CanDelete => IsConversationAllowed() && CanEditOrDelete(_roleMember, _store, Thread.Creator, ConversationLayout.Id);

        /// <summary>
        /// Attaching a file changes the thread, so it needs the same right as editing it.
        /// </summary>
        public bool CanUpload => CanEdit;

        private bool IsConversationAllowed()
        {
            if (_conversationEntityRestriction == null)
                return true;
            var layouts = new Dictionary<int, ConversationLayout> { { ConversationLayout.Id, ConversationLayout } };
            return GetIsAllowed(layouts, Conversation, (ConversationEntityType)Conversation.EntityType, _conversationEntityRestriction);
        }

        public bool HasMatchOrFilename => (MatchId > 0 && MatchId != FP.UnknownId) || !string.IsNullOrEmpty(Filename);

        /// <summary>
        /// A thread stores its angle as the match video numbering: 0 for none ("-"), 1 for "=", 2
        /// for "A".
        /// </summary>
        public static string GetAngleFromThread(ConversationThread thread)
        {
            return GetAngleTextByIndex(thread.Angle - 1);
        }

        public static bool IsMatch(MatchVideo matchVideo, string angle, int periodId)
        {
            return matchVideo.VideoSeqNo == periodId && matchVideo.Angle == GetAngleIdForMatchVideo(angle);
        }

        /// <summary>
        /// Where the period starts in the angle's video, in seconds: the match video's offset when
        /// there is one, else the offset the server gave, else 0.
        /// </summary>
        public static double GetPeriodOffsetSecs(string angle, IList<MatchVideo> matchVideos, int periodId, Dictionary<string, double> periodOffsetSecsDictionary)
        {
            MatchVideo matchVideo = matchVideos.FirstOrDefault(x => IsMatch(x, angle, periodId));
            if (matchVideo != null)
                return matchVideo.Offset / 1000d;
            return periodOffsetSecsDictionary != null && periodOffsetSecsDictionary.TryGetValue(angle, out double offset) ? offset : 0d;
        }

        public double GetOffsetByAngle(string angle, Dictionary<string, double> periodOffsetDictionary, IList<MatchVideo> matchVideos)
        {
            return PlaylistRowHelper.GetOffsetByAngle(angle, periodOffsetDictionary, matchVideos, this);
        }

        /// <summary>
        /// A conversation of a match counts only when the user may see the match.
        /// </summary>
        private static bool IsAccessible(Conversation conversation, ICollection<int> accessibleMatchIds)
        {
            return (ConversationEntityType)conversation.EntityType != ConversationEntityType.Match || accessibleMatchIds.Contains(conversation.EntityId);
        }

        /// <summary>
        /// A rating can be set when the layout has a rating code type and the conversation is
        /// accessible. An existing thread rated under another code type keeps that rating; a new
        /// thread always takes the layout's.
        /// </summary>
        public static bool GetSupportsUpdateRating(int threadRatingCodeTypeId, int layoutRatingCodeTypeId, Conversation conversation, ICollection<int> accessibleMatchIds, bool isAdd)
        {
            if (layoutRatingCodeTypeId == FP.UnknownId)
                return false;
            if (!isAdd && threadRatingCodeTypeId != FP.UnknownId && threadRatingCodeTypeId != layoutRatingCodeTypeId)
                return false;
            return IsAccessible(conversation, accessibleMatchIds);
        }

        public static bool GetSupportsTriggerArea(int layoutTriggerCodeTypeId, Conversation conversation, ICollection<int> accessibleMatchIds)
        {
            return layoutTriggerCodeTypeId != FP.UnknownId && IsAccessible(conversation, accessibleMatchIds);
        }

        public void SetRowMarkPoints(int markRawMilliSecs, int leadInMilliSecs, int leadOutMilliSecs, int markInMilliSecs, int markMilliSecs, int markOutMilliSecs)
        {
            Thread.SetRowMarkPoints(markRawMilliSecs, leadInMilliSecs, leadOutMilliSecs, markInMilliSecs, markMilliSecs, markOutMilliSecs);
            RaisePropertyChanged(null);
        }

        public string Text
        {
            get => Thread.Text;
            set
            {
                Thread.Text = value;
                RaisePropertyChanged();
            }
        }

        public int PeriodId
        {
            get => Thread.Period;
            set => Thread.Period = value;
        }

        public int MatchId
        {
            get => Thread.MatchId;
            set => Thread.MatchId = value;
        }

        public string Angle
        {
            get => GetAngleFromThread(Thread);
            set => Thread.Angle = GetAngleId(value);
        }

        public string Filename
        {
            get => Thread.Filename;
            set => Thread.Filename = value;
        }

        public string GetFileName(string angle, IList<MatchVideo> matchVideos)
        {
            return PlaylistRowHelper.GetFileName(angle, Angle, Filename, matchVideos, PeriodId);
        }

        public bool HasVideo(IList<string> availableLocalVideoFilenames, IList<MatchVideo> matchVideos, Dictionary<string, IList<VideoStreamingPath>> angleToPathsDictionary)
        {
            return PlaylistRowHelper.HasAnyVideo(availableLocalVideoFilenames, GetFileName(Angle, matchVideos), angleToPathsDictionary, matchVideos);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                RaisePropertyChanged();
            }
        }

        public int MarkInMillisecs => Thread.MarkInMillisecs;
        public int MarkOutMillisecs => Thread.MarkOutMillisecs;
        public int MarkMillisecs => Thread.MarkMillisecs;
        public int MarkRawMillisecs => Thread.MarkRawMillisecs;
        public int LeadInMillisecs => Thread.LeadInMillisecs;
        public int LeadOutMillisecs => Thread.LeadOutMillisecs;

        public string DisplayMarkIn => PlaylistRowHelper.FormatTimeFromMilliseconds(MarkInMillisecs);
        public string DisplayMarkOut => PlaylistRowHelper.FormatTimeFromMilliseconds(MarkOutMillisecs);
        public string FormattedTime => PlaylistRowHelper.FormatTimeFromMilliseconds(MarkMillisecs);

        /// <summary>
        /// The start of the thread's period in its video, in seconds.
        /// </summary>
        public double PeriodOffset { get; set; }

        public bool RowHasVideo { get; set; }
        public bool VideoExists => RowHasVideo;

        /// <summary>
        /// A thread plays the one angle it names.
        /// </summary>
        public int VideoAngleCount => RowHasVideo ? 1 : 0;

        /// <summary>
        /// A thread keeps no per-angle record, so every angle bit is set, as in a playlist row that
        /// holds none.
        /// </summary>
        public int VideoExistsMask => -1;

        public byte[] Thumb => null;
        public int InningId => Thread.Inning;
        public int TeamBattingId => Thread.TeamBatting;
        public int TrxId => Thread.TrxId;

        public string CreatorName => Creator == null ? string.Empty : (Creator.FirstName + " " + Creator.LastName).Trim();

        public int Value => Thread.Id;
        public string Description => CreatorName;
        public string Tooltip => string.Empty;
        public int BackgroundColor => FPColor.White;
        public int ForegroundColor => FPColor.Black;
        public int BackgroundColorArgb => BackgroundColor;
        public int ForegroundColorArgb => ForegroundColor;
        public int SelectedBackgroundColorArgb => FPColor.LightBlue;
        public int SelectedForegroundColorArgb => FPColor.White;
        public string ImageUrl => RatingImage ?? string.Empty;
        public IFPImageSource ImageSource => null;
        public bool IsEnabled => true;
    }
}
