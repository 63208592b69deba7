/*
 * Codes step by 10 from FrontFoot (10) to None (40), so None here is a set value, not the zero
 * default.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum TrxCricketFrontOrBackFootId : byte
    {   // Default 0 is not manual
        Unknown = 0,
        FrontFoot = 10,
        BackFoot = 20,
        LeaveOrNoShot = 30,
        None = 40
    }
}
