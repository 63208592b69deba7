/*
 * Maps cricket diagram display settings between a Preference store and an AnalyzerBoardParams
 * object under fixed key names. LoadPreferences builds a fresh params object and reads every key
 * with a default, so a missing key yields that default. It also repairs two values: an absent
 * pitch-impact id falls back to an older boolean key, and an unknown field mapping becomes
 * Semiquadrants. SavePreferences writes the values back and writes the zone-map group only when
 * asked. Every call passes false for isFarPreference and a null context.
 */
using DalneTor.GameAnalysis.Utilities;

namespace DalneTor.Drawing.Cricket
{
    public static class AnalyzerBoardHelper
    {
        /// <summary>
        /// Defaults, in pixels, that LoadPreferences uses when the beehive or wagon wheel scale key
        /// is absent.
        /// </summary>
        public const int DefaultBeehiveHeight = 150;
        public const int DefaultWagonWheelHeight = 300;

        /// <summary>
        /// Public bounds for the beehive scale; LoadPreferences returns the stored value without
        /// clamping it to them.
        /// </summary>
        public const int BeehiveScaleMin = 30;
        public const int BeehiveScaleMax = 700;

        /// <summary>
        /// Public bounds for the wagon wheel scale; LoadPreferences does not clamp the loaded value
        /// to these either.
        /// </summary>
        public const int WagonWheelScaleMin = 30;
        public const int WagonWheelScaleMax = 700;

        /// <summary>
        /// Preference key names. Renaming any string leaves values saved under the old name unread,
        /// and a name need not match the property it stores.
        /// </summary>
        private const string PlaylistDiagramPitchImpactLocationId_PreferenceName = "PlaylistDiagramImpactLocationId";
        private const string PlaylistDiagramShowWagonWheel_PreferenceName = "PlaylistDiagramShowWagonWheel";
        private const string PlaylistDiagramBeehiveLocationId_PreferenceName = "PlaylistDiagramBeehiveLocationId";
        private const string PlaylistDiagramShowStats_PreferenceName = "PlaylistDiagramShowStats";
        private const string PlaylistDiagramUseColor_PreferenceName = "PlaylistDiagramUseColor";
        private const string PlaylistDiagramShowShotDirection_PreferenceName = "PlaylistDiagramShowShotDirection";
        private const string PlaylistDiagramIAHeight_PreferenceName = "PlaylistDiagramIAHeight";
        private const string PlaylistDiagramWWHeight_PreferenceName = "PlaylistDiagramWWHeight";

        /// <summary>
        /// Zone-map group keys, which SavePreferences writes only when saveZonePreferences is true.
        /// </summary>
        private const string PlaylistDiagramShowImpactZoneMap_PreferenceName = "PlaylistDiagramShowImpactZoneMap";
        private const string PlaylistDiagramShowBeehiveZoneMap_PreferenceName = "PlaylistDiagramShowBeehiveZoneMap";
        private const string PlaylistDiagramShowWheelZoneMap_PreferenceName = "PlaylistDiagramShowWheelZoneMap";
        private const string PlaylistDiagramZoneMapSuppressZeroes_PreferenceName = "PlaylistDiagramZoneMapSuppressZeroes";
        private const string PlaylistDiagramZoneMapShowHeat_PreferenceName = "PlaylistDiagramZoneMapShowHeat";
        private const string PlaylistDiagramZoneMapDisplayOption_PreferenceName = "PlaylistDiagramZoneMapDisplYOption";
        private const string PlaylistDiagramZoneMapValueType_PreferenceName = "PlaylistDiagramZoneMapValueType";
        private const string PlaylistDiagramZoneMapFieldMapping_PreferenceName = "PlaylistDiagramZoneMapFieldMapping";

        /// <summary>
        /// Font keys are only read in this class, so when the store has no values for them
        /// LoadPreferences returns the defaults.
        /// </summary>
        private const string PlaylistDiagramStatisticsFontName_PreferenceName = "PlaylistDiagramStatisticsFontName";
        private const string PlaylistDiagramStatisticsFontSize_PreferenceName = "PlaylistDiagramStatisticsFontSize";
        private const string PlaylistDiagramStatisticsFontStyle_PreferenceName = "PlaylistDiagramStatisticsFontStyle";

