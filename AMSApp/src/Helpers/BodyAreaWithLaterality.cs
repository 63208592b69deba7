/*
 * A plain settable holder for one body area with a laterality code, plus an array of body areas.
 */
using FenlaNor.AMS.Core;

namespace AMSApp.Helpers
{
    public class BodyAreaWithLaterality
    {
        public BodyArea BodyArea { get; set; }
        public CodeId_InjuryLaterality Laterality { get; set; }
        public BodyArea[] BodyAreas { get; set; }
    }
}
