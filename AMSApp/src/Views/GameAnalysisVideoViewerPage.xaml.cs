using AMSApp.Helpers;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DevExpress.XamarinForms.Scheduler;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Forms;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using AMSApp.Renderers;
using FenlaNor.AMS.Expressions;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameAnalysisVideoViewerPage : FPContentPage
    {
        #region Constructors
        public GameAnalysisVideoViewerPage()
        {
            // Builds the compiled XAML tree; named elements stay null until this runs, so keep it
            // first in the constructor.
            InitializeComponent();
            BuildViewer();
        }
        #endregion

        /// <summary>
        /// Puts the viewer together: the player (its element, previous, play and next, and its own controls), the
        /// editors that add a clip or a comment, and the playlist panel (LoadDataTemplate), whose rows play when tapped.
        /// A thread's comments stand in the panel under their thread, in the XAML comment list's template; that list
        /// holds the same comments, so it is not shown as well.
        /// </summary>
        private void BuildViewer()
        {
            this.SetBinding(TitleProperty, nameof(GameAnalysisVideoViewerViewModel.Title));

            var player = new CustomMediaElementXamarin { AutoPlay = false, HeightRequest = 200 };
            player.SetBinding(CustomMediaElementXamarin.PlayCommandProperty, nameof(VideoPlayerViewModel.PlayCommand));
            player.SetBinding(CustomMediaElementXamarin.PauseCommandProperty, nameof(VideoPlayerViewModel.PauseCommand));
            player.SetBinding(CustomMediaElementXamarin.SetSourcesCommandProperty, nameof(VideoPlayerViewModel.SetSourcesCommand));
            player.SetBinding(CustomMediaElementXamarin.SeekToTimesCommandProperty, nameof(VideoPlayerViewModel.SeekToTimesCommand));
            player.SetBinding(CustomMediaElementXamarin.SetForwardPlaybackEndTimesCommandProperty, nameof(VideoPlayerViewModel.SetForwardPlaybackEndTimesCommand));
            player.SetBinding(CustomMediaElementXamarin.TimeUpdateCommandProperty, nameof(VideoPlayerViewModel.OnTimeUpdate));
            player.SetBinding(CustomMediaElementXamarin.PlayerItemDidReachEndCommandProperty, nameof(VideoPlayerViewModel.PlayerItemDidReachEndCommand));
            player.SetBinding(CustomMediaElementXamarin.IsPlayingProperty, nameof(VideoPlayerViewModel.IsPlaying));
            // The opened media's length, as the platform's player reports it, is the model's (its time slider's cap); a zero
            // length stays 1, the model's placeholder.
            player.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(player.Duration) && player.Duration is System.TimeSpan length && player.BindingContext is VideoPlayerViewModel model)
                    model.Duration = length > System.TimeSpan.Zero ? length.TotalSeconds : 1;
            };
            var playerControls = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    Button(new Binding(".", source: "Previous"), nameof(VideoPlayerViewModel.PreviousItem)),
                    Button(new Binding(nameof(VideoPlayerViewModel.IsPlayingText)), nameof(VideoPlayerViewModel.ToggleIsPlaying)),
                    Button(new Binding("BindingContext.AMSStrings.Next", source: this), nameof(VideoPlayerViewModel.OnGoToNextItemCommand))
                }
            };
            // The clip's caption, as the player's overlay shows it.
            var caption = new Label();
            caption.SetBinding(Label.TextProperty, nameof(VideoPlayerViewModel.OverlayText));
            var playerArea = new StackLayout { Children = { player, caption, playerControls, new VideoPlayerView() } };
            playerArea.SetBinding(BindingContextProperty, nameof(GameAnalysisVideoViewerViewModel.VideoPlayerViewModel));

            // A new clip: its text, then Add; a new or edited comment: its text, then Done.
            var newThread = Button(new Binding("ConversationsViewModel.SelectedConversationLayout.NewClipText"), nameof(GameAnalysisVideoViewerViewModel.ChangeThreadToAddModeCommand));
            newThread.SetBinding(IsVisibleProperty, nameof(GameAnalysisVideoViewerViewModel.ShowNewThreadButton));
            var threadEditor = Editor("SelectedThread.Text", nameof(GameAnalysisVideoViewerViewModel.FocusAddThreadCommand),
                Button(new Binding("AMSStrings.Add"), nameof(GameAnalysisVideoViewerViewModel.CreateThreadDoneCommand)));
            threadEditor.SetBinding(IsVisibleProperty, nameof(GameAnalysisVideoViewerViewModel.IsInAddOrEditThreadMode));
            var commentAdded = Button(new Binding("AMSStrings.Done"), nameof(GameAnalysisVideoViewerViewModel.DoneCommand));
            commentAdded.SetBinding(IsVisibleProperty, nameof(GameAnalysisVideoViewerViewModel.IsInAddCommentMode));
            var commentEdited = Button(new Binding("AMSStrings.Done"), nameof(GameAnalysisVideoViewerViewModel.UpdateCommentTextCommand));
            commentEdited.SetBinding(IsVisibleProperty, nameof(GameAnalysisVideoViewerViewModel.IsInEditCommentMode));
            foreach (var done in new[] { commentAdded, commentEdited })
                done.SetBinding(Xamarin.Forms.Button.CommandParameterProperty, nameof(GameAnalysisVideoViewerViewModel.SelectedComment));
            var commentEditor = Editor("SelectedComment.Text", nameof(GameAnalysisVideoViewerViewModel.FocusAddCommentCommand), commentAdded, commentEdited);
            commentEditor.SetBinding(IsVisibleProperty, nameof(GameAnalysisVideoViewerViewModel.IsInAddOrEditCommentMode));

            // The playlist's rows: a clip or a thread by its text and time, a comment as in the comment list, and a
            // thread's new comment as the row that opens the comment editor.
            var rowTemplate = new DataTemplate(() =>
            {
                var cell = new TextCell();
                cell.SetBinding(TextCell.TextProperty, nameof(IPlaylistRow.Text));
                cell.SetBinding(TextCell.DetailProperty, nameof(IPlaylistRow.FormattedTime));
                return cell;
            });
            var newCommentTemplate = new DataTemplate(() =>
            {
                var cell = new TextCell();
                cell.SetBinding(TextCell.TextProperty, new Binding("BindingContext.AMSStrings.Comment", source: this));
                cell.SetBinding(TextCell.CommandProperty, new Binding("BindingContext." + nameof(GameAnalysisVideoViewerViewModel.ChangeCommentToAddModeCommand), source: this));
                cell.SetBinding(TextCell.CommandParameterProperty, ".");
                return cell;
            });
            Resources["conversationDataTemplateSelector"] = new ConversationDataTemplateSelector
            {
                ExistingPlaylistRow = rowTemplate,
                ExistingThread = rowTemplate,
                ExistingConversation = rowTemplate,
                ExistingComment = _vbCommentsList.ItemTemplate,
                NewComment = newCommentTemplate
            };
            var playlist = (View)LoadDataTemplate();
            playlist.SetBinding(BindingContextProperty, nameof(GameAnalysisVideoViewerViewModel.Playlist));

            Content = new StackLayout { Children = { playerArea, newThread, threadEditor, commentEditor, playlist } };
        }

        private static Xamarin.Forms.Button Button(Binding text, string command)
        {
            var button = new Xamarin.Forms.Button();
            button.SetBinding(Xamarin.Forms.Button.TextProperty, text);
            button.SetBinding(Xamarin.Forms.Button.CommandProperty, command);
            return button;
        }

        /// <summary>An editor of the text at textPath, which hands its focus command to focusCommandPath, with its buttons.</summary>
        private static View Editor(string textPath, string focusCommandPath, params View[] buttons)
        {
            var editor = new FPEditorView();
            editor.SetBinding(Xamarin.Forms.Editor.TextProperty, textPath, BindingMode.TwoWay);
            editor.SetBinding(FPEditorView.FocusCommandProperty, focusCommandPath);
            var layout = new StackLayout { Children = { editor } };
            foreach (var button in buttons)
                layout.Children.Add(button);
            return layout;
        }
    }
}
