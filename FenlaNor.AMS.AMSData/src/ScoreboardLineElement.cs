/*
 * Holds one displayed text value plus optional link parameters; the one-argument constructor sets
 * only Value, leaving LinkParams null.
 */
namespace FenlaNor.AMS.AMSData
{
    public sealed class ScoreboardLineElement
    {
        public string Value { get; set; }
        public MatchScoreCardLinkParams LinkParams { get; set; }

        public ScoreboardLineElement() { }
        public ScoreboardLineElement(string value) => Value = value;
    }
}
