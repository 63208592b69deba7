/*
 * Keeps the people grid tall enough to show every item: each change to its width recomputes how
 * many fixed-width items fit in a row, and the height request is set from the resulting row count.
 */
using AMSApp.Renderers;
using System;
using System.ComponentModel;
using System.Linq;
using FenlaNor.AMS.AMSData;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AMSApp.Views
{
	using ViewModels;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SCExercisePage : FPContentPage
	{
		public SCExercisePage(ExerciseViewModel model)
		{
            InitializeComponent();
			BuildLayout();
			PeopleCollectionView.PropertyChanged += PeopleCollectionView_PropertyChanged;
			BindingContext = model;
		}

		private void PeopleCollectionView_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == Grid.WidthProperty.PropertyName)
			{
				UpdatePeopleCollectionViewSizing();
			}
		}

		private void UpdatePeopleCollectionViewSizing()
		{
			if (PeopleCollectionView.Width > 0)
			{
				// Whole items per row; e.g. width 400, spacing 10 and padding 5+5 gives
				// (400-20)/110 ≈ 3.45, so 3.
				double itemsPerRow = Math.Floor((PeopleCollectionView.Width - (PeopleCollectionView.ColumnSpacing + PeopleCollectionView.Padding.Left + PeopleCollectionView.Padding.Right)) / (PeopleCollectionView.ItemWidth + PeopleCollectionView.ColumnSpacing));
				double itemHeight = PeopleCollectionView.ItemHeight + PeopleCollectionView.RowSpacing;
				// 7 items at 3 per row is 3 rows, each item height plus spacing, plus one more
				// spacing.
				double height = Math.Ceiling(PeopleCollectionView.ItemsSource.Cast<object>().Count() / itemsPerRow) * itemHeight + PeopleCollectionView.RowSpacing;
				// When the grid is narrower than one item, items per row is 0 and the division
				// gives infinity, so the height is left as it was.
				if (!double.IsInfinity(height))
				{
					PeopleCollectionView.HeightRequest = height;
				}
			}
		}
	}
}
