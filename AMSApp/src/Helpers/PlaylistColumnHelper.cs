/*
 * Builds the playlist columns for a product and keeps them for the life of the process.
 * AllPlaylistColumns builds them on its first call through InitializePlaylistColumns. That method
 * picks a column-width denominator and outcome-field flags from the product number, then passes
 * them to PlaylistColumns.LoadPlaylistColumns. It then runs LoadPlaylistColumnUserPrefs on the
 * array before the array is wrapped read-only and cached.
 */
using System.Collections.ObjectModel;
using DalneTor.GameAnalysis;
using DalneTor.Playlist;
using DalneTor.Playlist.NonCricket;

namespace AMSApp.Helpers
{
    public static class PlaylistColumnHelper
    {
        private static ReadOnlyCollection<PlaylistColumn> _allPlaylistColumns;

        /// <summary>
        /// Products that are not listed keep a zero denominator and no extra outcome fields.
        /// </summary>
        private static PlaylistColumn[] InitializePlaylistColumns(ProductParams productParams)
        {
            int colWidthDenominator = 0;
            bool hideStatusInformationSummaryColumn = false;
            bool includeOutcomeFieldLineBeatBat = false;
            // An empty array, so no product passes custom column names.
            string[] customPlaylistColumnNames = new string[0];

            bool includeOutcomeFieldSetWinner = false;
            bool includeOutcomeFieldMarginWinner = false;
            bool includeOutcomeFieldShotRun = false;
            bool includeOutcomeFieldSecondSpinOff = false;
            bool includeOutcomeFieldExtraType = false;
            bool includeOutcomeFieldRun = false;

            // For example, Cricket gives a denominator of 4 with the margin-winner and shot-run
            // fields. Tennis gives 5 with only the set-winner field. Every other flag stays false
            // for both.
            switch (productParams.ProductNumber)
            {
                case ProductNumber.Cricket:
                    colWidthDenominator = 4;

                    includeOutcomeFieldMarginWinner = true;
                    includeOutcomeFieldShotRun = true;
                    break;

                case ProductNumber.Tennis:
                    colWidthDenominator = 5;

                    includeOutcomeFieldSetWinner = true;
                    break;
            }

            // Distance is always labelled in metres, whatever the product.
            var playlistColumns = PlaylistColumns.LoadPlaylistColumns(
                productParams,
                colWidthDenominator,
                hideStatusInformationSummaryColumn,
                "Metres", "m",
                includeOutcomeFieldLineBeatBat,
                includeOutcomeFieldSetWinner,
                includeOutcomeFieldMarginWinner,
                includeOutcomeFieldShotRun,
                includeOutcomeFieldSecondSpinOff,
                includeOutcomeFieldExtraType,
                customPlaylistColumnNames,
                includeOutcomeFieldRun);

            // Works on the same array that is returned, so any change it makes shows in the cached
            // collection.
            LoadPlaylistColumnUserPrefs(playlistColumns);

            return playlistColumns;
        }

        private static void LoadPlaylistColumnUserPrefs(PlaylistColumn[] playlistColumns)
        {
        }

        /// <summary>
        /// Built once and cached for the process. Only the productParams of the first call are
        /// used; later calls return the same collection whatever they pass.
        /// </summary>
        public static ReadOnlyCollection<PlaylistColumn> AllPlaylistColumns(ProductParams productParams)
        {
            // A null field is the only sign that nothing has been built yet.
            if (_allPlaylistColumns == null)
            {
                // ReadOnlyCollection wraps the array rather than copying it. Callers cannot add or
                // replace entries, but they share the same PlaylistColumn objects.
                _allPlaylistColumns = new ReadOnlyCollection<PlaylistColumn>(InitializePlaylistColumns(productParams));
            }

            return _allPlaylistColumns;
        }
    }
}
