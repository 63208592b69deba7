/*
 * Adds to the partial view model a nested enum of three player modes: Conversation, Playlist and
 * Video.
 */
using System.ComponentModel;
using AMSApp.Helpers;

namespace AMSApp.ViewModels
{
    public partial class GameAnalysisVideoViewerViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportBackNavigation, ISupportAppearing, ISupportOnParentSet
    {
        /// <summary>
        /// Silences only the IDE1006 naming-style analyzer warning and has no effect at run time.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Not important")]
        public enum VideoPlayerMode { Conversation, Playlist, Video }
    }
}
