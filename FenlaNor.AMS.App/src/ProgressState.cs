/*
 * Phases of a request: sending, server processing, retrieving, or unknown.
 */
namespace FenlaNor.AMS.App
{
    public enum ProgressState
    {
        Sending,
        ServerProcessing,
        Retrieving,
        Unknown
    }
}
