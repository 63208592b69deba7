/*
 * Converts between playback speeds and their text labels: GetRate(string) turns a long label into
 * a numeric rate, and GetRate(double) turns a rate into its short label. The two directions use
 * different label sets, so a rate's short label cannot be passed back in.
 */
namespace AMSApp.ViewModels
{
    public static class PlaybackRateOptions
    {
        /// <summary>
        /// Long labels, which GetRate(string) matches only as exact strings.
        /// </summary>
        public const string Slow = "Slow (x0.5)";
        public const string Default = "Default (x1)";
        public const string Fast = "Fast (x2)";
        public const string Fastish = "Fast (x1.5)";

        public const string ShortSlow = "x0.5";
        public const string ShortDefault = "x1";
        public const string ShortFast = "x2";
        public const string ShortFastish = "x1.5";

        /// <summary>
        /// Rates that GetRate(double) compares by exact equality.
        /// </summary>
        public const double ValueSlow = 0.5;
        public const double ValueDefault = 1;
        public const double ValueFastish = 1.5;
        public const double ValueFast = 2;

        /// <summary>
        /// Checks the value against each known rate in turn. Any other value, such as 0.75, returns
        /// an empty string.
        /// </summary>
        public static string GetRate(double value)
        {
            var rate = string.Empty;

            if (value == ValueDefault)
            {
                rate = ShortDefault;
            }
            else if (value == ValueSlow)
            {
                rate = ShortSlow;
            }
            else if (value == ValueFast)
            {
                rate = ShortFast;
            }
            else if (value == ValueFastish)
            {
                rate = ShortFastish;
            }

            return rate;
        }


        public static double GetRate(string value)
        {
            // Starts at 1, so a null or unmatched label, for example "x2", yields the default
            // rate.
            var rate = ValueDefault;

            switch (value)
            {
                case Slow:
                    rate = ValueSlow;
                    break;
                case Default:
                    rate = ValueDefault;
                    break;
                case Fast:
                    rate = ValueFast;
                    break;
                case Fastish:
                    rate = ValueFastish;
                    break;
                default:
                    break;
            }

            return rate;
        }
    }
}
