using DalneTor.Generic.Utilities;

namespace DalneTor.GameAnalysis.Utilities
{
    // Database version management

    public static class DbVersion
    {
        // Converts Version to and from numeric value

        public static int FromVersion(System.Version value)
        {
            // e.g. DB version 4.0.18 becomes 40018
            return checked(
                value.Major * 10000
                + value.Minor * 1000
                + value.Build);
        }

        /// <summary>
        /// Reverses FromVersion, for example 40018 gives major 4, minor 0, build 18; a minor of 10
        /// or more, or a build of 1000 or more, does not survive the round trip.
        /// </summary>
        public static System.Version ToVersion(int value)
        {
            var major = value / 10000;
            var remainder = value % 10000;
            var minor = remainder / 1000;
            remainder = remainder % 1000;
            return new System.Version(major, minor, remainder);
        }

        // Converts string to numeric value
        public static int Parse(string value)
        {
            // FromVersion is checked, so a version too large for an int throws OverflowException
            // rather than wrapping.
            return DbVersion.FromVersion(FPVersion.Parse(value));
        }

        // Converts numeric value to a string
        public static string Format(int value)
        {
            return FPVersion.Format(DbVersion.ToVersion(value));
        }
    }
}
