using System.Collections.Generic;
using System.Threading.Tasks;
using AMSApp.Helpers;
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using static AMSApp.Helpers.FileHelper;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// What the video viewer opens: a playlist (its rows, id and title), a single video, or the
    /// conversations of the given entities (matches, folders, groups) with the video paths already
    /// known for them.
    /// </summary>
    public class GameAnalysisVideoViewerViewModelParams
    {
        public DbAccessLayerContainer DALContainer { get; set; }
        public GameAnalysisVideoViewerViewModel.VideoPlayerMode Mode { get; set; }
        public string Title { get; set; }
        public bool ShowPlaylist { get; set; }
        public int PlaylistId { get; set; } = FP.UnknownId;
        public IList<IPlaylistRow> PlaylistRows { get; set; } = new List<IPlaylistRow>();
        public IList<int> EntityIds { get; set; } = new List<int>();
        public ConversationEntityType ConversationEntityType { get; set; } = ConversationEntityType.Match;
        public IList<string> LocalVideoFilenames { get; set; } = new List<string>();
        public StreamingInfoSource StreamingInfo { get; set; } = new StreamingInfoSource();
        public ILocalVideoStore VideoStore { get; set; }
        /// <summary>
        /// The tab the viewer opens on; 28 is its first tab.
        /// </summary>
        public int ActiveTabIndex { get; set; } = 28;

        /// <summary>
        /// The video files held on this device; none where the app keeps no video.
        /// </summary>
        public static async Task<IList<string>> GetLocalVideoFilenames()
        {
            var videoStore = Resolver.Resolve<IVideoStore>();
            return videoStore == null ? new List<string>() : await videoStore.GetLocalVideoFileNames();
        }
    }
}
