/*
 * Exposes the name of the current platform alongside the names of each known platform, so Current
 * can be compared with any of the others.
 */
namespace AMSApp.Helpers
{
    public interface IRuntimePlatform
    {
        string Current { get; }
        string iOS { get; }
        string Android { get; }
        string UWP { get; }
        string macOS { get; }
        string GTK { get; }
        string Tizen { get; }
        string WPF { get; }
    }
}
