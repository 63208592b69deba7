/*
 * A view model for one exercise in the video library: it shows the exercise with its people, tags,
 * media and comments, and lets the user add, edit or delete comments. The constructor only stores
 * the exercise id. The first OnAppearing reads everything through Load, and LoadComments later
 * swaps in a fresh comment list. Edits and deletes first write the change to the local database
 * and queue it for upload. Then they run a sync, and the database handle is disposed around each
 * step.
 */
using AMSApp.DataAccess;
using AMSApp.Helpers;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

namespace AMSApp.ViewModels
{
    /// <summary>
    /// Dependencies come from Resolver in field and property initializers. These run before the
    /// constructor body, so DALContainer is already set when the constructor passes it to
    /// SyncReloadHandlers.
    /// </summary>
    public class VideoLibraryItemViewModel : ISupportAppearing, ISupportNavigationManager, INotifyPropertyChanged, ISupportOnParentSet
    {
        /// <summary>
        /// INavigationManager interface instance.
        /// </summary>
        public INavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Interface instance that provides access to the database.
        /// </summary>
        public DbAccessLayerContainer DALContainer { get; set; } = Resolver.Resolve<DbAccessLayerContainer>();
        public IAMSStrings AMSStrings { get; set; } = Resolver.Resolve<IAMSStrings>();

        private ICommandFactory _commandFactory = Resolver.Resolve<ICommandFactory>();
        private IReachability _reachability = Resolver.Resolve<IReachability>();
        private IFPDevice _device = Resolver.Resolve<IFPDevice>();
        private SyncReloadHandlers _syncReload;


        /// <summary>
        /// Key of the exercise shown here; Load reads the exercise by it and GetCommentItems keeps
        /// only comments whose ExerciseId equals it.
        /// </summary>
        private int _itemId;
        private SCExerciseItem _item;
        private ICommand _commentCommand;
        private ICommand<SCExerciseCommentItem> _openMenuCommand;


        /// <summary>
        /// Nothing is loaded here. The data is read on the first OnAppearing; the comments again
        /// after each sync, which stores a comment added here under the server's id.
        /// </summary>
        public VideoLibraryItemViewModel(int itemId)
        {
            _itemId = itemId;
            // LoadComments is handed over as the callback, so it may run on a thread other than
            // the main one; LoadComments marshals its UI update for that reason.
            _syncReload = new SyncReloadHandlers(DALContainer, LoadComments);
        }

        /// <summary>
        /// Forwards the parent change so the reload handlers can react when the page is attached or
        /// detached.
        /// </summary>
        public void OnParentSet(bool parentIsNull)
        {
            _syncReload.OnParentSet(parentIsNull);
        }

