namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Stored key values; gaps are left so new keys can be added without renumbering.
    /// </summary>
    public enum SystemParamsKey
    {
        DbDataVersion = 1,
        ProductNumber = 2,
        DbMandatoryDataVersion = 3,
        DbMetadataVersion = 4,
        EngineParams0 = 5,
        LicenceMachineNumber = 6,
        MinimumSystemDate = 7,
        Scrambled = 10,
        /// <summary>
        /// Root followed by nine value keys, 21 to 29, one per consecutive number.
        /// </summary>
        LicenceBlackListRoot = 20,
        LicenceBlackListRootValues1 = 21,
        LicenceBlackListRootValues2 = 22,
        LicenceBlackListRootValues3 = 23,
        LicenceBlackListRootValues4 = 24,
        LicenceBlackListRootValues5 = 25,
        LicenceBlackListRootValues6 = 26,
        LicenceBlackListRootValues7 = 27,
        LicenceBlackListRootValues8 = 28,
        LicenceBlackListRootValues9 = 29,
        ExportDataProvider = 30,
        ExportDataProviderURL = 31,
        ExportCopyright = 32,
        ExportTermsAndConditions1 = 33,
        ExportTermsAndConditions2 = 34,
        MinimumAnalyzerVersion = 35,            // Minimum AnalyzerVersion.Build required to LoadAndMerge in this database. For generic databases, recommended minimum AnalyzerVersion.Build to generate mandatory data.
        /// <summary>
        /// Keys 40 to 49 form a range of ten slots, one per angle name list.
        /// </summary>
        VideoAngleNamesMin = 40,                // Comma-separated ordered list of video angle names for the subject team. "?" = unnamed angle
        VideoAngleNamesMax = 49
    }
}
