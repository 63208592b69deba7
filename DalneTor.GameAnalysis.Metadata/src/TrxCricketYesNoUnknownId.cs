/*
 * A three-state byte in which 0 is Unknown, so an unset value is neither No (1) nor Yes (2).
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum TrxCricketYesNoUnknownId : byte
    {
        Unknown = 0,
        No = 1,
        Yes = 2
    }
}
