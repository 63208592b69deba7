/*
 * Builds the tab list for a tabbed screen, where each tab pairs a child view model with a page
 * name string. The page name is empty for the match tabs. GetVideosModel opens the data access
 * layers and reads the user's store and product parameters. It then adds up to four tabs in a
 * fixed order: match scorecard, match centre, video library and exercise library, each only when
 * its check passes. Each child model gets a selection handler that pushes the next page or dialog
 * through the sender's navigation manager.
 */
using System.Collections.Generic;
using FenlaNor.AMS.App;
using AMSApp.Helpers.GameAnalysis;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using DalneTor.GameAnalysis.Metadata;
using Xamarin.Forms;
using FenlaNor.AMS.App;
using AMSApp.Helpers;
using DalneTor.GameAnalysis;

namespace AMSApp.ViewModels
{
    public class TabbedViewModel
    {
        /// <summary>
        /// Defaults to true, and the internal setter restricts changes to this assembly.
        /// </summary>
        public bool UseSafeArea { get; internal set; } = true;
        /// <summary>
        /// Item1 is the child view model and Item2 the page name. Tab order is insertion order.
        /// </summary>
        public IList<System.Tuple<object, string>> Tabs { get; set; }
        public string Title { get; set; }
        public bool TitleMatchesChild { get; set; }
        
        public event System.EventHandler CurrentPageChanged;
        /// <summary>
        /// The null-conditional invoke makes this a no-op when nothing is subscribed. The sender is
        /// this model.
        /// </summary>
        public void RaiseChanged()
        {
            CurrentPageChanged?.Invoke(this, new System.EventArgs());
        }

        /// <summary>
        /// Initialising here keeps Tabs non-null and Title empty rather than null for callers that
        /// never set them.
        /// </summary>
        public TabbedViewModel()
        {
            Title = string.Empty;
            TitleMatchesChild = true;
            Tabs = new List<System.Tuple<object, string>>();
        }