        public SCExerciseItem Item
        {
            get
            {
                return _item;
            }
            set
            {
                _item = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ICommand CommentCommand
        {
            get
            {
                // Created once and cached in _commentCommand, so every binding gets the same
                // command instance.
                _commentCommand = _commentCommand ?? _commandFactory.Create(async s =>
                {
                    var storedFileImageUrlResolver = new StoredFileImageUrlResolver(DALContainer.Preferences.GetStoredSiteId());
                    var userDictionary = new Dictionary<int, Person>();
                    using (var dal = DALContainer.OpenDAL())
                    {
                        var userPerson = new Person();

                        // The user dictionary holds at most the current user's Person; when that
                        // lookup fails it stays empty and is still passed on.
                        if (PersonOrm.Find(userPerson, dal.Orm, DALContainer.UserContext.User, false))
                        {
                            userDictionary[userPerson.PersonId] = userPerson;
                        }
                    }

                    await SelectExerciseViewModel.CreateCommentAsync(Item, DALContainer, AMSStrings, NavigationManager, _reachability, storedFileImageUrlResolver, userDictionary);
                });

                return _commentCommand;
            }
        }

        public ICommand<SCExerciseCommentItem> OpenMenuCommand
        {
            get
            {
                // Same lazy pattern as CommentCommand: the command is built on first access and
                // reused afterwards.
                return _openMenuCommand ?? (_openMenuCommand = _commandFactory.Create<SCExerciseCommentItem>(async (item) =>
                {
                    var options = new List<string>();
                    // Delete is passed as the destructive button only when CanDelete is true.
                    // Edit is added only when CanDelete is true.
                    if (item.CanDelete)
                    {
                        options.Add(AMSStrings.Edit);
                    }

                    // The sheet returns the chosen label. Cancel matches neither branch below, so
                    // it does nothing. When CanDelete is false the destructive button is null, so
                    // only Cancel is offered.
                    string action = await NavigationManager.GetDialog().DisplayActionSheet(AMSStrings.Options, AMSStrings.Cancel, item.CanDelete ? AMSStrings.Delete : null, options.ToArray());

                    // The CanDelete test repeats the condition under which Delete was shown, so a
                    // non-deletable comment never reaches DeleteAsync.
                    if (action == AMSStrings.Delete && item.CanDelete)
                    {
                        await DeleteAsync(item);
                    }
                    else if (action == AMSStrings.Edit)
                    {
                        await EditAsync(item);
                    }
                }));
            }
        }

        private async Task EditAsync(SCExerciseCommentItem item)
        {
            // The editor is opened in plain-text mode with the comment's current text as its
            // starting value.
            HtmlEditorViewModel vm = new HtmlEditorViewModel(AMSStrings.Edit + " " + AMSStrings.Comment, item.Text)
            {
                IsHtml = false

            };

            // The handler is attached before the editor is pushed; it runs only when the user
            // confirms, so Cancel leaves the comment untouched.
            vm.OnOKSelected += async (object sender, TypedEventArgs<string> e) =>
            {
                item.Text = e.Item;

                SyncParams syncParams;
                using (IAppDataAccess dal = DALContainer.OpenDAL())
                {
                    // The updated comment is saved locally and marked for upload in the same
                    // database session. The sync parameters are read before the session is
                    // disposed.
                    SCExerciseCommentOrm.Update(item.Comment, dal.Orm);
                    SyncParams.WritePendingUpload(dal, item.Comment.RecordData);

                    syncParams = SyncParams.GetSyncAllSyncParams(dal);
                }

                // The editor page is popped before the sync, so the user returns to this page
                // while the upload runs.
                await NavigationManager.GetNavigation().PopAsync();
                await AssessmentOptionsViewModel.Sync(DALContainer, _reachability, syncParams, false);
            };

            await NavigationManager.GetNavigation().PushAsync(vm);
        }

        private async Task DeleteAsync(SCExerciseCommentItem item)
        {
            var result = false;
            // Nothing is deleted unless the user answers Yes; answering No leaves the list and
            // database unchanged.
            if (await NavigationManager.GetDialog().DisplayAlert(AMSStrings.Confirm, AMSStrings.AreYouSureYouWantToDeleteThisItem, AMSStrings.Yes, AMSStrings.No))
            {
                using (IAppDataAccess dal = DALContainer.OpenDAL())
                {
                    SCExerciseCommentOrm.Delete(item.Comment, dal.Orm, false);

                    // The server-side delete record is written only when the comment's id is not a
                    // pending-upload id. A comment that still has a pending-upload id gets no
                    // delete record.
                    if (!DbAccessLayer.IsIdAPendingUploadId(item.Comment.ExerciseCommentId))
                    {
                        DateTime now = DateTime.UtcNow;
                        WriteCommentDeleteRecord(dal, DALContainer.UserContext, now, item.Comment);
                    }

                    // Only delete-queue items in the newly written id range are synced, so this
                    // sync carries the deletion rather than a full sync.
                    var syncParams = new SyncParams
                    {
                        DeleteQueueItems = dal.GetDeleteQueuesWithinNewDeleteQueueIdRange()
                    };
                    await AssessmentOptionsViewModel.Sync(DALContainer, _reachability, syncParams, false);

                    // Set only after the sync call returns, so an exception from the delete or the
                    // sync leaves the comment in the list.
                    result = true;
                }
            }

            if (result)
            {
                // The comment is removed from the bound collection after the database session is
                // closed, updating the displayed list.
                Item.CommentItems.Remove(item);
            }
        }

        /// <summary>
        /// Builds a delete-queue entry identifying the comment by table name and primary-key field,
        /// then marks it for upload. Example: a comment with id 57 yields one key pair of the
        /// ExerciseCommentId field name and 57.
        /// </summary>
        public static void WriteCommentDeleteRecord(IAppDataAccess dal, UserContext userContext, DateTime now, SCExerciseComment item)
        {
            var pk = new List<KeyValuePair<string, int>>();
            pk.Add(new KeyValuePair<string, int>(SCExerciseCommentFieldIndex.fldExerciseCommentId.ToString(), item.ExerciseCommentId));

            DeleteQueue record = new DeleteQueue();

            //The Upload Serice does not update the "Data Created" time when it uploads deleted records to the web. 
            //In fact,  all records to be deleted by the upload service need to have Date Created set to get them to upload correctly.
            record.DateCreatedUTC = now;
            // Reserves one new number from the DeleteQueue counter as this record's id.
            record.DeleteQueueId = dal.GetNextNumber(AutoNumberType.DeleteQueue, 1);

            record.RoleMembershipId = userContext.RoleMembership;

            record.Table = "tblSCExerciseComment";
            record.SetPKFieldList(pk);

            DeleteQueueOrm.AddNew(record, dal.Orm);
            SyncParams.WritePendingUpload(dal, record.RecordData);
        }


        // State tracking needed for deferred load:
        private bool _isBusy = true;
        /// <summary>
        /// Guards OnAppearing so the full load happens once, on the first appearance only.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Starts as true, so the page shows as busy from construction until the first load
        /// completes.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }

            set
            {
                _isBusy = value;
                OnPropertyChanged();
            }
        }

        public async Task OnAppearing()
        {
            using (var dal = DALContainer.OpenDAL())
            {
                // The flag is set before awaiting Load, so a second OnAppearing that arrives while
                // loading does not start another load.
                if (!_initialized)
                {
                    var personPreferenceHelper = new PersonPreferenceHelper(dal, DALContainer.UserContext);
                    // The auto-play preference is read before the load, in the same database
                    // session.
                    var autoPlay = personPreferenceHelper.GetBoolean(PreferenceBooleanIds.AppVideoLibraryAutoPlay);

                    _initialized = true;
                    await Load(dal);
                    IsBusy = false;

                    if (autoPlay)
                    {
                        // Only the first media item is examined; if it is an image, no video plays
                        // even when a later item is a video.
                        var videoMediaItem = this.Item.MediaItems.FirstOrDefault();
                        if (videoMediaItem != null)
                        {
                            if (videoMediaItem.Type == FenlaNor.AMS.App.SCExerciseMediaItemType.Video)
                            {
                                videoMediaItem.PlayCommand?.Execute(null);
                            }
                        }

                    }
                }
            }
        }

        private async Task Load(IAppDataAccess dal)
        {
            SCExercise item = new SCExercise();
            // Fills the empty SCExercise instance from the database using the stored exercise id.
            await SCExerciseOrm.FindAsync(item, dal.Orm, _itemId, false);

            var imageUrlResolver = new StoredFileImageUrlResolver(DALContainer.Preferences.GetStoredSiteId());

            List<int> personIds = dal.GetSCExerciseToPersons(_itemId).Select(x => x.PersonId).ToList();
            // Every person is loaded into a dictionary keyed by PersonId. The dictionary serves
            // both the exercise's linked people and the comment authors.
            Dictionary<int, Person> personDictionary = PersonOrm.FindAll(dal.Orm).ToDictionary(x => x.PersonId);

            List<int> tags = dal.GetSCExerciseToExerciseTags(_itemId).Select(x => x.ExerciseTagId).ToList();
            Dictionary<int, SCExerciseTag> tagsDictionary = dal.GetSCExerciseTagsByTagIds(tags).ToDictionary(x => x.ExerciseTagId);

            var commentItems = GetCommentItems(dal, imageUrlResolver, personDictionary);

            var mediaItems = SCExerciseHelper.GetMediaItems(item, false);
            var thumbs = SCExerciseHelper.GetThumbs(item);

            // get video urls for exercise
            var videoUrls =
                await SCExerciseServiceClient.GetVideoUrls(item,
                    AppFileHandler.GetAuthParams(DALContainer.UserContext,
                        DALContainer.Preferences.GetStoredSiteUrl(),
                        DALContainer.Preferences.GetExternalAuthParams()));

            // The final argument is true only when the current user is the exercise's creator.
            Item = new SCExerciseItem(item, imageUrlResolver, personIds, personDictionary, tags, tagsDictionary, (DALContainer.UserContext.User == item.Creator))
            {
                CommentItems = new ObservableCollection<SCExerciseCommentItem>(commentItems),
                MediaItems = new ObservableCollection<SCExerciseMediaItem>(mediaItems),
            };

            // Image items get their source from their stored file id; video items are handled
            // below.
            foreach (var mediaItem in Item.MediaItems)
            {
                if (mediaItem.Type == FenlaNor.AMS.App.SCExerciseMediaItemType.Image)
                {
                    mediaItem.Source = imageUrlResolver.GetImagePathFromStoredFileId(mediaItem.Id);
                }
            }

            var videoMediaItem = Item.MediaItems.FirstOrDefault(x => x.Type == FenlaNor.AMS.App.SCExerciseMediaItemType.Video);
            var thumb = thumbs.FirstOrDefault();
            // Only the first thumb is used, and only for the first video item; other videos get no
            // thumb here.
            if (videoMediaItem != null && thumb != null)
            {
                videoMediaItem.Thumb = imageUrlResolver.GetImagePathFromStoredFileId(thumb.Id);
            }

            // set video urls for exercise
            foreach (var mediaItem in Item.MediaItems)
            {
                if (mediaItem.Type == FenlaNor.AMS.App.SCExerciseMediaItemType.Video)
                {
                    // A video whose id is absent from the returned URLs, or maps to an empty
                    // string, ends up with a null source.
                    var url = videoUrls.TryGetValue(mediaItem.Id, out string videoUrl) ? videoUrl : null;
                    mediaItem.Source = String.IsNullOrEmpty(url) ? null : url;
                }
            }
        }

        private List<SCExerciseCommentItem> GetCommentItems(IAppDataAccess dal, StoredFileImageUrlResolver imageUrlResolver, Dictionary<int, Person> personDictionary)
        {
            // All comments are read and then filtered in memory by exercise id. The result is
            // ordered newest first by creation time.
            var comments = SCExerciseCommentOrm.FindAll(dal.Orm, null, null, null, -1).Where(x => x.ExerciseId == _itemId).ToList();
            // Each comment item is marked as the current user's own when its CreatorId equals the
            // current user, and that drives CanDelete in the menu.
            return comments.Select(x => new SCExerciseCommentItem(x, imageUrlResolver, personDictionary, DALContainer.UserContext.User == x.CreatorId)).OrderByDescending(x => x.Comment.DateCreatedUTC).ToList();
        }

        private void LoadComments()
        {
            List<SCExerciseCommentItem> commentItems;
            using (var dal = DALContainer.OpenDAL())
            {
                // The database read runs on the calling thread. Only the assignment to the bound
                // collection is posted to the main thread below, which replaces the whole list at
                // once.
                commentItems = GetCommentItems(dal, new StoredFileImageUrlResolver(DALContainer.Preferences.GetStoredSiteId()), PersonOrm.FindAll(dal.Orm).ToDictionary(x => x.PersonId));
            }
            // A sync that ends before the first load finds no item yet; that load reads the comments.
            _device.BeginInvokeOnMainThread(() =>
            {
                if (Item != null)
                    Item.CommentItems = new ObservableCollection<SCExerciseCommentItem>(commentItems);
            });
        }
    }
}
