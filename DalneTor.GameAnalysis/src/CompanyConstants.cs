namespace DalneTor.GameAnalysis
{
    /// <summary>Internal constants relating to the company.</summary>
    public static class CompanyConstants
    {
        /// <summary>The official name </summary>
        public const string CompanyName             = "DalneTor Pty Ltd";

        /// <summary>A spaceless equivalent to <see cref="CompanyName"/>.</summary>
        public const string CompanyNameCompressed   = "DalneTor";

        /// <summary>The url of the company website.</summary>
        public const string CompanyUrl              = "www.dalnetor.example";
    }
}
