using System;
using System.Globalization;

namespace DalneTor.Video
{
    /// <summary>
    /// Formats clip times (mark points, game and elapsed times, call and match times) as video
    /// time code text with invariant digits: "hh:mm:ss", or "hh:mm:ss:ff" when frames are asked
    /// for. Hours count the whole span, so days fold into them (26 hours gives "26:00:00").
    /// Parts of a second are truncated, never rounded, and a negative span keeps its sign in
    /// front ("-00:00:01").
    /// </summary>
    public static class DXTimeFormatter
    {
        /// <summary>
        /// No caller knows the rate of its video, so frames are counted at the PAL rate.
        /// </summary>
        public const int FramesPerSecond = 25;

        public static string FormatTime(TimeSpan time, bool useFrames)
        {
            var sign = time < TimeSpan.Zero ? "-" : "";
            var ticks = Math.Abs(time.Ticks);

            var totalSeconds = ticks / TimeSpan.TicksPerSecond;
            var hours = totalSeconds / 3600;
            var minutes = (totalSeconds / 60) % 60;
            var seconds = totalSeconds % 60;

            var text = string.Format(CultureInfo.InvariantCulture, "{0}{1:00}:{2:00}:{3:00}", sign, hours, minutes, seconds);
            if (!useFrames)
                return text;

            var frames = (ticks % TimeSpan.TicksPerSecond) * FramesPerSecond / TimeSpan.TicksPerSecond;
            return text + ":" + frames.ToString("00", CultureInfo.InvariantCulture);
        }
    }
}
