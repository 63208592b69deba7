/*
 * Holds one chart point, an argument with one or more values, and builds its display label either
 * from the first value or from a FormatString with placeholders.
 */
using System.Linq;

namespace AMSApp.Helpers
{
    public class SeriesPoint
    {
        public string FormatString { get; set; }

        private string GetReplacedPattern(string pattern)
        {
            // Argument.ToString runs on every call, so Argument must be non-null whenever
            // FormatString is set; {S} and {VP:P0} are removed rather than filled in.
            pattern = pattern.Replace("{A}", Argument.ToString());
            pattern = pattern.Replace("{S}", "");
            pattern = pattern.Replace("{V}", Value.ToString());
            pattern = pattern.Replace("{VP:P0}", "");
            // Only the first {A:…} format found is applied through string.Format, though Replace
            // then swaps every copy of that exact token. The +3 skips the three characters of
            // "{A:". For example, "{A:F1}" with Argument 2.5 becomes "2.5" in a culture that uses
            // a dot.
            if (pattern.IndexOf("{A:") >= 0)
            {
                var vStart = pattern.IndexOf("{A:");
                var vEnd = pattern.IndexOf("}", vStart);
                if (vEnd != -1)
                {
                    var replacesString = pattern.Substring(vStart+3, vEnd-vStart-3);
                    pattern = pattern.Replace("{A:" + replacesString+"}", string.Format("{0:" + replacesString+"}", Argument));

                }

            }
            if (pattern.IndexOf("{V:") >= 0)
            {
                var vStart = pattern.IndexOf("{V:");
                var vEnd = pattern.IndexOf("}", vStart);
                if (vEnd != -1)
                {
                    var replacesString = pattern.Substring(vStart+3, vEnd-vStart-3);
                    pattern = pattern.Replace("{V:" + replacesString+"}", string.Format("{0:" + replacesString+"}", Value));
                }

            }
            
            return pattern;
        }
            
        public string Label
        {
            get
            {
                return !string.IsNullOrEmpty(FormatString) ? GetReplacedPattern(FormatString) : Value.ToString();
            }
        }
            
        public int Color { get; set; } = -1;
        public string Annotation { get; set; }
        public object Argument { get; set; }

        public object[] Values { get; set; }
        public string LinkedControl { get; set; }
        /// <summary>
        /// Values must be non-null, and an empty array gives a null Value.
        /// </summary>
        public object Value => Values.FirstOrDefault();

        public SeriesPoint(object argument, object[] values)
        {
            Argument = argument;
            Values = values;
        }
    }
}
