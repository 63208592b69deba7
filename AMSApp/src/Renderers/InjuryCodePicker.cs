/*
 * Lays out a searchable picker beside a button and lets the user pick its value through a modal
 * injury code page instead. A click creates a fresh view model from InjuryCodes, BodyRegions and
 * InjuryCategories, which should be set beforehand, and pushes its page. The Model and
 * InjuryCodePage fields are then read by the state handler. When the model reports a chosen code,
 * the matching picker item is selected; page-state changes rearrange the page's control stacks.
 */
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.Xamarin.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using AMSApp.Helpers;
using AMSApp.ViewModels;
using AMSApp.Views;

namespace AMSApp.Renderers
{
    public class InjuryCodePicker : Border
    {
        public FenlaNor.AMS.Xamarin.Forms.FPButtonView Button { get; set; }
        public FPPickerView Picker { get; set; }
        public IList<InjuryCode> InjuryCodes { get; set; }
        public Code[] BodyRegions { get; set; }
        public Code[] InjuryCategories { get; set; }
        public InjuryCodeViewModel Model { get; set; }
        public InjuryCodePage InjuryCodePage { get; set; }
        public InjuryCodePicker()
        {
            Picker = new FPPickerView
            {
                Searchable = true
            };
            // The button beside the picker opens the injury code page, whose choice selects the picker's item.
            Button = new FenlaNor.AMS.Xamarin.Forms.FPButtonView { Text = Resolver.Resolve<IAMSStrings>().Injury };
            Button.Clicked += Button_Clicked;
            // The first column takes the remaining width by default, and the Auto column is only
            // as wide as the button.
            var grid = new Grid { ColumnDefinitions = { new ColumnDefinition(), new ColumnDefinition { Width = GridLength.Auto } } };
            grid.Children.Add(Picker, 0, 0);
            grid.Children.Add(Button, 1, 0);
            Content = grid;
        }

        private Command _pickerButtonClickedCommand;
        public Command PickerButtonClickedCommand
        {
            get
            {
                // The command is created on the first read and reused after that, so bindings
                // always see the same instance.
                _pickerButtonClickedCommand = _pickerButtonClickedCommand ?? new Command(PickerButtonClicked);
                return _pickerButtonClickedCommand;
            }
        }

        private async void Image_TappedAsync(object sender, System.EventArgs e)
        {
            // A new model and page are built on every tap with an unknown consultation type and
            // unknown ids, so no state carries over from an earlier visit.
            var model = new InjuryCodeViewModel(ConsultationMedicalType.Unknown, FP.UnknownId, FP.UnknownId, InjuryCodes, this.BodyRegions, this.InjuryCategories);
            var page = new InjuryCodePage(model);
            model.NavigationManager = new NavigationManager(page);
            model.ValueSelected += InjuryCodeViewModel_ValueSelected;
            model.InjuryPageStateChanged += InjuryCodeViewModel_InjuryPageStateChanged;
            // These fields are replaced before the push because the state handler reads them when
            // the page raises its events.
            InjuryCodePage = page;
            Model = model;
            await FPNavigationFactory.Get(AppHelper.FPCurrent.GetCurrentPage().Navigation).PushModalFormSheetAsync(page);
        }

        /// <summary>
        /// This does the same work as the tap and command handlers, so a change to how the page is
        /// opened belongs in all three.
        /// </summary>
        private async void Button_Clicked(object sender, System.EventArgs e)
        {
            var model = new InjuryCodeViewModel(ConsultationMedicalType.Unknown, FP.UnknownId, FP.UnknownId, InjuryCodes, this.BodyRegions, this.InjuryCategories);
            var page = new InjuryCodePage(model);
            model.NavigationManager = new NavigationManager(page);
            model.ValueSelected += InjuryCodeViewModel_ValueSelected;
            model.InjuryPageStateChanged += InjuryCodeViewModel_InjuryPageStateChanged;
            InjuryCodePage = page;
            Model = model;
            await FPNavigationFactory.Get(AppHelper.FPCurrent.GetCurrentPage().Navigation).PushModalFormSheetAsync(page);
        }

        private async void PickerButtonClicked(object check)
        {
            var model = new InjuryCodeViewModel(ConsultationMedicalType.Unknown, FP.UnknownId, FP.UnknownId, InjuryCodes, this.BodyRegions, this.InjuryCategories);
            var page = new InjuryCodePage(model);
            model.NavigationManager = new NavigationManager(page);

            model.ValueSelected += InjuryCodeViewModel_ValueSelected;
            model.InjuryPageStateChanged += InjuryCodeViewModel_InjuryPageStateChanged;
            InjuryCodePage = page;
            Model = model;
            // The modal is pushed on the navigation of whatever page is current at click time, not
            // on a page stored here.
            await FPNavigationFactory.Get(AppHelper.FPCurrent.GetCurrentPage().Navigation).PushModalFormSheetAsync(page);
        }

        /// <summary>
        /// In the Initial state, both stacks lie horizontally across two grid columns. In the
        /// category and medical-area states, they stack vertically in one column. Any other state
        /// leaves the layout as it was.
        /// </summary>
        private void InjuryCodeViewModel_InjuryPageStateChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Model.InjuryPageState == InjuryCodePageState.Initial)
            {
                InjuryCodePage.ControlsStackLayout.Orientation = StackOrientation.Horizontal;
                Grid.SetColumnSpan(InjuryCodePage.ControlsStackLayout, 2);
                InjuryCodePage.MedicalControlStackLayout.Orientation = StackOrientation.Horizontal;
                InjuryCodePage.MedicalControlStackLayout.HorizontalOptions = LayoutOptions.Center;
                Grid.SetColumnSpan(InjuryCodePage.MedicalControlStackLayout, 2);
            }
            else if (Model.InjuryPageState == InjuryCodePageState.SelectCategory || Model.InjuryPageState == InjuryCodePageState.SelectMedicalArea)
            {
                InjuryCodePage.ControlsStackLayout.Orientation = StackOrientation.Vertical;
                Grid.SetColumnSpan(InjuryCodePage.ControlsStackLayout, 1);
                InjuryCodePage.MedicalControlStackLayout.Orientation = StackOrientation.Vertical;
                InjuryCodePage.MedicalControlStackLayout.VerticalOptions = LayoutOptions.Center;
                InjuryCodePage.MedicalControlStackLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;
                Grid.SetColumnSpan(InjuryCodePage.MedicalControlStackLayout, 1);
            }
        }

        /// <summary>
        /// Only injuryCode is matched against the items, so the laterality does not affect the
        /// selection.
        /// </summary>
        private void InjuryCodeViewModel_ValueSelected(int injuryCode, int injuryCodeLaterality)
        {


            // Each item is cast to ListControlValue, so ItemsSource must be non-null and hold only
            // that type. The first item with an equal Value wins. If there is no match, the
            // current selection stays.
            foreach (ListControlValue p in this.Picker.ItemsSource)
            {
                if (p.Value == injuryCode)
                {
                    this.Picker.SelectedItem = p;
                    break;
                }
            }


        }
    }
}
