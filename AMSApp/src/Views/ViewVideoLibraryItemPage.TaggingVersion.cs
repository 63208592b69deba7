/*
 * Code-behind for a page that shows one tagged video library item and lets the user edit its tags,
 * modifiers, tactics positions, review sliders and text notes. The constructor marks the library
 * section dirty and wires the modifier helper. OnAppearing locks tag container interaction and
 * calls Reload, which rebuilds the drawing, tag and reviewer helpers and rebinds every panel to
 * ThisInstance. OnDisappearing copies edited text and any changed player positions back into
 * ThisInstance and marks it dirty. Recent tags and recent modifiers live in shared TagItems lists,
 * kept newest first and capped at ten entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using AMSApp.Helpers;
using AMSApp.Renderers;
using Core;
using Core.General;
using DataAccess;
using DalneTor;
using DalneTor.Extensions;
using DalneTor.FFPath;
using DalneTor.Video;
using DalneTor.XamarinForms;
using FenlaNor;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts.Generic.Video;
using FenlaNor.AMS.Playlist.Video;
using FenlaNor.Central.Sync.ContentCopy;
using FenlaNor.Metadata;
using FenlaNor.Metadata.Serialization;
using FenlaNor.SC;
using FenlaNor.Serialization;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamarinColor = Xamarin.Forms.Color;

namespace AMSApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ViewVideoLibraryItemPage : FPContentPage
    {
        /// <summary>
        /// Shortcut to the shared TagItems singleton, passed to CreateSimpleTag by the new-coach
        /// and new-player factories.
        /// </summary>
        TagItems Items => TagItems.Instance;


        //  OnePlay related
        public OnePlayProvider OnePlayProviderLowLevelQuality => OnePlayProvider.OnePlayProviderLowLevelQuality;
        /// <summary>
        /// Each getter returns the shared static OnePlayProvider instance rather than creating a
        /// new provider per read.
        /// </summary>
        public OnePlayProvider OnePlayProviderLowQuality => OnePlayProvider.OnePlayProviderLowQuality;
        public OnePlayProvider OnePlayProviderLowQualityLandscape => OnePlayProvider.OnePlayProviderLowQualityLandscape;
        public OnePlayProvider OnePlayProviderHighQualityLandscape => OnePlayProvider.OnePlayProviderHighQualityLandscape;


        Playback Playback => Playback.Instance;

        /// <summary>
        /// Both view models are built once per page around the shared Playback instance; Reload
        /// later sets pmodel.IsVisible.
        /// </summary>
        ZonedPlayerViewModel pmodel = new ZonedPlayerViewModel(Playback.Instance);
        ZoneItemViewModel model = new ZoneItemViewModel(Playback.Instance);


        Lookups Lookups => Lookups.Instance;
        /// <summary>
        /// These option lists are rebuilt on every read, with one short name per enum value in
        /// EnumList order.
        /// </summary>
        public List<string> ShadeDisplayOptions => EnumSimplifyExtended<ShadeDisplayMode>.EnumList.Select(Modifier => Modifier.ShortName()).ToList();
        public List<string> DrawingResolutionDisplayOptions => EnumSimplifyExtended<CoordinateResolution>.EnumList.Select(x => x.ShortName()).ToList();

        /// <summary>
        /// This is the live list owned by TagItems, so AddRecentTagItem changes state shared
        /// outside this page.
        /// </summary>
        public IList<Tag> RecentTags => TagItems.Instance.LastAcccessedTags;

        public List<string> PodiumFilterDisplayOptions => EnumSimplifyExtended<PodiumGroup>.EnumList.Select(Modifier => Modifier.ShortName()).ToList();
        public List<string> BallSpeedMeasurementPreferenceDisplayOptions => EnumSimplifyExtended<BallSpeedMeasurementPreference>.EnumList.Select(Modifier => Modifier.ShortName()).ToList();
        public List<string> ActualOverDisplayOptions => EnumSimplifyExtended<ActualOverOption>.EnumList.Select(Modifier => Modifier.ShortName()).ToList();
        public List<string> BowlingStyleDisplayOptions => EnumSimplifyExtended<BowlingStyle>.EnumList.Select(Modifier => Modifier.ShortName()).ToList();
        public List<string> ViewingOptionsDisplayOptions => EnumSimplifyExtended<VideoViewingMode>.EnumList.Select(Modifier => Modifier.ShortName()).ToList();
        public List<string> AssociatedVideoTypeDisplayOptions => EnumSimplifyExtended<VideoAssociationType>.EnumList.Select(Modifier => Modifier.ShortName()).ToList();

        /// <summary>
        /// A new template is built on each read. The delete button passes its own comment item to
        /// the page's OpenMenuCommand, whose Delete deletes it, and shows only when CanDelete is true.
        /// </summary>
        public DataTemplate CommentItemTemplate => new DataTemplate(() =>
        {
            var creatorImage = new Image { WidthRequest = 32, HeightRequest = 32 };
            creatorImage.SetBinding(Image.SourceProperty, nameof(SCExerciseCommentItem.CreatorImageUrl));

            var creatorLabel = new Label { FontAttributes = FontAttributes.Bold };
            creatorLabel.SetBinding(Label.TextProperty, nameof(SCExerciseCommentItem.Creator));

            var timeAgoLabel = new Label { FontSize = 10 };
            timeAgoLabel.SetBinding(Label.TextProperty, nameof(SCExerciseCommentItem.TimeAgoText));

            var commentEditor = new Editor { AutoSize = EditorAutoSizeOption.TextChanges };
            // Two-way, so edits in the editor are written back into the comment item's Text.
            commentEditor.SetBinding(Editor.TextProperty, nameof(SCExerciseCommentItem.Text), BindingMode.TwoWay);

            var deleteButton = new Button { Text = "Delete" };
            deleteButton.SetBinding(VisualElement.IsVisibleProperty, nameof(SCExerciseCommentItem.CanDelete));
            // The source is set to the page because the row's own BindingContext is the comment
            // item; the path therefore resolves against the page's BindingContext.
            deleteButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.OpenMenuCommand", source: this));
            // The "." path binds the whole comment item as the command parameter.
            deleteButton.SetBinding(Button.CommandParameterProperty, ".");

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { creatorImage, creatorLabel, timeAgoLabel, deleteButton }
            };

            return new StackLayout
            {
                Children = { header, commentEditor }
            };
        });

        CollectionHelper<ModifierItem> collectionHelper;
        /// <summary>
        /// VideoLibrarySection is flagged dirty as soon as the page is constructed, before any
        /// content loads.
        /// </summary>
        public ViewVideoLibraryItemPage()
        {
            VideoLibrarySection.Instance.IsDirty = true;

            InitializeComponent();
            this.Title = "";


            // Tags added through this helper are recorded by AddModifierItem into
            // TagItems.RecentModifiers.
            collectionHelper = new CollectionHelper<ModifierItem>(Modifiers, AddModifierItem, TagItems.Instance);
        }

        /// <summary>
        /// Built in Reload, so it is null until the page first appears with a non-exercise item.
        /// </summary>
        CollectionHelper<Tag> collectionHelperTags;

        /// <summary>
        /// Starts from the tag whose TagName is "Coach:"; First throws InvalidOperationException if
        /// TagList has none, and Tag2 is cleared so the new tag starts empty.
        /// </summary>
        Tag createNewCoach()
        {
            var t = TagItems.Instance.TagList.First(Table => Table.TagName == "Coach:").CreateSimpleTag(Items);
            t.Tag2 = "";
            return t;
        }
        /// <summary>
        /// Same as createNewCoach but for the "Player:" tag; both are passed to the tags collection
        /// helper as factories.
        /// </summary>
        Tag createNewPlayer()
        {
            var t = TagItems.Instance.TagList.First(Table => Table.TagName == "Player:").CreateSimpleTag(Items);
            t.Tag2 = "";
            return t;
        }

        /// <summary>
        /// Works on a clone, so the caller's tag is never changed. Placeholder tags are blanked and
        /// inserted with no duplicate check or size cap. For other tags, an earlier entry with
        /// equal TagData and Tag2 is removed first, and only then is the last entry dropped if ten
        /// remain, so re-adding a duplicate to a full list of ten removes the old copy (leaving
        /// nine) and keeps the oldest.
        /// </summary>
        void AddRecentTagItem(Tag Item)
        {
            Tag t = Item.Clone();
            if (t.IsPlaceHolder)
            {
                t.TagData = "";
                t.Tag2 = "";
            }
            else
            {
                var items = RecentTags.Where(Table => Table.TagData == t.TagData && Table.Tag2 == t.Tag2);
                if (items.Count() > 0)
                {
                    RecentTags.Remove(items.First());
                }
                // Example: ten distinct entries and a new tag, so the tenth is dropped and the new
                // one goes to index 0, leaving ten.
                if (RecentTags.Count == 10)
                    RecentTags.RemoveAt(RecentTags.Count - 1);
            }
            RecentTags.Insert(0, t);

        }
        /// <summary>
        /// Same newest-first, ten-entry rule as AddRecentTagItem, applied to
        /// TagItems.Instance.RecentModifiers.
        /// </summary>
        void AddModifierItem(Tag Item)
        {
            Tag t = Item.Clone();
            if (t.IsPlaceHolder)
            {
                t.TagData = "";
                t.Tag2 = "";
            }
            else
            {
                var items = TagItems.Instance.RecentModifiers.Where(Table => Table.TagData == t.TagData && Table.Tag2 == t.Tag2);
                if (items.Count() > 0)
                {
                    TagItems.Instance.RecentModifiers.Remove(items.First());
                }
                if (TagItems.Instance.RecentModifiers.Count == 10)
                    TagItems.Instance.RecentModifiers.RemoveAt(TagItems.Instance.RecentModifiers.Count - 1);
            }
            TagItems.Instance.RecentModifiers.Insert(0, t);
        }

        /// <summary>
        /// Starts null and is passed as is to AddModifiersAcordingToModifierTagItems on every
        /// Reload.
        /// </summary>
        ModifierTagList currentModifierTagItem = null;

        ObservableCollection<ModifierItem> SelectedModifiers = new ObservableCollection<ModifierItem>();

        CollectionHelper<AllInOneReviewTable> allInOneCollectionHelper;

        /// <summary>
        /// Filled in Reload from TFields and written back in OnDisappearing only when HasChanged is
        /// true.
        /// </summary>
        ExtendedObservableCollection<Vector2> tacticsBoardPlayerPositionsHome;
        ExtendedObservableCollection<Vector2> tacticsBoardPlayerPositionsAway;

        /// <summary>
        /// Undoes the ContainerInteractionEnabled = false set in OnAppearing, then unfocuses the
        /// text boxes before their Text is copied into ThisInstance.
        /// </summary>
        protected override void OnDisappearing()
        {

            TagItems.Instance.TagList.ContainerInteractionEnabled = true;
            PlayerCountTextBox.Unfocus();
            ContextParagraphTextBox.Unfocus();
            KeyLearningsTextBox.Unfocus();
            CoachingPointsTextBox.Unfocus();
            // The null checks cover pages left without Reload having run, such as the
            // ExerciseTable path in OnAppearing.
            if (tacticsBoardPlayerPositionsHome != null && tacticsBoardPlayerPositionsHome.HasChanged)
            {
                // Uses the same product-type split as Reload, so positions go back to the field
                // group they were read from.
                if (ThisInstance.ProductTypeID == ProductType.ZonalMarking || ThisInstance.ProductTypeID == ProductType.TacticsBoard)
                    ThisInstance.TFields.VideoLibraryTactics.PlayerPositionsHome = tacticsBoardPlayerPositionsHome.ToStringList();
                else
                    ThisInstance.TFields.ZonalMarking.PlayerPositionsHome = tacticsBoardPlayerPositionsHome.ToStringList();
            }
            if (tacticsBoardPlayerPositionsAway != null && tacticsBoardPlayerPositionsAway.HasChanged)
            {
                if (ThisInstance.ProductTypeID == ProductType.ZonalMarking || ThisInstance.ProductTypeID == ProductType.TacticsBoard)
                    ThisInstance.TFields.VideoLibraryTactics.PlayerPositionsAway = tacticsBoardPlayerPositionsAway.ToStringList();
                else
                    ThisInstance.TFields.ZonalMarking.PlayerPositionsAway = tacticsBoardPlayerPositionsAway.ToStringList();
            }

            ThisInstance.ContextParagraph = ContextParagraphTextBox.Text;
            ThisInstance.KeyLearnings = KeyLearningsTextBox.Text;
            ThisInstance.CoachingPoints = CoachingPointsTextBox.Text;
            // Set on every exit, whether or not anything was edited.
            ThisInstance.IsDirty = true;
            base.OnDisappearing();

        }

        protected override void OnAppearing()
        {

            TagItems.Instance.TagList.ContainerInteractionEnabled = false;

            // Exercise items hide the toolbar and playback selector and return before Reload runs,
            // so none of the panels are rebound.
            if (ThisInstance is ExerciseTable)
            {
                Toolbar.IsVisible = false;
                SelectPlayBack.IsVisible = false;
                return;
            }
            Reload();
            base.OnAppearing();
        }

        void Reload()
        {
            // Returns before touching anything when scm or videoLabelModel is not set.
            if (scm == null || videoLabelModel == null) return;
            scm.Telestration = TFields?.Telestration;

            // Library tables always use HomeTeam; other items parse TFields.Possession
            // case-insensitively, and Enum.Parse throws on a null or unknown name.
            var possessionFor = ThisInstance is VideoLibraryTable
                ? PossessionFor.HomeTeam
                : (PossessionFor)Enum.Parse(typeof(PossessionFor), ThisInstance.TFields.Possession, true);

            var em = ScreenManager.CreateElementManager(Playback.Instance, possessionFor);
            // With no element manager, the rest of the reload (bindings, helpers, positions) is
            // skipped.
            if (em == null) return;

            scm.ProductType = ThisInstance.ProductTypeID;
            scm.Formation = GetStringLosenge(TFields.Formation, 5);
            scm.Opposition = GetStringLosenge(TFields.Opposition, 5);
            scm.Umpires = em.Manager.UmpireList;

            scm.HomeTeam = GetStringLosenge(ThisInstance.AnalysisTeam.Team.TeamName, 5);
            scm.AwayTeam = GetStringLosenge(ThisInstance.OpponentTeam.Team.TeamName, 5);

            em.NotifyItemChanged("HomeFormation");
            em.NotifyItemChanged("AwayFormation");
            scm.ElementManager = em;

            videoLabelModel.FocusedVLI = ThisInstance;
            videoLabelModel.Reload();

            RefreshOutcomeWIcon();

            txtReason.Text = ThisInstance.TFields.Reasons;

            // A new drawing manager is made on every Reload and set to the current item.
            drawingManager = new DrawingManagerForVideoLibrary(partnerOutsideCanvas, this.scm);
            drawingManager.Set(ThisInstance);

            StampButton.Image = ColorIcons.ColorSwatch(drawingManager.Stamps.CurrentSelection.ActiveSwatch);

            // The player and coach factories supply fresh tags for this helper; each tag it adds
            // is also recorded in RecentTags.
            collectionHelperTags = new CollectionHelper<Tag>(TagsItems,
                    AddRecentTagItem,
                    TagItems.Instance, true, createNewPlayer, createNewCoach);

            // Cleared first so repeated Reloads do not stack duplicate modifiers.
            SelectedModifiers.Clear();
            AddModifiersAcordingToModifierTagItems(currentModifierTagItem);

            SelectPlayBackEx(Playback.PlaybackMode);

            // ZonalMarking and TacticsBoard items read positions from VideoLibraryTactics; every
            // other product type reads them from the ZonalMarking fields.
            if (ThisInstance.ProductTypeID == ProductType.ZonalMarking || ThisInstance.ProductTypeID == ProductType.TacticsBoard)
            {
                tacticsBoardPlayerPositionsHome = ThisInstance.TFields.VideoLibraryTactics.PlayerPositionsHome.ToVector2Collection();
                tacticsBoardPlayerPositionsAway = ThisInstance.TFields.VideoLibraryTactics.PlayerPositionsAway.ToVector2Collection();
            }
            else
            {
                tacticsBoardPlayerPositionsHome = ThisInstance.TFields.ZonalMarking.PlayerPositionsHome.ToVector2Collection();
                tacticsBoardPlayerPositionsAway = ThisInstance.TFields.ZonalMarking.PlayerPositionsAway.ToVector2Collection();
            }
            // The defaults are used only if the switch matches nothing, and then
            // UpdateZonalMarking is not called at all.
            var (x, y) = (4, 5);
            switch (ThisInstance.ProductTypeID)
            {
                case ProductType.ZonalMarking:
                case ProductType.TacticsBoard:
                    // The IRA picker is shown and filled from IRA_Overs only for ZonalMarking.
                    IRANumberPicker.IsVisible = ThisInstance.ProductTypeID != ProductType.TacticsBoard;
                    if (ThisInstance.ProductTypeID != ProductType.TacticsBoard)
                        IRANumberPicker.Number = ThisInstance.TFields.VideoLibraryTactics.IRA_Overs;

                    (x, y) = ThisInstance.ProductTypeID == ProductType.TacticsBoard ? (4, 7) : (7, 9);
                    // TacticsBoard passes (4, 7), ZonalMarking passes (7, 9).
                    UpdateZonalMarking(x, y);
                    break;
            }
            // The setter also checks ThisInstance and TFields before showing the Extended panel.
            IsExtendedVisible = true;

            // Stamps the current time as LastAccessed on the Zone lookup entry for this item's
            // zone.
            if (ThisInstance.TFields.Zone != null)
                ((Tag)(TagItems.Instance.LookupTable(LookupTables.Zone)[ThisInstance.TFields.Zone])).LastAccessed = DateTime.Now;

            AllInOnePlayerPositioningSlider.Value = ThisInstance.AllInOne.PlayerPositioning;
            AllInOneBallPlacementSlider.Value = ThisInstance.AllInOne.BallPlacement;
            // A null PlayerCount shows as an empty box.
            PlayerCountTextBox.Text = ThisInstance.AllInOne.PlayerCount != null ? ThisInstance.AllInOne.PlayerCount.ToString() : "";

            allInOneCollectionHelper = new CollectionHelper<AllInOneReviewTable>(ReviewerItems,
                AddAllInOneReviewerItem,
                 TagItems.Instance);

            VideoLabelMenu.BindingContext = ThisInstance;
            ReviewComments.BindingContext = ThisInstance;
            VideoLabel.BindingContext = ThisInstance;


            ZonedVideoPlayer.BindingContext = ThisInstance;
            ResultRelatedTeam.BindingContext = ThisInstance;
            CompilationReason.BindingContext = ThisInstance;
            // Visible when either the dangerous-ballist list or the home injury-time list has at
            // least one entry.
            pmodel.IsVisible = TFields.VideoLibraryFields.DangerousBallists.Count > 0 || TFields.VideoLibraryFields.InjuryTimeHomeList.Count > 0;
            // The chained assignment gives both the label panel and the slider the same AllInOne
            // object.
            PlayerPositioningInReview.BindingContext = AllInOnePlayerPositioningSlider.BindingContext = ThisInstance.AllInOne;
            BallPlacement.BindingContext = AllInOneBallPlacementSlider.BindingContext = ThisInstance.AllInOne;

            PlayerCountTextBoxReview.BindingContext = ThisInstance.AllInOne;
            PlayerCountLabel.BindingContext = ThisInstance.AllInOne;
            ContextParagraphTextBox.BindingContext = this.ThisInstance;
            ContextParagraphLabel.BindingContext = this.ThisInstance;
            KeyLearningsLabel.BindingContext = this.ThisInstance;
            KeyLearningsTextBox.BindingContext = this.ThisInstance;
            CoachingPointsLabel.BindingContext = this.ThisInstance;
            CoachingPointsTextBox.BindingContext = this.ThisInstance;

            ZonedPlayerStackHome.BindingContext = ThisInstance;
            ZonedPlayerStackAway.BindingContext = ThisInstance;

            ZonedPlayerStack.BindingContext = ThisInstance;

            BattingFilterTextBox.Text = ThisInstance.TFields.BattingFilter;
            BowlingFilterTextBox.Text = ThisInstance.TFields.BowlingFilter;

            StPlayerCountTextBox.BindingContext = ThisInstance.StrikeTurf;
            IsRobinHoodShotTextBox.BindingContext = ThisInstance.StrikeTurf;

            // TFields is given to scm only after all bindings are set, just before UpdateModel and
            // the button refresh.
            scm.TFields = ThisInstance.TFields;
            UpdateModel();
            updatePlusAndRemoveButtons();
        }

        /// <summary>
        /// A null TagItem also yields null.
        /// </summary>
        private T fetchTaggedItem<T>(AxisTag TagItem) where T : class
        {
            try
            {
                // Using as returns null instead of throwing when the tag item is not a T.
                return (TagItem as T);
            }
            catch { }
            return default;
        }
        /// <summary>
        /// When set, this team id takes precedence over the selected axis tag in
        /// UpdateCnvsVideoLibrary.
        /// </summary>
        double? _currentlySelectedTeam;
        /// <summary>
        /// Looks up a data point to highlight. It first tries the event named by TFields.EventID;
        /// failing that, it searches the DataPointRef table by position and team. It either uses a
        /// match or builds a new point, then passes the point and the event's tag (null when there
        /// is no event) to HighlightWagonsAndPitches.
        /// </summary>
        void UpdateCnvsVideoLibrary()
        {
            DataPointRef dp = null;
            EnumBase eb = null;
            if (ThisInstance.TFields.EventID.HasValue)
            {
                // Only the first event returned is used.
                var elist = DBManager.Instance.FetchData<Event>($"where EventID = {ThisInstance.TFields.EventID}", FromFile: true);
                if (elist?.Any() == true)
                {
                    var e = elist.First();
                    eb = fetchTaggedItem<EnumBase>(e.Tagitem);
                    dp = fetchTaggedItem<DataPointRef>(e.DatapointRefItem);
                }
            }

            if (dp == null)
            {
                var rtn = new DataPointRef();
                var dpl = DBManager.Instance.FetchData<DataPointRef>(FromFile: true);
                // With no Selectable selected, a default Selectable supplies PointX and AxisTag.
                var selectable = (TagItems.SelectedItem as Selectable) ?? new Selectable();

                // Truncates to two decimals, e.g. 3.4567 becomes 345.67, then 345, then 3.45.
                var pointX = Math.Truncate(selectable.PointX * 100) / 100;
                // Team id falls back from _currentlySelectedTeam to the selected axis tag's
                // details id, and then to 1.
                var atid = _currentlySelectedTeam ?? selectable.AxisTag?.AxisTagDetails.AxisTagDetailsID ?? 1;
                var selected = dpl?.FirstOrDefault(table => table.PointX == pointX && table.AxisTagDetailsTagItemID == atid && (TFields as VideoLibraryFields).BallHeightList.Contains(table.TagItemID.ToString()));
                // This reads as (table empty) or (no match and team not 1). A null table makes the
                // first test false. When there is no match and the team is 1, the possibly null
                // match is used as is.
                if (dpl?.Any() == false || selected is null && atid is not 1)
                {
                    rtn.PointX = selectable.PointX;
                    rtn.AxisTagDetailsTagItemID = selectable.AxisTag?.AxisTagDetails.AxisTagDetailsID ?? 1;
                    var length = pointX;

                    Console.WriteLine("Bounce@" + ((length % 2) == 0 ? 2 : 1) + "#,Line@" + ((length % 3) == 0 ? 2 : 1));
                    rtn.LineString = "Line@" + ((length % 3) == 0 ? 2 : 1);
                    // The double modulo is used as is: 3.45 % 2 is 1.45, giving "Bounce@2", and
                    // 3.45 % 3 is 0.45, giving "Line@1"; a whole 3 gives "Bounce@2" and "Line@2".
                    rtn.LengthString = "Bounce@" + ((length % 2) == 0 ? 1 : 2);

                    rtn.DataPointText = PointX.ToString();

                    dp = rtn;
                }
                else
                    dp = selected;
            }
            HighlightWagonsAndPitches(dp, eb);
        }

        /// <summary>
        /// Backing value for IsExtendedVisible; it can be true while the Extended panel stays
        /// hidden.
        /// </summary>
        private bool _IsExtendedVisible;
        public bool IsExtendedVisible
        {
            get { return _IsExtendedVisible; }
            set
            {
                _IsExtendedVisible = value;
                // The panel shows only when the flag is true and both ThisInstance and its TFields
                // are present.
                Extended.IsVisible = _IsExtendedVisible && (ThisInstance != null) && (ThisInstance.TFields != null);

            }
        }
    }
}
