/*
 * Shows a medical list whose time window is picked on a tab strip. SetCoachPageList restores the
 * saved tab from an app parameter, and OnTabStripSelectionChanged handles later tab changes. Both
 * call ShowCoachCommentList, which maps the tab index to a MedicalIconMode. It then loads the icon
 * items and legend for that mode and binds them into the items view on the slide panel.
 */
using System;
using System.Collections.Generic;
using AMSApp.Renderers;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess.Classes;
using FenlaNor.AMS.Metadata.Model;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AMSApp.Views
{
    public partial class MedicalLayoutPage : FPContentPage
    {
        /// <summary>
        /// Created by ShowCoachCommentList and reused for as long as the slide panel shows this
        /// view type.
        /// </summary>
        private MedicalObservationItemsView _mainView;

        public MedicalLayoutPage()
        {
            InitializeComponent();
            SetLabelTitle("Medical Injuries and Illnesses");
        }

        protected override void SetCoachPageList()
        {
            // The saved FromTime value is used directly as a tab index, so the tab order must
            // match the FromTimings values.
            _tabStrip.SelectedIndex = (int)GetAppParam(AppParam.FromTime);
            ShowCoachCommentList(_tabStrip.SelectedIndex);
        }

        protected override bool ProcessDAMessagingCenter(object message)
        {
            // Returns false for every message.
            return false;
        }

        protected override void OnTabStripSelectionChanged(object sender, DevExpress.XamarinForms.Navigation.SelectionEventArgs args)
        {
            base.OnTabStripSelectionChanged(sender, args);
            // Runs after the base handler, using the newly selected index.
            ShowCoachCommentList(args.NewIndex);
        }

        private void ShowCoachCommentList(int selectedIndex)
        {
            var view = SlidePanel.MainView;
            // The view and its menu are built only when the panel shows some other view, so later
            // tab changes reuse them.
            if (!(view is MedicalObservationItemsView))
            {
                view = _mainView = new MedicalObservationItemsView();
                SlidePanel.MainView = view;
                SlidePanel.Menu = new CommonSettingsMenu(SlidePanel, _mainView);
            }
            switch (selectedIndex)
            {
                case (int)FromTimings.All:
                    _mainView.Mode = MedicalIconMode.All;
                    break;
                case (int)FromTimings.Last2:
                    _mainView.Mode = MedicalIconMode.Last2Matches;
                    break;
                case (int)FromTimings.Last5:
                    _mainView.Mode = MedicalIconMode.Last5Matches;
                    break;
                // An unknown index leaves Mode as it was, so the list reloads for the previous
                // mode.
                default:
                    break;
            }
            // The items and the legend are both fetched for the mode that was just set.
            IEnumerable<IListItem> iconItems = AMSApp.DependencyServiceWrappers.GetWindowMedicalIconList(_mainView.Mode);
            View legendView = AMSApp.DependencyServiceWrappers.GetWindowMedicalLegendView(_mainView.Mode);
            AdditionalListHeader = legendView;
            CollectionView collectionView = _mainView.CollectionView;
            collectionView.ItemTemplate = CreateIconItemTemplate();
            // Each call binds a new view model, replacing the previous items source.
            collectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding(nameof(LibraryItemsViewModel.LibraryItems),
                source: new LibraryItemsViewModel(iconItems)));
            // A display height of 1600 gives 1400, while a height of 1000 gives 800 and the
            // minimum of 1000 applies instead.
            collectionView.HeightRequest = Math.Max(DeviceInfo.DisplayInfo.Height - 200, 1000);
        }

        private static DataTemplate CreateIconItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var itemView = new ContentView();
                // Binding to "." passes the whole item down, so the labels can bind to its Text
                // and Description.
                itemView.SetBinding(BindableObject.BindingContextProperty, ".");

                var textLabel = new Label();
                textLabel.SetBinding(Label.TextProperty, nameof(IListItemBase.Text));

                var descriptionLabel = new Label();
                descriptionLabel.SetBinding(Label.TextProperty, nameof(IListItemBase.Description));

                itemView.Content = new StackLayout
                {
                    Children = { textLabel, descriptionLabel }
                };
                return itemView;
            });
        }
    }
}
