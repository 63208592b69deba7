/*
 * A horizontal row of a title button and a clear button that picks one video by id. Tapping the
 * title button pushes a modal selection page bound to the picker's own SelectExerciseViewModel.
 * When that model raises OnItemSelected, the picker stores the item's id, raises VideoChanged and
 * pops the modal. The clear button resets the id to FP.UnknownId and also raises VideoChanged.
 * Setting VideoLibraryId directly only refreshes the button text and raises no event.
 */
using System;
using System.Linq;
using AMSApp.Helpers;
using AMSApp.ViewModels;
using AMSApp.Views;
using DalneTor.Core;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Forms;
using Xamarin.Forms;

namespace AMSApp.Renderers
{
	public class VideoPicker : StackLayout
	{
		public VideoPicker ()
		{
			Orientation = StackOrientation.Horizontal;
			Spacing = 0;
			MainButton = new FPButtonView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				BackgroundColor = Color.Transparent,
			};
			ClearButton = new ImageButton
			{
				HorizontalOptions = LayoutOptions.End,
				Source = "quickaction_icon_stop.png",
				BackgroundColor = Color.Transparent,
			};

			var strings = Resolver.Resolve<IAMSStrings>();

			// One model instance is made per picker and becomes the BindingContext of every
			// selection page this picker opens.
			Model = new SelectExerciseViewModel (AppHelper.FPCurrent.DALContainer, (VideoType)200);
			Model.OnItemSelected += new SelectExerciseViewModel.OnItemSelectedEventHandler (Model_SelectedVideoItemChanged);
			Model.BackButtonText = strings.Back;

			Children.Add (MainButton);
			Children.Add (ClearButton);
			BackgroundColor = Color.Transparent;

			MainButton.Command = new Command (async () =>
			{
				var page = new SelectVideoLibraryItemPage
				{
					BindingContext = Model
				};
				// A new NavigationManager is attached on each tap, so the model navigates relative
				// to the page just created.
				Model.NavigationManager = new NavigationManager (page);
				await Navigation.PushModalAsync (new FPNavigationPage (page));
			});

			ClearButton.Command = new Command (() =>
			{
				VideoLibraryId = FP.UnknownId;
				VideoChanged?.Invoke(this, new EventArgs());
			});

			// Set through the property rather than the field, so the title button also starts with
			// empty text.
			VideoLibraryId = FP.UnknownId;
		}

		public void FilterByPersonIdsIfVideosExist(System.Collections.Generic.IList<int> personIds)
		{
		  Model.FilterByPersonIds(personIds);
		  // The retry uses an empty id list, so it runs whenever no item matches the given ids.
		  if (Model.Items.Count == 0)
     {
		    // if we are empty, we clear it
       Model.FilterByPersonIds(new System.Collections.Generic.List<int>());
     }

		}
		
		private void UpdateVideoText(int videoId)
		{
			var video = Model.AllExercises.FirstOrDefault (x => x.ExerciseId == videoId);

			if (video == null)
			{
				MainButton.Text = string.Empty;
				return;
			}

			MainButton.Text = video.Title;
		}

		private async void Model_SelectedVideoItemChanged(object sender, TypedEventArgs<FenlaNor.AMS.Metadata.SCExercise> e)
		{
			// The setter updates the title first, so VideoChanged handlers already see the new id
			// and its text; the modal is popped only after they run.
			VideoLibraryId = e.Item.ExerciseId;

			VideoChanged?.Invoke(this, new EventArgs());

			await Navigation.PopModalAsync();
		}

		#region Properties

		private int _videoLibraryId;

		public int VideoLibraryId
		{
			get
			{
				return _videoLibraryId;
			}
			set
			{
				_videoLibraryId = value;

				// UnknownId skips the lookup; an id that is missing from AllExercises also ends
				// with empty text in UpdateVideoText.
				if (_videoLibraryId == FP.UnknownId)
				{
					MainButton.Text = String.Empty;
				}
				else
				{
					UpdateVideoText (_videoLibraryId);
				}
			}
		}

		public ImageButton ClearButton { get; set; }

		public FPButtonView MainButton { get; set; }

		public SelectExerciseViewModel Model { get; set; }

		#endregion

		#region Events

		public delegate void VideoChangedEventHandler(object sender, EventArgs e);
		public event VideoChangedEventHandler VideoChanged;

		#endregion
	}
}
