/*
 * Wraps a ReportViewModel as a home-page tile whose colours and corner radius come from site
 * parameters and whose list value is the block's row index. Disposing the tile also disposes the
 * wrapped model.
 */
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using AMSApp.ViewModels;
using FenlaNor.AMS.Layouts;
using System;
using FenlaNor.AMS.AMSData;

namespace AMSApp.Helpers
{
    public class ReportItemViewModel : ListControlValue, IDisposable, ITileListItem, ISupportCorners
    {
        public int CornerRadius { get; set; }

        public ConfigurableHomePageBlockSettings Settings;

        ReportViewModel _model;
        public ReportViewModel Model
        {
            get => _model;
            // Assigning raises the change notification every time, even when the same instance is
            // set again.
            set { _model = value; OnPropertyChanged(nameof(Model)); }
        }

        public ReportItemViewModel(ConfigurableHomePageBlockSettings settings, string name, string imageUrl, SiteParametersContext store, ReportViewModel model)
        {
            CornerRadius = store.AppTileCornerRadius;

            BackgroundColorArgb = store.AppTileBackgroundColor;
            // Selected colours are the normal ones swapped: a selected tile uses the text colour
            // as its background and the background colour as its text.
            SelectedBackgroundColorArgb = store.AppTileTextColor;
            SelectedForegroundColorArgb = store.AppTileBackgroundColor;
            ForegroundColorArgb = store.AppTileTextColor;

            this.Settings = settings;
            Text = name;
            ImageUrl = imageUrl;
            Model = model;
            // The value comes from the settings' row index, so both settings and store must be
            // non-null for construction to succeed.
            base.Value = settings.RowIndex;
        }

        public void Dispose()
        {
            Model?.Dispose();
        }
    }
}
