using System.Collections.Generic;
using System.IO;
using System.Linq;
using AMSApp.Helpers;
using AMSApp.Helpers.ListItems;
using AMSApp.Renderers;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using Microsoft.Data.Sqlite;
using Xamarin.Forms;
using Xunit;
using MenuItem = FenlaNor.AMS.AMSData.MenuItem;

namespace AMS.Tests
{
    /// <summary>
    /// The coach's messages, matches, exercises and the video viewer, used through the app's pages against the server
    /// stand-in (its seed): what a tap on a list's row does, what the viewer plays and what reaches the server.
    /// </summary>
    [Collection("App")]
    public sealed class MessagesAndVideoTests
    {
        readonly AppTestContext _app;

        public MessagesAndVideoTests(AppTestContext app) => _app = app;

        // The first column of the first row the server's store answers.
        object OnServer(string sql)
        {
            using var db = new SqliteConnection("Data Source=" + Path.Combine(_app.DataFolder, "central.db") + ";Pooling=False");
            db.Open();
            using var command = db.CreateCommand();
            command.CommandText = sql;
            return command.ExecuteScalar();
        }

        static IEnumerable<Element> Descendants(Element e) =>
            new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Descendants));

        T InFront<T>(System.Func<T, bool> which = null) where T : Element
        {
            T found = null;
            _app.WaitFor(() => (found = Descendants(_app.Front).OfType<T>().FirstOrDefault(x => which == null || which(x))) != null);
            return found;
        }

        // A row of a templated list as the platform makes it, tapped where its template takes a tap.
        void TapRow(ItemsView list, object item) => _app.Run(() =>
        {
            var row = (View)list.ItemTemplate.CreateContent();
            row.BindingContext = item;
            var tap = Descendants(row).OfType<View>().SelectMany(x => x.GestureRecognizers.OfType<TapGestureRecognizer>()).First();
            tap.Command.Execute(tap.CommandParameter);
        });

        // The main menu's item tapped; the model of the page it opens, or of the tabbed page around it.
        T Open<T>(DbAccessLayerContainer c, MenuItem item) where T : class
        {
            _app.OpenMenu(c, item);
            T model = null;
            _app.WaitFor(() => (model = AppHelper.FPCurrent.GetCurrentPage() is Element page ? page.BindingContext as T ?? page.Parent?.BindingContext as T : null) != null);
            return model;
        }

        // Notifications: the thread tapped in the list (its tap hands the command no row) opens, is marked read on the
        // server and stops showing busy once synced; a reply is sent; in edit mode a tap selects a message: the coach's
        // earlier one and the reply, which Delete deletes on the server. Back, the same thread opens again.
        [Fact]
        public void NotificationThreadOpensTakesReplyAndDeletesIt()
        {
            var c = _app.SignInAs("coach", "coach123");
            var all = Open<AllNotificationsListViewModel>(c, MenuItem.Notifications);
            _app.WaitFor(() => all.Items.Count > 0);
            var threads = InFront<ListView>();
            _app.Run(() => threads.NotifyRowTapped(0, null));
            var thread = _app.Current<PersonNotificationsViewModel>();
            _app.WaitFor(() => "Y".Equals(OnServer("select fldIsRead from tblNotification where fldNotification = 1")));
            _app.WaitFor(() => !_app.Front.IsBusy && !c.IsSyncInProgress);

            _app.Run(() => thread.Message = "Wednesday works");
            _app.Tap(thread.SendCommand);
            // A change made while a sync runs waits for the next one: each step here starts once the last sync ended.
            // The thread lists the reply under the server's id once synced.
            _app.WaitFor(() => OnServer("select fldNotification from tblNotification where fldContent = 'Wednesday works'") is long id
                && thread.Items.Any(x => x.Notification.NotificationId == id) && !c.IsSyncInProgress);
            _app.Tap(thread.EditCommand);
            var messages = InFront<FPListView>();
            foreach (var text in new[] { "Yes, Wednesday 4pm.", "Wednesday works" })
                _app.Run(() => messages.NotifyRowTapped(thread.Items.IndexOf(thread.Items.Single(x => x.Text == text)), null));
            Assert.Equal(2, thread.SelectedItems.Count);
            _app.Tap(thread.DeleteCommand);
            _app.Answer(Resolver.Resolve<IAMSStrings>().Yes);
            _app.WaitFor(() => "Y".Equals(OnServer("select fldIsDeletedBySender from tblNotification where fldNotification = 2"))
                && "Y".Equals(OnServer("select fldIsDeletedBySender from tblNotification where fldContent = 'Wednesday works'")));

            _app.Command("back");
            _app.WaitFor(() => _app.Front.BindingContext == all);
            _app.Run(() => threads.NotifyRowTapped(0, null));
            Assert.NotSame(thread, _app.Current<PersonNotificationsViewModel>());
        }

        // The main menu's Notifications line as the host's screen shows it (the flyout open), less its number.
        string NotificationsInMenu() => _app.Screen.Render(_app.Host.App).Split('\n').Single(x => x.Contains("] Notifications")).Split("] ")[1].Trim();

        // Notifications: the app notifications' thread is titled by its sender alone (its key's person -1 is no one); once
        // it is read, the main menu's unread count, already on the screen, goes down without a new start.
        [Fact]
        public void ReadAppNotificationNamesItsSenderAndLowersTheMenuCount()
        {
            var c = _app.SignInAs("coach", "coach123");
            _app.WaitFor(() => !c.IsSyncInProgress);
            _app.Command("menu");
            int unread = int.Parse(_app.Run(() => System.Threading.Tasks.Task.FromResult(NotificationsInMenu())).Split("| ")[1]);
            _app.Command("tap " + _app.Number("Notifications"));
            _app.Current<AllNotificationsListViewModel>();
            _app.Command("tap " + _app.Number("Ava added Daily wellness"));
            var thread = _app.Current<PersonNotificationsViewModel>();
            _app.WaitFor(() => thread.Items?.Count > 0);
            Assert.Equal("Ava Lindqvist", thread.Title);

            _app.Command("menu");
            _app.WaitFor(() => NotificationsInMenu() == "Notifications" + (unread > 1 ? " | " + (unread - 1) : string.Empty));
            _app.Command("menu");
        }

        // Video, Matches: the match's row shows it and a tap opens its match centre, the viewer of its conversation; a
        // group's conversation with the same entity id stays out. The thread's new-comment row opens the comment editor;
        // Done adds the comment on the server, and Edit on it changes it there.
        [Fact]
        public void MatchOpensItsConversationWhichTakesAndEditsComment()
        {
            _ = _app.ServerUrl;
            OnServer("insert into tblConversation (fldId, fldEntityType, fldEntityId, fldCreator, fldModifiedBy, fldText, fldRegion, fldSubEntityId) " +
                "select 90, 500, 1, 1, 1, 'Senior squad chat', 1, 1 where not exists (select 1 from tblConversation where fldId = 90)");
            var c = _app.SignInAs("coach", "coach123");
            var matches = (SelectMatchViewModel)Open<TabbedViewModel>(c, MenuItem.Videos).Tabs[0].Item1;
            var list = InFront<CollectionView>(x => x.IsVisible && x.ItemTemplate != null);
            TapRow(list, matches.Items.Single());
            var viewer = _app.Current<GameAnalysisVideoViewerViewModel>();
            _app.WaitFor(() => viewer.Playlist.PlaylistRows.OfType<CommentItem>().Any());
            Assert.DoesNotContain(viewer.Playlist.PlaylistRows, x => x.Text == "Senior squad chat");
            // The thread's comments show once, under it in the playlist: no second list of them beside it.
            Assert.Single(Descendants(_app.Front).OfType<ListView>());

            var playlist = InFront<FPListView>();
            _app.Run(() => playlist.NotifyRowTapped(viewer.Playlist.PlaylistRows.IndexOf(viewer.Playlist.PlaylistRows.OfType<CommentItem>().First(x => x.Comment.Id == 28)), null));
            _app.WaitFor(() => viewer.IsInAddCommentMode && viewer.SelectedComment != null);
            _app.Run(() => viewer.SelectedComment.Text = "Nice press");
            _app.Tap(InFront<Button>(x => x.IsVisible && x.Command == viewer.DoneCommand).Command, viewer.SelectedComment);
            _app.WaitFor(() => OnServer("select fldId from tblConversationThreadComment where fldText = 'Nice press'") != null);

            var comment = viewer.Comments.Single(x => x.Text == "Nice press");
            _app.Tap(viewer.EditCommentCommand, comment);
            _app.WaitFor(() => viewer.IsInEditCommentMode && viewer.SelectedComment?.Comment.Id == comment.Comment.Id && viewer.SelectedComment != comment);
            _app.Run(() => viewer.SelectedComment.Text = "Nice press, well timed");
            _app.Tap(viewer.UpdateCommentTextCommand, viewer.SelectedComment);
            _app.WaitFor(() => OnServer("select fldId from tblConversationThreadComment where fldText = 'Nice press, well timed'") != null);
        }

        // Select events: the match's row tapped ticks it, Apply opens the viewer on the playlist of its events (goals and
        // shots), whose rows read as the events at their video times; a row tapped opens its clip in the player's element
        // and plays it from its mark-in (the row's time less the lead-in), the viewer's length (its time slider's cap) being
        // the video's and its time following the play, and Next moves to the following row's mark-in; a second-half goal
        // plays from the second half's video.
        [Fact]
        public void SelectedEventsPlayInViewerAndMoveToNextClip()
        {
            var viewer = OpenSelectedEvents();
            // A row's text is the site's notes format (site parameter 270) filled from its event.
            Assert.Equal("Goal - Lindqvist, A (Stand-in Athletics Club)", viewer.Playlist.PlaylistRows[0].Text);
            Assert.Equal(new[] { "Goal 12:34", "Shot 25:00", "Goal 30:20", "Goal 15:10", "Shot 20:00", "Goal 45:00" },
                viewer.Playlist.PlaylistRows.OfType<IPlaylistRow>().Select(x => x.Text.Split(' ')[0] + " " + x.FormattedTime));

            var rows = InFront<FPListView>();
            var marksIn = viewer.Playlist.PlaylistRows.OfType<IPlaylistRow>().Select(x => x.MarkInMillisecs / 1000.0).ToList();
            _app.Run(() => rows.NotifyRowTapped(0, null));
            var player = InFront<CustomMediaElementXamarin>();
            _app.WaitFor(() => player.Source != null && viewer.VideoPlayerViewModel.IsPlaying && viewer.CurrentPlaylistRow == viewer.Playlist.PlaylistRows[0]);
            // The host shows the clip playing from its mark-in and, as the platform's player does, gives the player's time to its model.
            Assert.Contains("(Playing) at 12:", _app.Show());
            Assert.InRange(player.Position.TotalSeconds, marksIn[0], marksIn[0] + 4);
            _app.WaitFor(() => viewer.VideoPlayerViewModel.Duration == 3000 && viewer.VideoPlayerViewModel.CurrentTime > marksIn[0]);
            var next = InFront<Button>(x => x.Command == viewer.VideoPlayerViewModel.OnGoToNextItemCommand);
            _app.Run(() => next.SendClicked());
            _app.WaitFor(() => viewer.CurrentPlaylistRow == viewer.Playlist.PlaylistRows[1] && player.Position.TotalSeconds >= marksIn[1]);
            Assert.InRange(player.Position.TotalSeconds, marksIn[1], marksIn[1] + 4);

            _app.Run(() => rows.NotifyRowTapped(3, null));
            _app.WaitFor(() => viewer.CurrentPlaylistRow == viewer.Playlist.PlaylistRows[3] && player.Position.TotalSeconds < marksIn[1]);
            Assert.EndsWith("fileId=5", player.Source.ToString());
            Assert.InRange(player.Position.TotalSeconds, marksIn[3], marksIn[3] + 4);
        }

        // Select events: the match's row tapped ticks it, and Apply opens the viewer on the playlist of its events.
        GameAnalysisVideoViewerViewModel OpenSelectedEvents()
        {
            var c = _app.SignInAs("coach", "coach123");
            var tabs = Open<TabbedViewModel>(c, MenuItem.SelectEvents);
            var matches = (SelectMatchViewModel)tabs.Tabs[0].Item1;
            TapRow(InFront<CollectionView>(x => x.IsVisible && x.ItemTemplate != null), matches.Items.Single());
            Assert.True(matches.Items.Single().IsSelected);
            var events = (PlayersEventsViewModel)tabs.Tabs[1].Item1;
            _app.Run(events.OnAppearing);
            _app.Tap(events.ApplyCommand);
            var viewer = _app.Current<GameAnalysisVideoViewerViewModel>();
            _app.WaitFor(() => viewer.Playlist.PlaylistRows.Count > 1);
            return viewer;
        }

        // Select events, a goal's clip playing: the viewer's time slider picked to 1000 s (the host's pick drags it, as a
        // finger does) seeks the video there, and play goes on from it past the clip's mark-out.
        [Fact]
        public void ViewerTimeSliderDraggedSeeksTheVideoThere()
        {
            var viewer = OpenSelectedEvents();
            var rows = InFront<FPListView>();
            _app.Run(() => rows.NotifyRowTapped(0, null));
            var player = InFront<CustomMediaElementXamarin>();
            _app.WaitFor(() => viewer.VideoPlayerViewModel.IsPlaying && viewer.VideoPlayerViewModel.Duration == 3000);
            _app.Command("pick " + _app.Number("(0 to 3000)") + " 1000");
            _app.WaitFor(() => player.Position.TotalSeconds >= 1000 && viewer.VideoPlayerViewModel.IsPlaying);
            Assert.InRange(player.Position.TotalSeconds, 1000, 1005);
            _app.WaitFor(() => viewer.VideoPlayerViewModel.CurrentTime > 1002 && viewer.VideoPlayerViewModel.IsPlaying);
        }

        // Video, Matches: the match centre's thread tapped plays from its mark-in to its mark-out, where the viewer's end
        // handling runs: out of continuous mode it pauses and moves to the next row (the list wraps round), the time slider
        // reads the row's cue time while paused, the button reads Play and one tap plays; in continuous mode the next row plays.
        [Fact]
        public void MatchCentreThreadPlaysFromItsMarkInToItsMarkOutThenTheViewersEndHandlingRuns()
        {
            var (viewer, thread, rows) = PlayMatchCentreThread();
            var player = InFront<CustomMediaElementXamarin>();
            var play = InFront<Button>(x => x.Command == viewer.VideoPlayerViewModel.ToggleIsPlaying);
            _app.WaitFor(() => player.CurrentState == Xamarin.CommunityToolkit.UI.Views.MediaElementState.Playing && viewer.CurrentPlaylistRow == thread);
            Assert.InRange(player.Position.TotalSeconds, thread.MarkInMillisecs / 1000.0, thread.MarkInMillisecs / 1000.0 + 4);
            _app.WaitFor(() => !viewer.VideoPlayerViewModel.IsPlaying);
            var next = viewer.CurrentPlaylistRow;
            Assert.Same(viewer.GetNextRow(thread), next);
            Assert.NotEqual(Xamarin.CommunityToolkit.UI.Views.MediaElementState.Playing, player.CurrentState);
            Assert.InRange(player.Position.TotalSeconds, next.MarkInMillisecs / 1000.0, next.MarkInMillisecs / 1000.0 + 1);
            _app.WaitFor(() => viewer.VideoPlayerViewModel.CurrentTime == player.Position.TotalSeconds, 5);
            Assert.Equal("Play", play.Text);
            _app.Run(() => play.SendClicked());
            _app.WaitFor(() => player.CurrentState == Xamarin.CommunityToolkit.UI.Views.MediaElementState.Playing && play.Text != "Play");

            _app.Tap(viewer.VideoPlayerViewModel.ToggleContinuous);
            var source = player.Source;
            _app.Run(() => rows.NotifyRowTapped(viewer.Playlist.PlaylistRows.IndexOf(thread), null));
            _app.WaitFor(() => player.Source != source && player.CurrentState == Xamarin.CommunityToolkit.UI.Views.MediaElementState.Playing);
            source = player.Source;
            _app.WaitFor(() => player.Source != source && viewer.CurrentPlaylistRow == viewer.GetNextRow(thread)
                && player.CurrentState == Xamarin.CommunityToolkit.UI.Views.MediaElementState.Playing && viewer.VideoPlayerViewModel.IsPlaying);
            _app.Tap(viewer.VideoPlayerViewModel.ToggleContinuous);
        }

        // Video, Matches: New clip while a thread plays, paused at a moment, marks a clip around it: on the server its
        // mark-in, mark and mark-out stand in that order around the moment, with its lead-in and lead-out between them.
        [Fact]
        public void MatchCentreNewClipIsMarkedAroundTheMomentPaused()
        {
            var (viewer, thread, rows) = PlayMatchCentreThread();
            _app.WaitFor(() => viewer.CurrentPlaylistRow == thread && viewer.VideoPlayerViewModel.CurrentTime >= thread.MarkInMillisecs / 1000.0 + 2);
            _app.Tap(viewer.VideoPlayerViewModel.ToggleIsPlaying);
            _app.WaitFor(() => !viewer.VideoPlayerViewModel.IsPlaying);
            var moment = (int)(1000 * viewer.VideoPlayerViewModel.CurrentTime);
            _app.Tap(InFront<Button>(x => x.IsVisible && x.Command == viewer.ChangeThreadToAddModeCommand).Command);
            _app.WaitFor(() => viewer.IsInAddOrEditThreadMode && viewer.SelectedThread != null);
            _app.Run(() => viewer.SelectedThread.Text = "Second wave of pressing");
            _app.Tap(InFront<Button>(x => x.IsVisible && x.Command == viewer.CreateThreadDoneCommand).Command);
            _app.WaitFor(() => OnServer("select fldId from tblConversationThread where fldText = 'Second wave of pressing'") != null);
            var marks = new[] { "fldMarkInMillisecs", "fldMarkMillisecs", "fldMarkOutMillisecs", "fldLeadInMillisecs", "fldLeadOutMillisecs" }
                .Select(x => (long)OnServer("select " + x + " from tblConversationThread where fldText = 'Second wave of pressing'")).ToArray();
            Assert.InRange(moment, marks[0], marks[2]);
            Assert.InRange(marks[1], marks[0], marks[2]);
            Assert.Equal(new[] { marks[1] - marks[0], marks[2] - marks[1] }, new[] { marks[3], marks[4] });
        }

        // Video, Matches: the match's centre opened and its seeded thread tapped in the playlist.
        (GameAnalysisVideoViewerViewModel, ConversationThreadPlaylistRow, FPListView) PlayMatchCentreThread()
        {
            var c = _app.SignInAs("coach", "coach123");
            var matches = (SelectMatchViewModel)Open<TabbedViewModel>(c, MenuItem.Videos).Tabs[0].Item1;
            TapRow(InFront<CollectionView>(x => x.IsVisible && x.ItemTemplate != null), matches.Items.Single());
            var viewer = _app.Current<GameAnalysisVideoViewerViewModel>();
            _app.WaitFor(() => viewer.Playlist.PlaylistRows.OfType<ConversationThreadPlaylistRow>().Any());
            var thread = viewer.Playlist.PlaylistRows.OfType<ConversationThreadPlaylistRow>().Single(x => x.Thread.Id == 1);
            var rows = InFront<FPListView>();
            _app.Run(() => rows.NotifyRowTapped(viewer.Playlist.PlaylistRows.IndexOf(thread), null));
            return (viewer, thread, rows);
        }

        // A playlist file that the app is opened with (the host's OpenFile) while signed out opens in the viewer once the
        // user has signed in: here the playlist of the match's events, saved as a playlist file.
        [Fact]
        public void PlaylistFileGivenAtStartOpensAfterSignIn()
        {
            var c = _app.SignInAs("coach", "coach123");
            var tabs = Open<TabbedViewModel>(c, MenuItem.SelectEvents);
            var matches = (SelectMatchViewModel)tabs.Tabs[0].Item1;
            _app.Run(() => matches.SelectItemCommand.Execute(matches.Items.Single()));
            _app.Tap(((PlayersEventsViewModel)tabs.Tabs[1].Item1).ApplyCommand);
            var rows = _app.Current<GameAnalysisVideoViewerViewModel>().Playlist.PlaylistRows.OfType<AppPlaylistRow>().Select(x => x.ToPlaylistRow()).ToArray();
            var file = new StringWriter();
            DalneTor.Playlist.PlaylistIO.SavePlaylist(file, DalneTor.GameAnalysis.ProductNumber.Football, "Football", "AMS", new System.Version(1, 0), "FB", rows);
            AMSApp.Host.AppStart.PlatformApp.PlaylistParams = new AMSApp.PlaylistParams("events.fpl", System.Text.Encoding.UTF8.GetBytes(file.ToString()));
            try
            {
                _app.SignInAs("coach", "coach123");
                _app.WaitFor(() => _app.Front?.BindingContext is GameAnalysisVideoViewerViewModel viewer && viewer.Playlist.PlaylistRows.Count == rows.Length);
            }
            finally
            {
                AMSApp.Host.AppStart.PlatformApp.PlaylistParams = null;
            }
        }

        // Video: the video library's New refuses an empty title, and the new items all reach the server; an exercise
        // shows its image, fetched from the server, whose tap opens the image viewer on it, and its edit page is titled with
        // its name.
        [Fact]
        public void NewExercisesReachServerAndExerciseShowsItsImages()
        {
            var c = _app.SignInAs("coach", "coach123");
            var exercises = Open<TabbedViewModel>(c, MenuItem.Videos).Tabs.Select(x => x.Item1).OfType<SelectExerciseViewModel>().ToList();
            var strings = Resolver.Resolve<IAMSStrings>();
            foreach (var title in new[] { "", "Lunge drill", "Plank hold" })
            {
                _app.Tap(exercises[0].NewExerciseCommand);
                var added = _app.Current<ExerciseViewModel>();
                Assert.Equal(strings.New + " " + strings.Exercise, _app.Front.Title);
                _app.Run(() => added.ExerciseTitleText = title);
                _app.Tap(added.AddCommand);
                if (title.Length == 0)
                {
                    Assert.Equal(strings.Title + " " + strings.IsARequiredField, _app.Answer().Message);
                    _app.Run(() => added.ExerciseTitleText = "Step up");
                    _app.Tap(added.AddCommand);
                }
                _app.WaitFor(() => _app.Front.BindingContext != added);
            }
            _app.WaitFor(() => (long)OnServer("select count(*) from tblSCExercise where fldTitle in ('Step up', 'Lunge drill', 'Plank hold')") == 3);

            _app.Tap(exercises[1].SelectItemCommand, exercises[1].Items.Single(x => x.Exercise.Title == "Back squat"));
            var exercise = _app.Current<ExerciseViewModel>();
            TapRow(InFront<CarouselView>(), exercise.ImageViewModels.Single());
            _app.Current<ImageViewModelContainer>();
            InFront<FFImageLoading.Forms.CachedImage>(x => x.IsVisible && x.Source is StreamImageSource);
            _app.Run(() => exercise.NavigationManager.GetNavigation().PushAsync(new ExerciseViewModel(c, exercise.Exercise), "EditExercisePage"));
            _app.WaitFor(() => _app.Front is AMSApp.Views.EditExercisePage && _app.Front.Title == "Back squat");
        }

        // Video, Exercises: Back squat's "Video 1" gives the page's player the stored video's source and plays it; "Images"
        // pauses it, and the thumbnails show as the carousel's images, not as their model's class name.
        [Fact]
        public void ExerciseVideoPlaysInThePagesPlayerAndImagesPauseIt()
        {
            var c = _app.SignInAs("coach", "coach123");
            var exercises = Open<TabbedViewModel>(c, MenuItem.Videos).Tabs.Select(x => x.Item1).OfType<SelectExerciseViewModel>().Last();
            _app.Tap(exercises.SelectItemCommand, exercises.Items.Single(x => x.Exercise.Title == "Back squat"));
            var exercise = _app.Current<ExerciseViewModel>();
            // The page, shown (its Appearing sent), gets its videos' addresses from the server first, as a user waits for.
            _app.Show();
            _app.WaitFor(() => !exercise.IsBusy);
            _app.Command("tap " + _app.Number("(Video 1)"));
            var player = InFront<CustomMediaElementXamarin>();
            _app.WaitFor(() => player.Source?.ToString().EndsWith("fileId=3") == true && player.CurrentState == Xamarin.CommunityToolkit.UI.Views.MediaElementState.Playing);
            _app.Command("tap " + _app.Number("(Images)"));
            _app.WaitFor(() => player.CurrentState == Xamarin.CommunityToolkit.UI.Views.MediaElementState.Paused);
            Assert.DoesNotContain(typeof(ImageViewModel).FullName, _app.Show());
        }

        // Settings, Local video: a video renamed from its options is renamed on the device, and its tile shows the new name
        // at once.
        [Fact]
        public void LocalVideoRenamedShowsItsNewNameAtOnce()
        {
            string name = "drill-" + System.Guid.NewGuid().ToString("N").Substring(0, 8) + ".mp4";
            File.WriteAllBytes(Path.Combine(_app.DataFolder, "videos", name), new byte[16]);
            _app.SignInAs("coach", "coach123");
            _app.Tap(_app.Current<SettingsViewModel>().ManageLocalVideoCommand);
            var local = _app.Current<LocalAssetBrowser>();
            InFront<Label>(x => x.Text == name);
            _app.Tap(local.SelectItemCommand, local.Items.Single(x => x.FileName == name));
            _app.Answer(Resolver.Resolve<IAMSStrings>().Rename);
            AMSApp.Host.OpenDialog prompt = null;
            _app.WaitFor(() => (prompt = _app.Dialogs.Current) != null);
            _app.Run(() => { _app.Dialogs.Close(prompt); prompt.Answer("renamed-" + name); });
            InFront<Label>(x => x.Text == "renamed-" + name);
            Assert.True(File.Exists(Path.Combine(_app.DataFolder, "videos", "renamed-" + name)));
        }

        // Video library, New: the image picked from the device's media folder is stored with the item: its file's bytes
        // reach the server, where the item's image points at it and the file lies in the Exercises folder; the list's row then
        // holds the server's id and opens the item with its title.
        [Fact]
        public void ImagePickedForTheLibraryIsStoredAndTheItemOpensAtOnce()
        {
            string name = "bridge-" + System.Guid.NewGuid().ToString("N").Substring(0, 8) + ".png";
            File.WriteAllBytes(Path.Combine(_app.DataFolder, "media", name), new byte[] { 1, 2, 3, 4, 5 });
            var c = _app.SignInAs("coach", "coach123");
            var library = Open<TabbedViewModel>(c, MenuItem.Videos).Tabs.Select(x => x.Item1).OfType<SelectExerciseViewModel>().First();
            _app.Tap(library.NewExerciseCommand);
            var added = _app.Current<ExerciseViewModel>();
            _app.Run(() => added.ExerciseTitleText = "Glute bridge");
            _app.Tap(added.PickImagesCommand);
            _app.Answer(name);
            _app.WaitFor(() => added.ImagesSelectedText == "1");
            _app.Tap(added.AddCommand);
            object fileId = null;
            _app.WaitFor(() => (fileId = OnServer("select fldFile from tblStoredFile where fldFilename = '" + name + "'")) != null
                && fileId.Equals(OnServer("select fldImageId0 from tblSCExercise where fldTitle = 'Glute bridge'"))
                && 5L.Equals(OnServer("select length(Bytes) from srvFileContent where FileId = " + fileId)), 60);
            // In the site's Exercises folder, not in a group's (Folders, Group members).
            Assert.Equal(OnServer("select fldPersonFolder from tblPersonFolder where fldFolderType = 26"), OnServer("select fldFolder from tblStoredFile where fldFile = " + fileId));

            SCExerciseItem item = null;
            _app.WaitFor(() => (item = library.Items.SingleOrDefault(x => x.Text == "Glute bridge")) != null && !DbAccessLayer.IsIdAPendingUploadId(item.Exercise.ExerciseId));
            _app.Tap(library.SelectItemCommand, item);
            var opened = _app.Current<VideoLibraryItemViewModel>();
            _app.WaitFor(() => opened.Item?.Text == "Glute bridge");
        }

        // Video library, an item: a comment added, then edited, then deleted in the same visit reaches the server each
        // time, as the page reads its comments again after the sync that stores the new one under the server's id.
        [Fact]
        public void LibraryCommentAddedEditedAndDeletedInOneVisitReachesTheServer()
        {
            var strings = Resolver.Resolve<IAMSStrings>();
            var c = _app.SignInAs("coach", "coach123");
            var library = Open<TabbedViewModel>(c, MenuItem.Videos).Tabs.Select(x => x.Item1).OfType<SelectExerciseViewModel>().First();
            SCExerciseItem item = null;
            _app.WaitFor(() => (item = library.Items.SingleOrDefault(x => x.Text == "Squat coaching clip")) != null);
            _app.Tap(library.SelectItemCommand, item);
            var opened = _app.Current<VideoLibraryItemViewModel>();
            _app.WaitFor(() => opened.Item?.CommentItems != null);

            _app.Tap(opened.CommentCommand);
            var editor = _app.Current<HtmlEditorViewModel>();
            _app.Run(() => editor.Content = "Keep knees out");
            _app.Tap(editor.OKCommand);
            object id = null;
            _app.WaitFor(() => (id = OnServer("select fldExerciseCommentId from tblSCExerciseComment where fldText = 'Keep knees out'")) != null);
            SCExerciseCommentItem Row() => opened.Item.CommentItems.SingleOrDefault(x => x.Comment.ExerciseCommentId == System.Convert.ToInt32(id));
            _app.WaitFor(() => Row() != null);

            _app.Tap(opened.OpenMenuCommand, Row());
            _app.Answer(strings.Edit);
            editor = _app.Current<HtmlEditorViewModel>();
            _app.Run(() => editor.Content = "Keep knees out and chest up");
            _app.Tap(editor.OKCommand);
            _app.WaitFor(() => "Keep knees out and chest up".Equals(OnServer("select fldText from tblSCExerciseComment where fldExerciseCommentId = " + id)) && !c.IsSyncInProgress);

            _app.Tap(opened.OpenMenuCommand, Row());
            _app.Answer(strings.Delete);
            _app.Answer(strings.Yes);
            _app.WaitFor(() => OnServer("select fldText from tblSCExerciseComment where fldExerciseCommentId = " + id) == null && !c.IsSyncInProgress);
        }
    }
}
