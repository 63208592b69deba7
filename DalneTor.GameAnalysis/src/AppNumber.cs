/*
 * Gives each application a fixed integer. The values leave gaps: 9, 14 and 15 are skipped and
 * Unknown is 28, so code must not treat them as a dense 1..N range.
 */
namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// A value identifying an application.
    /// </summary>
    public enum AppNumber
    {
        Analyzer                    = 1,
        AtGame                      = 2,
        Capture                     = 3,
        DBMan                       = 4,
        SppBackEnd                  = 5,
        SppDashboard                = 6,
        Generator                   = 7,
        AnalyzerMobile              = 8,
        AMS                         = 10,
        OzyMan                      = 11,
        ProzoneReceiver             = 12,
        VidMan                      = 13,
        Digitizer                   = 16,
        Receiver                    = 17,
        OptaReceiver                = 18,
        Unknown                     = 28,
        /// <summary>
        /// AllCombined is the only negative value, set outside the range of the real applications.
        /// </summary>
        AllCombined                 = -1
   }
}
