using System.Collections.Generic;
using System.Linq;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// The pitch zones as one grid: each zone sits at a section (along the pitch) and a channel
    /// (across it), both numbered from 1. Zones are numbered from 1 in zone id order. Uom and
    /// UomFlags are the units the physical sizes are given in.
    /// </summary>
    public sealed class Zones
    {
        private readonly List<Zone> _zones;

        public Zones(IEnumerable<Zone> zones, string uom, string uomFlags)
        {
            _zones = zones.OrderBy(x => x.ZoneId).ToList();
            Uom = uom;
            UomFlags = uomFlags;
        }

        public string Uom { get; }

        public string UomFlags { get; }

        public int Count => _zones.Count;

        public int SectionCount => _zones.Count == 0 ? 0 : _zones.Max(x => x.Section);

        public int ChannelCount => _zones.Count == 0 ? 0 : _zones.Max(x => x.Channel);

        /// <summary>
        /// The zone's corners in pitch coordinates (-1 to 1 on each axis, team A's direction), in
        /// the order stored; callers sort them.
        /// </summary>
        public ZoneBounds GetZoneBoundsPitch(int zoneNumber)
        {
            Zone zone = _zones[zoneNumber - 1];
            return new ZoneBounds(zone.XX1A, zone.YY1A, zone.XX2A, zone.YY2A);
        }

        public string GetSectionDescription(int section)
        {
            return _zones.FirstOrDefault(x => x.Section == section)?.SectionDescription ?? string.Empty;
        }

        public string GetChannelDescription(int channel)
        {
            return _zones.FirstOrDefault(x => x.Channel == channel)?.ChannelDescription ?? string.Empty;
        }
    }

    public struct ZoneBounds
    {
        public ZoneBounds(double x1, double y1, double x2, double y2)
        {
            X1 = x1;
            Y1 = y1;
            X2 = x2;
            Y2 = y2;
        }

        public double X1 { get; }
        public double Y1 { get; }
        public double X2 { get; }
        public double Y2 { get; }
    }
}