        /// <summary>
        /// Returns a new params object on every call; changes the caller makes to it reach the
        /// store only through SavePreferences.
        /// </summary>
        public static AnalyzerBoardParams LoadPreferences(Preference preference)
        {
            AnalyzerBoardParams analyzerBoardParams = new AnalyzerBoardParams();

            // -1 is the default here so that a missing key can be told apart from a stored id.
            int pitchImpactLocationIdValue = preference.GetValueInt32(PlaylistDiagramPitchImpactLocationId_PreferenceName,
                false/*isFarPreference*/, -1, null/*context*/);
            // Key absent: the older boolean key decides and defaults to true, so a store holding
            // neither key gives DeliveryTime; true maps to DeliveryTime, false to None.
            if (pitchImpactLocationIdValue == -1)
            {
                // legacy support
                bool legacyShowImpactAnalysis = preference.GetValueBoolean("PlaylistDiagramShowImpactAnalysis", false/*isFarPreference*/,
                    true, null/*context*/);
                analyzerBoardParams.PitchImpactLocationId = legacyShowImpactAnalysis
                    ? PitchImpactLocationId.DeliveryTime : PitchImpactLocationId.None;
            }
            else
                analyzerBoardParams.PitchImpactLocationId = (PitchImpactLocationId)pitchImpactLocationIdValue;

            // The raw integer, including the default 100, is cast to the enum without a range
            // check; only the field mapping below is validated.
            analyzerBoardParams.BeehiveLocationId = (BeehiveLocationId)preference.GetValueInt32(PlaylistDiagramBeehiveLocationId_PreferenceName,
                false/*isFarPreference*/, 100, null/*context*/);
            analyzerBoardParams.ShowWagonWheel = preference.GetValueBoolean(PlaylistDiagramShowWagonWheel_PreferenceName,
                false/*isFarPreference*/, true, null/*context*/);

            analyzerBoardParams.ShowStatistics = preference.GetValueBoolean(PlaylistDiagramShowStats_PreferenceName,
                false/*isFarPreference*/, false, null/*context*/);
            analyzerBoardParams.DoColorImpacts = preference.GetValueBoolean(PlaylistDiagramUseColor_PreferenceName,
                false/*isFarPreference*/, true, null/*context*/);
            analyzerBoardParams.ShowShotDirection = preference.GetValueBoolean(PlaylistDiagramShowShotDirection_PreferenceName,
                false/*isFarPreference*/, false, null/*context*/);
            // The beehive scale is stored under the IAHeight key and the wagon wheel scale under
            // WWHeight; SavePreferences uses the same pairing.
            analyzerBoardParams.BeehiveScalePixels = preference.GetValueInt32(PlaylistDiagramIAHeight_PreferenceName,
                false/*isFarPreference*/, DefaultBeehiveHeight, null/*context*/);
            analyzerBoardParams.WagonWheelScalePixels = preference.GetValueInt32(PlaylistDiagramWWHeight_PreferenceName,
                false/*isFarPreference*/, DefaultWagonWheelHeight, null/*context*/);

            analyzerBoardParams.ShowPitchImpactZoneMap = preference.GetValueBoolean(PlaylistDiagramShowImpactZoneMap_PreferenceName,
                false/*isFarPreference*/, false, null/*context*/);
            analyzerBoardParams.ShowBeehiveZoneMap = preference.GetValueBoolean(PlaylistDiagramShowBeehiveZoneMap_PreferenceName,
                false/*isFarPreference*/, false, null/*context*/);
            analyzerBoardParams.ShowWagonWheelZoneMap = preference.GetValueBoolean(PlaylistDiagramShowWheelZoneMap_PreferenceName,
                false/*isFarPreference*/, false, null/*context*/);

            analyzerBoardParams.ZoneMapSuppressZeroes = preference.GetValueBoolean(PlaylistDiagramZoneMapSuppressZeroes_PreferenceName,
                false/*isFarPreference*/, false, null/*context*/);
            analyzerBoardParams.ZoneMapShowHeat = preference.GetValueBoolean(PlaylistDiagramZoneMapShowHeat_PreferenceName,
                false/*isFarPreference*/, true, null/*context*/);
            // Like the beehive id, these two casts accept any stored integer unchanged.
            analyzerBoardParams.ZoneMapDisplayOptionId = (ZoneMapDisplayOptionId)preference.GetValueInt32(PlaylistDiagramZoneMapDisplayOption_PreferenceName,
                false/*isFarPreference*/, 100, null/*context*/);
            analyzerBoardParams.ZoneMapValueType = (ZoneMapValueType)preference.GetValueInt32(PlaylistDiagramZoneMapValueType_PreferenceName,
                false/*isFarPreference*/, 1, null/*context*/);
            // The default raw value 8 is cast and then checked by the switch below, just like a
            // stored value.
            analyzerBoardParams.ZoneMapFieldMapping = (FieldZoneMapping)preference.GetValueInt32(PlaylistDiagramZoneMapFieldMapping_PreferenceName,
                false/*isFarPreference*/, 8, null/*context*/);
            // Only the four listed mappings are kept; any other value, stored or default, is
            // replaced. For example, a stored integer matching none of the four names loads as
            // Semiquadrants.
            switch (analyzerBoardParams.ZoneMapFieldMapping)
            {
                case FieldZoneMapping.Quadrants:
                case FieldZoneMapping.Semiquadrants:
                case FieldZoneMapping.Semioctants:
                case FieldZoneMapping.Octants:
                    { } break;

                default:
                    analyzerBoardParams.ZoneMapFieldMapping = FieldZoneMapping.Semiquadrants;
                    break;
            }

            analyzerBoardParams.StatisticsFontName = preference.GetValueString(PlaylistDiagramStatisticsFontName_PreferenceName,
                false/*isFarPreference*/, "MS Sans Serif", null/*context*/);
            // The size comes from an integer key, so a fractional size such as 8.5 can never be
            // loaded; the default 8 matches the property's own initial value.
            analyzerBoardParams.StatisticsFontSize = preference.GetValueInt32(PlaylistDiagramStatisticsFontSize_PreferenceName,
                false/*isFarPreference*/, 8, null/*context*/);
            // Style is kept as a raw integer, default 0.
            analyzerBoardParams.StatisticsFontStyle = preference.GetValueInt32(PlaylistDiagramStatisticsFontStyle_PreferenceName,
                false/*isFarPreference*/, 0, null/*context*/);

            return analyzerBoardParams;
        }

