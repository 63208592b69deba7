/*
 * Holds the diagram display settings that AnalyzerBoardHelper loads and saves. Every member is a
 * plain mutable property except ShowPitchImpact and ShowBeehive, which are computed from the
 * location ids and have no key of their own.
 */
namespace DalneTor.Drawing.Cricket
{
    public sealed class AnalyzerBoardParams
    {
        public bool ShowWagonWheel { get; set; }
        public int WagonWheelScalePixels { get; set; }

        /// <summary>
        /// Has no setter; to hide the pitch impact, set PitchImpactLocationId to None, and likewise
        /// BeehiveLocationId for the beehive.
        /// </summary>
        public bool ShowPitchImpact =>
            PitchImpactLocationId != PitchImpactLocationId.None;
        public PitchImpactLocationId PitchImpactLocationId { get; set; }

        public bool ShowBeehive =>
            BeehiveLocationId != BeehiveLocationId.None;
        public BeehiveLocationId BeehiveLocationId { get; set; }
        public int BeehiveScalePixels { get; set; }

        public bool ShowStatistics { get; set; }
        /// <summary>
        /// These initial values apply only when the object is constructed directly; LoadPreferences
        /// overwrites them.
        /// </summary>
        public string StatisticsFontName { get; set; } = "MS Sans Serif";
        /// <summary>
        /// Declared as float, while LoadPreferences assigns it from an integer key.
        /// </summary>
        public float StatisticsFontSize { get; set; } = 8.0f;
        public int StatisticsFontStyle { get; set; }

        public bool DoColorImpacts { get; set; }
        public bool ShowShotDirection { get; set; }

        public bool ShowPitchImpactZoneMap { get; set; }
        public bool ShowBeehiveZoneMap { get; set; }
        public bool ShowWagonWheelZoneMap { get; set; }

        public bool ZoneMapSuppressZeroes { get; set; }
        public bool ZoneMapShowHeat { get; set; }
        public ZoneMapDisplayOptionId ZoneMapDisplayOptionId { get; set; }
        public ZoneMapValueType ZoneMapValueType { get; set; }
        public FieldZoneMapping ZoneMapFieldMapping { get; set; }
    }
}
