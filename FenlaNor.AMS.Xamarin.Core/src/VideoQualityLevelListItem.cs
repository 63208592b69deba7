using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// A video quality level as a choice in a list: its name shown, its id as the value.
    /// </summary>
    public class VideoQualityLevelListItem
    {
        public VideoQualityLevelListItem(VideoQualityLevel level)
        {
            Level = level;
        }

        public VideoQualityLevel Level { get; private set; }

        public string Text
        {
            get { return Level.Name; }
        }

        public int Value
        {
            get { return Level.VideoQualityLevelId; }
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
