/*
 * Builds the visual row used for each playlist entry on the video viewer page and converts integer
 * ARGB colours into Xamarin colours. The template factory creates fresh controls for every row and
 * binds them to the row's properties: description, formatted time, colours and loading state.
 * Colour bindings pass through a shared converter instance that unpacks a 32-bit ARGB integer into
 * a Color and can pack it back.
 */
using AMSApp.Builders;
using AMSApp.Builders.GameAnalysis;
using AMSApp.Helpers;
using AMSApp.Renderers;
using AMSApp.Resources;
using DalneTor;
using DalneTor.Controls;
using DalneTor.Controls.Commands;
using DalneTor.Controls.GameAnalysis;
using DalneTor.Controls.Services;
using DalneTor.Data;
using DalneTor.Data.GameAnalysis;
using DalneTor.Data.GameAnalysis.Specialized;
using FenlaNor;
using FenlaNor.AMS.Xamarin.Forms;
using FenlaNor.Download;
using FenlaNor.ViewModels;
using FenlaNor.ViewModels.Playlists;
using FenlaNor.Xamarin;
using FenlaNor.Xamarin.Controls;
using FenlaNor.Xamarin.Controls.Custom;
using FenlaNor.Xamarin.Controls.GameAnalysis;
using FenlaNor.Xamarin.Controls.GameAnalysis.Data;
using FenlaNor.Xamarin.ViewModels;
using FenlaNor.Xamarin.ViewModels.GameAnalysis;
using FenlaNor.Xamarin.ViewModels.Playlists;
using FPPlaylist.Xamarin;
using Newtonsoft.Json;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using SkiaSharp.Views.Forms;
using System;
using System.Globalization;
using System.Web;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static AMSApp.Views.NewFavoriteCategoryView;
using static DalneTor.Controls.GameAnalysis.GameAnalysisDataMode;
using static DalneTor.Controls.GameAnalysis.GeneralEnum;
using static FenlaNor.Xamarin.Controls.GameAnalysis.GeneralEnum;
using DalneTor.Drawing.Extensions;
using DalneTor.Metadata;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Data;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.ReportEngine;
using FenlaNor.Central.Sync;
using FenlaNor.ViewModels.Playlists.Helpers;
using FenlaNor.Xamarin.Controls.GameAnalysis.Mappings;
using FenlaNor.Xamarin.Loaders;
using FenlaNor.Xamarin.ViewModels.Playlists;
using FPPlaylist.BaseChartNote;
using FPPlaylist.BaseChartNote.Models;
using FPPlaylist.BaseChartNote.ViewModels;
using FPPlaylist.Cricket;
using FPPlaylist.Xamarin.Controls;
using FPPlaylist.Xamarin.Renderer;
using Device = Xamarin.Forms.Device;
using DalneTor.Controls.GameAnalysis.Models;
using FenlaNor.Xamarin.Controls.GameAnalysis.Layout;
using FenlaNor.AMS.Xamarin.Forms.CustomViews;
using AMSApp.ModelViews;

namespace AMSApp.Views 
{
    public partial class GameAnalysisVideoViewerPage : FPContentPage
    {
        private DataTemplate CreatePlaylistRowTemplate()
        {
            // The factory runs once for each row the list creates, so no control is shared between
            // rows, and each row's binding context is its own item.
            return new DataTemplate(() =>
            {
                var descriptionEntry = new Entry();
                // The two-way binding writes text the user types straight back into the row's
                // Description.
                descriptionEntry.SetBinding(Entry.TextProperty, nameof(AppPlaylistRow.Description), BindingMode.TwoWay);
                descriptionEntry.SetBinding(Entry.TextColorProperty, nameof(AppPlaylistRow.ForegroundColor), converter: ArgbToColorConverter.Instance);

                var timeLabel = new Label();
                timeLabel.SetBinding(Label.TextProperty, nameof(AppPlaylistRow.FormattedTime));
                timeLabel.SetBinding(Label.TextColorProperty, nameof(AppPlaylistRow.DetailForegroundColor), converter: ArgbToColorConverter.Instance);

                var loadingIndicator = new ActivityIndicator();
                loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(AppPlaylistRow.IsLoading));
                loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(AppPlaylistRow.IsLoading));

                // The description column takes all remaining width, while the time and loading
                // columns take only what their content needs.
                var rowGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                // The child-add overload takes the column first, then the row, so all three views
                // share row 0.
                rowGrid.Children.Add(descriptionEntry, 0, 0);
                rowGrid.Children.Add(timeLabel, 1, 0);
                rowGrid.Children.Add(loadingIndicator, 2, 0);
                return rowGrid;
            });
        }

        /// <summary>
        /// A single stateless instance is enough, so bindings reuse Instance rather than allocating
        /// a converter each time.
        /// </summary>
        private sealed class ArgbToColorConverter : IValueConverter
        {
            public static readonly ArgbToColorConverter Instance = new ArgbToColorConverter();

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // The unchecked cast keeps the bit pattern of negative ints. For example,
                // -16776961 becomes 0xFF0000FF, which is opaque blue. Any value that is not an int
                // falls back to Color.Default.
                return value is int argb ? Color.FromUint(unchecked((uint)argb)) : Color.Default;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Each channel, from 0 to 1, is scaled to 0–255, truncated and shifted into place,
                // alpha to bits 24–31 and blue to 0–7. For example, opaque red packs to
                // 0xFFFF0000, read as the negative int -65536. Any value that is not a Color gives
                // 0.
                return value is Color color ? (object)unchecked((int)(((uint)(color.A * 255) << 24) | ((uint)(color.R * 255) << 16) | ((uint)(color.G * 255) << 8) | (uint)(color.B * 255))) : 0;
            }
        }
    }
}
