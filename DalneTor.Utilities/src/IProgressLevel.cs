/*
 * One bar of a progress display: value against maximum, mode, text and cancel state.
 */
namespace DalneTor.Utilities
{
    public interface IProgressLevel
    {
        int Value { get; set; }
        int Maximum { get; set; }
        ProgressMode Mode { get; set; }
        string Text { get; set; }

        bool AllowCancel { get; }
        bool Cancelled { get; }
    }
}
