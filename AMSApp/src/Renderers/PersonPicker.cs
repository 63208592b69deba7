/*
 * Shows the chosen person's name on a full-width button with a clear icon beside it, and lets the
 * user pick one person on a modal selection page. Tapping the main button shows a page for the
 * SelectPersonViewModel held in Model. When Model reports a selection, the picker stores the id,
 * raises PersonChanged and closes the modal. The clear icon resets the id to FP.UnknownId and also
 * raises PersonChanged, so listeners hear of both kinds of change.
 */
using System;
using System.Linq;
using AMSApp.Helpers;
using AMSApp.ViewModels;
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
	public class PersonPicker : StackLayout
	{
		private int _personId;

		public event PersonChangedEventHandler PersonChanged;

		public delegate void PersonChangedEventHandler(object sender, EventArgs e);

		public int PersonId
		{
			get => _personId;
			set
			{
				_personId = value;
                
				// The unknown id shows an empty button and skips the lookup in Model.
				if (_personId == FP.UnknownId) // unknown person item
				{
					MainButton.Text = string.Empty;
                    return;
                }
				UpdatePersonText(_personId);
			}
		}

		/// <summary>
		/// Looks for the item whose Value equals the id among all of Model's person items. An id
		/// with no match shows as "Unknown (id)", for example "Unknown (42)", instead of clearing
		/// the text.
		/// </summary>
		private void UpdatePersonText(int personId)
		{
			var item = Model.AllPersonItems.FirstOrDefault(x => x.Value == personId);
			if (item == null)
				MainButton.Text = $"Unknown ({personId})";
			else
				MainButton.Text = PersonHelper.GetName(item.Person);
		}

		public ImageButton ClearButton { get; set; }

		public FPButtonView MainButton { get; set; }

		public SelectPersonViewModel Model { get; set; }
        

		public PersonPicker()
		{
			Orientation = StackOrientation.Horizontal;
			Spacing = 0;
            
            
			Children.Add(MainButton = new FPButtonView { HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, BackgroundColor = Color.Transparent });
			Children.Add(ClearButton = new ImageButton { HorizontalOptions = LayoutOptions.End, Source = "quickaction_icon_stop.png", BackgroundColor = Color.Transparent});
			BackgroundColor = Color.Transparent;

			var strings = Resolver.Resolve<IAMSStrings>();
			Model = new SelectPersonViewModel(AppHelper.FPCurrent.DALContainer , new SelectPersonParams()
			{
				Title = strings.Select + " " + strings.User,
				AllowedShowModes = new[] { AssessmentDefaultShowMode.All },
				AllowSingleSelect = true,
				FilterOptions = new PersonFilterOptions() { ShowMode = AssessmentDefaultShowMode.All },
				AllowMultiSelect = false,
				IsMultiSelectEnabled = false,
				SelectedPersonIds = _personId == FP.UnknownId ? new System.Collections.Generic.List<int>() : new System.Collections.Generic.List<int>() { _personId }
			});

			// important: set modal true to load only in memory
			Model.IsModal = true;
			Model.BackButtonText = strings.Back;
            

			Model.SelectedPersonItemChanged += Model_SelectedPersonItemChanged;
            
			// Each tap gets the page for Model again, gives Model a NavigationManager for that
			// page, and shows it modally inside an FPNavigationPage from the nearest ancestor
			// Page.
			MainButton.Command = new Command(async () =>
			{
				var parentPage = this.GetAncestor<Page>();
				var nextPage = await NavigationHelperMappings.Instance.GetPage(Model);
				Model.NavigationManager = new NavigationManager(nextPage);
				await parentPage.Navigation.PushModalAsync(new FPNavigationPage(nextPage));
			});

			ClearButton.Command = new Command(() =>
			{
				PersonId = FP.UnknownId;
				PersonChanged?.Invoke(this, new EventArgs());
			});

			// This must come after MainButton is created, because the setter writes the button's
			// text; the picker starts empty.
			PersonId = FP.UnknownId;
		}

		private async void Model_SelectedPersonItemChanged(object sender, TypedEventArgs<System.Collections.Generic.IList<int>> e)
		{
			// Any selection other than exactly one id, including no selection, becomes
			// FP.UnknownId.
			PersonId = e.Item.Count == 1 ? e.Item[0] : FP.UnknownId;
            PersonChanged?.Invoke(this, new EventArgs());
			// Closes the modal page that the main button's command pushed.
			await this.GetAncestor<Page>().Navigation.PopModalAsync();
		}
	}
}