        /// <summary>
        /// Writes the same keys LoadPreferences reads, casting enums to int. With
        /// saveZonePreferences false, the eight zone-map keys keep what the store already holds, so
        /// a later load returns those values rather than the ones on the params object.
        /// </summary>
        public static void SavePreferences(Preference preference, AnalyzerBoardParams analyzerBoardParams, bool saveZonePreferences)
        {
            // Once this key is written, a later load takes the stored id and stops consulting the
            // legacy boolean, unless the value written is -1.
            preference.SetValueInt32(PlaylistDiagramPitchImpactLocationId_PreferenceName,
                false/*isFarPreference*/, (int)analyzerBoardParams.PitchImpactLocationId, null/*context*/);
            preference.SetValueBoolean(PlaylistDiagramShowWagonWheel_PreferenceName,
                false/*isFarPreference*/, analyzerBoardParams.ShowWagonWheel, null/*context*/);
            preference.SetValueInt32(PlaylistDiagramBeehiveLocationId_PreferenceName,
                false/*isFarPreference*/, (int)analyzerBoardParams.BeehiveLocationId, null/*context*/);
            preference.SetValueBoolean(PlaylistDiagramShowStats_PreferenceName,
                false/*isFarPreference*/, analyzerBoardParams.ShowStatistics, null/*context*/);
            preference.SetValueBoolean(PlaylistDiagramUseColor_PreferenceName,
                false/*isFarPreference*/, analyzerBoardParams.DoColorImpacts, null/*context*/);
            preference.SetValueBoolean(PlaylistDiagramShowShotDirection_PreferenceName,
                false/*isFarPreference*/, analyzerBoardParams.ShowShotDirection, null/*context*/);
            preference.SetValueInt32(PlaylistDiagramIAHeight_PreferenceName,
                false/*isFarPreference*/, analyzerBoardParams.BeehiveScalePixels, null/*context*/);
            preference.SetValueInt32(PlaylistDiagramWWHeight_PreferenceName,
                false/*isFarPreference*/, analyzerBoardParams.WagonWheelScalePixels, null/*context*/);
            if (saveZonePreferences)
            {
                preference.SetValueBoolean(PlaylistDiagramShowImpactZoneMap_PreferenceName,
                    false/*isFarPreference*/, analyzerBoardParams.ShowPitchImpactZoneMap, null/*context*/);
                preference.SetValueBoolean(PlaylistDiagramShowBeehiveZoneMap_PreferenceName,
                    false/*isFarPreference*/, analyzerBoardParams.ShowBeehiveZoneMap, null/*context*/);
                preference.SetValueBoolean(PlaylistDiagramShowWheelZoneMap_PreferenceName,
                    false/*isFarPreference*/, analyzerBoardParams.ShowWagonWheelZoneMap, null/*context*/);
                preference.SetValueBoolean(PlaylistDiagramZoneMapSuppressZeroes_PreferenceName,
                    false/*isFarPreference*/, analyzerBoardParams.ZoneMapSuppressZeroes, null/*context*/);
                preference.SetValueBoolean(PlaylistDiagramZoneMapShowHeat_PreferenceName,
                    false/*isFarPreference*/, analyzerBoardParams.ZoneMapShowHeat, null/*context*/);
                preference.SetValueInt32(PlaylistDiagramZoneMapDisplayOption_PreferenceName,
                    false/*isFarPreference*/, (int)analyzerBoardParams.ZoneMapDisplayOptionId, null/*context*/);
                preference.SetValueInt32(PlaylistDiagramZoneMapValueType_PreferenceName,
                    false/*isFarPreference*/, (int)analyzerBoardParams.ZoneMapValueType, null/*context*/);
                // A mapping written here that is not one of the four accepted names is turned into
                // Semiquadrants on the next load.
                preference.SetValueInt32(PlaylistDiagramZoneMapFieldMapping_PreferenceName,
                    false/*isFarPreference*/, (int)analyzerBoardParams.ZoneMapFieldMapping, null/*context*/);
            }
        }
    }
}
