using System.Collections.Generic;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// Looks up the store's video quality levels by id.
    /// </summary>
    public class VideoQualityHelper
    {
        private readonly Dictionary<int, VideoQualityLevel> _levels = new Dictionary<int, VideoQualityLevel>();

        private VideoQualityHelper(IEnumerable<VideoQualityLevel> levels)
        {
            foreach (var level in levels)
            {
                _levels[level.VideoQualityLevelId] = level;
            }
        }

        public static VideoQualityHelper Create(IList<VideoQualityLevel> levels)
        {
            return new VideoQualityHelper(levels);
        }

        /// <summary>
        /// The name of the level, or null for an id that no level has.
        /// </summary>
        public string GetDescription(int videoQualityLevelId)
        {
            VideoQualityLevel level;
            return _levels.TryGetValue(videoQualityLevelId, out level) ? level.Name : null;
        }
    }
}
