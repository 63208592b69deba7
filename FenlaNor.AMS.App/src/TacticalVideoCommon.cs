/*
 * Builds the tactical video playlist column set once and shares it. AllPlaylistColumns fills a
 * static cache on its first call from InitializePlaylistColumns. That method picks
 * product-specific flags and passes them, with fixed metric settings, to
 * PlaylistColumns.LoadPlaylistColumns. Later calls return the cached read-only collection and
 * ignore their productParams argument, so the first caller's product decides the columns.
 */
#region Namespaces

using System.Collections.ObjectModel;
using DalneTor.Playlist;
using DalneTor.GameAnalysis;
using FenlaNor.AMS.Metadata;

#endregion

namespace FenlaNor.AMS.App
{
    public class TacticalVideoCommon
    {
        /// <summary>
        /// Null until the first AllPlaylistColumns call and never reset afterwards.
        /// </summary>
        private static ReadOnlyCollection<PlaylistColumn> _allPlaylistColumns;

        public static ReadOnlyCollection<PlaylistColumn> AllPlaylistColumns(ProductParams productParams)
        {
            if (_allPlaylistColumns == null)
            {
                _allPlaylistColumns = new ReadOnlyCollection<PlaylistColumn>(InitializePlaylistColumns(productParams));
            }

            return _allPlaylistColumns;
        }

        private static DalneTor.Playlist.PlaylistColumn[] InitializePlaylistColumns(ProductParams productParams)
        {
            // These defaults stay in force for FootballBmxController and for any product not
            // listed below; units are metric in every case.
            int hashmarksFlag = 0;
            bool bkxDisabled = false;
            bool eventNumberShow = false;
            bool useImperial = false;
            string units = "m";
            string[] hideColGroups = new string[0];

            bool showPumpFakeController = false;
            bool showPumpFakeTactical = false;
            bool showPumpFakeContinuous = false;
            bool showDisengageController = false;
            bool showOutsideAOIController = false;

            switch (productParams.ProductNumber)
            {
                // The two highlight products share hashmark flag 4 and the pump-fake columns,
                // while the controller product gets flag 5 and the disengage column.
                case ProductNumber.FPAHightlight:
                case ProductNumber.FPAHighlightTactical:
                    hashmarksFlag = 4;
                    showPumpFakeController = true;
                    showPumpFakeTactical = true;
                    break;
                case ProductNumber.FPAHighlightController:
                    hashmarksFlag = 5;
                    showDisengageController = true;
                    break;
                case ProductNumber.FootballBmxController:
                default:
                    break;
            }

            PlaylistColumn[] playlistColumns = PlaylistColumns.LoadPlaylistColumns(productParams, hashmarksFlag, bkxDisabled,
                "Metres", units, eventNumberShow, showDisengageController, showPumpFakeController, showPumpFakeTactical,
                showPumpFakeContinuous, showOutsideAOIController, hideColGroups, useImperial);
            LoadPlaylistColumnUserPrefs(playlistColumns);
            return playlistColumns;
        }

        private static void LoadPlaylistColumnUserPrefs(PlaylistColumn[] playlistColumns)
        {
        }
    }
}
