using System.Collections.Generic;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The downloadable sources the server gave for the videos of some matches.
    /// </summary>
    public class MatchVideoHelper
    {
        private readonly IList<VideoPeriodQualityAngle> _items;

        public MatchVideoHelper(IList<VideoPeriodQualityAngle> items)
        {
            _items = items;
        }

        public IList<VideoPeriodQualityAngle> GetItems()
        {
            return _items;
        }
    }
}
