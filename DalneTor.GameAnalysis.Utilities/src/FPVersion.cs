namespace DalneTor.Generic.Utilities
{
    // Converts Version to and from its text form, e.g. "4.0.18"

    public static class FPVersion
    {
        // Parses "major.minor[.build[.revision]]"; a missing build or revision reads as 0
        public static System.Version Parse(string value)
        {
            var version = System.Version.Parse(value.Trim());
            return new System.Version(
                version.Major,
                version.Minor,
                System.Math.Max(version.Build, 0),
                System.Math.Max(version.Revision, 0));
        }

        // Formats as major.minor.build, adding the revision only when it is set
        public static string Format(System.Version value)
        {
            return value.ToString(value.Revision > 0 ? 4 : 3);
        }
    }
}
