/*
 * Shows the chosen match's description in a bordered label, next to a button that opens a modal
 * page for picking a match. The picker owns a SelectMatchViewModel whose items drive the label:
 * setting MatchId looks up that match among the model's items. The label is refreshed again when
 * the model reports HasItems, since the items may load after the id is set. Choosing an item on
 * the modal page stores its id, raises MatchChanged and closes the modal.
 */
namespace AMSApp.Renderers
{
    using AMSApp.Extensions;
    using AMSApp.Helpers;
    using AMSApp.Helpers.GameAnalysis;
    using AMSApp.ViewModels;
    using AMSApp.Views;
    using DalneTor.Core;
    using FenlaNor.AMS.App;
    using FenlaNor.AMS.AMSData;
    using FenlaNor.AMS.Xamarin.Forms;
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    public class MatchPicker : StackLayout
    {
        public delegate void MatchChangedEventHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised only when the user picks a match on the modal page, not when MatchId is assigned
        /// in code.
        /// </summary>
        public event MatchChangedEventHandler? MatchChanged;

        private int _matchId;

        public int MatchId
        {
            get
            {
                return _matchId;
            }

            set
            {
                _matchId = value;

                // The unknown id clears the label without searching the model's items.
                if (_matchId == FP.UnknownId)
                {
                    Label.Text = string.Empty;
                    return;
                }

                UpdateMatchText(_matchId);
            }
        }

        private void UpdateMatchText(int value)
        {
            var item = Model.Items.FirstOrDefault(x => x.Match.MatchId == value);

            // If no loaded item carries this id, for example because the items have not arrived
            // yet, the label stays empty until the HasItems handler retries.
            if (item == null)
            {
                Label.Text = string.Empty;
                return;
            }

            Label.Text = CommonAMSData.FormatMatchDescriptionAMS(item.Match, item.ClubAName, item.ClubBName, item.IsCricket);
        }

        public SelectMatchViewModel? Model { get; set; }

        public FPButtonView Button { get; set; }

        public ExtendedLabel Label { get; set; }

        public MatchPicker()
        {
            var dalContainer = AppHelper.FPCurrent.DALContainer;
            var amsStrings = Resolver.Resolve<IAMSStrings>();

            Orientation = StackOrientation.Horizontal;
            Spacing = 0;

            Label = new ExtendedLabel { HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center };

            var bdr = new Border
            {
                Content = Label,
                BorderColor = Color.Black,
                BorderThickness = new Thickness(1),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(6, 0),
            };

            Children.Add(bdr);

            Children.Add(Button = new FPButtonView
            {
                Text = amsStrings.Match,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.Center,
                CornerRadius = 0,
                BackgroundColor = Color.LightGray,
                Padding = new Thickness(6, 0),
                BorderColor = Color.Black,
                BorderWidth = 1
            });

            Model = new SelectMatchViewModel(dalContainer, amsStrings.Matches, false, FP.UnknownDate, false, true);
            Model.PropertyChanged += Model_PropertyChanged;
            Model.ItemSelected += ItemSelected;

            // Each press builds a new page bound to the same model, so loaded items carry over
            // between openings.
            Button.Command = new Command(async () => 
            {
                var nextPage = new SelectMatchPage { BindingContext = Model };
                Model.NavigationManager = new NavigationManager(nextPage);
                await Navigation.PushModalAsync(new FPNavigationPage(nextPage));
            });

            // Starts with an empty label through the setter's unknown-id branch.
            MatchId = FP.UnknownId;
        }

        private void Model_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasItems")
            {
                UpdateMatchText(MatchId);
            }
        }

        private async Task ItemSelected(object sender, TypedEventArgs<MatchItem> e)
        {
            // Sets the field rather than MatchId and then refreshes the label directly, so the new
            // text is shown before listeners are notified.
            _matchId = e.Item.Match.MatchId;
            UpdateMatchText(_matchId);
            MatchChanged?.Invoke(this, new EventArgs());

            // Pops the modal pushed by the button command, returning to the page that holds the
            // picker.
            await Navigation.PopModalAsync();
        }
    }
}