        /// <summary>
        /// The result can have zero tabs if every access check fails. The handlers capture
        /// dalContainer rather than dal, because both DAL objects are disposed when the using block
        /// ends, before any selection happens.
        /// </summary>
        public static TabbedViewModel GetVideosModel(DbAccessLayerContainer dalContainer, IAMSStrings amsStrings, IPlatformApp platformApp)
        {
            var model = new TabbedViewModel();

            using (var dal = dalContainer.OpenDAL())
            using (var gaDal = dalContainer.OpenGADataAccess())
            {
                var store = dalContainer.UserContext.GetStore();
                var productParams = AppProductParams.GetProductParams(dal, dalContainer.UserContext.Region);

                if (MenuHelper.CanAccessMatchScorecard(dal, dalContainer.UserContext.User, dalContainer.UserContext.Role, dalContainer.UserContext.RoleMembership, dalContainer.UserContext.Region, store, productParams, platformApp))
                {
                    // The cricket flag only selects the date restriction passed to the match list.
                    // It resolves IPlatformApp from Resolver rather than using the platformApp
                    // argument.
                    var showSpecialAlternating = MenuHelper.IsCricket(productParams, Resolver.Resolve<IPlatformApp>());
                    var cricketItemsModel = new SelectMatchViewModel(dalContainer, amsStrings.Matches, false, SelectMatchViewModel.GetDateRestrictionForVideoPlayback(showSpecialAlternating), false);
                    cricketItemsModel.ItemSelected += async (sender, e) =>
                    {
                        var senderModel = (SelectMatchViewModel)sender;

                        // Network availability is checked when a match is tapped, not when the tab
                        // is built. When offline, an alert is shown and the list stays in place.
                        if (Resolver.Resolve<IReachability>().IsNetworkAvailable)
                        {
                            var viewModel = new MatchScoreCardViewModel(dalContainer, e.Item.Match.MatchId);
                            await senderModel.NavigationManager.GetNavigation().PushAsync(viewModel);
                        }
                        else
                        {
                            await senderModel.NavigationManager.GetDialog().DisplayAlert(amsStrings.NoNetworkConnection, amsStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork, amsStrings.OK);
                        }
                    };

                    model.Tabs.Add(System.Tuple.Create<object, string>(cricketItemsModel, string.Empty));
                }

                if (MenuHelper.CanAccessMatchCentre(dal, dalContainer.UserContext.User, dalContainer.UserContext.Role, dalContainer.UserContext.RoleMembership, dalContainer.UserContext.Region, store, productParams, platformApp))
                {
                    // Only Match and Group add a tab here; any other entity
                    // type leaves the match centre without a tab even when access is granted.
                    if (store.MatchCenterConversationSelectionEntityType == (int)ConversationEntityType.Match)
                    {
                        var showSpecialAlternating = MenuHelper.IsCricket(productParams, Resolver.Resolve<IPlatformApp>());
                        // This is the same match list as the scorecard tab but with an extra
                        // trailing true argument, and selection opens the match centre instead.
                        var cricketItemsModel = new SelectMatchViewModel(dalContainer, amsStrings.Matches, false, SelectMatchViewModel.GetDateRestrictionForVideoPlayback(showSpecialAlternating), false, true);

                        cricketItemsModel.ItemSelected += async (sender, e) =>
                        {
                            var senderModel = (SelectMatchViewModel)sender;
                            // Wraps the single selected match in a one-element array for
                            // OpenMatchCenter.
                            await PersonNotificationsViewModel.OpenMatchCenter(dalContainer, new Match[] { e.Item.Match}, senderModel.NavigationManager, activeTabIndex: 28, platformApp: platformApp);
                        };

                        model.Tabs.Add(System.Tuple.Create<object, string>(cricketItemsModel, string.Empty));
                    }
                    else if (store.MatchCenterConversationSelectionEntityType == (int)ConversationEntityType.Group)
                    {
                        var conversationsItemsModel = new ConversationListViewModel(dalContainer, ConversationEntityType.Group);
                        model.Tabs.Add(System.Tuple.Create<object, string>(conversationsItemsModel, string.Empty));
                    }
                }

                // Both the store permission and platform support are required. Either alone adds
                // no tab.
                if (store.AssetId_App_CanViewVideoLibrary == true && platformApp.SupportsExerciseVideoLibrary)
                {
                    var exerciseVideosModel = new SelectExerciseViewModel(dalContainer, VideoType.VideoLibrary);

                    exerciseVideosModel.OnItemSelected += async (sender, e) =>
                    {
                        var senderModel = (SelectExerciseViewModel)sender;

                        // The library item page is built from the exercise ID alone, with no
                        // dalContainer.
                        var viewModel = new VideoLibraryItemViewModel(e.Item.ExerciseId);
                        await senderModel.NavigationManager.GetNavigation().PushAsync(viewModel);
                    };

                    model.Tabs.Add(System.Tuple.Create<object, string>(exerciseVideosModel, "SelectVideoLibraryItemPage"));
                }                

                if (MenuHelper.IsExerciseLibraryOnMenu(store, platformApp))
                {
                    var exerciseModel = new SelectExerciseViewModel(dalContainer, VideoType.ExerciseLibrary);

                    exerciseModel.OnItemSelected += async (sender, e) =>
                    {
                        var senderModel = (SelectExerciseViewModel)sender;

                        // The exercise page receives the result of Clone rather than the selected
                        // list item itself.
                        var viewModel = new ExerciseViewModel(dalContainer, e.Item.Clone());
                        await senderModel.NavigationManager.GetNavigation().PushAsync(viewModel);
                    };

                    // This tab uses the same SelectExerciseViewModel type as the video library
                    // tab, told apart only by VideoType and page name.
                    model.Tabs.Add(System.Tuple.Create<object, string>(exerciseModel, "SelectExercisePage"));
                }
            }

            return model;
        }
    }
}
