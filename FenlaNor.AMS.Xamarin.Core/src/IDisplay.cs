using System.ComponentModel;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The device's screen. PropertyChanged is raised when it turns or its size changes, so views
    /// that depend on Portrait or ScaledWidth lay out again.
    /// </summary>
    public interface IDisplay : INotifyPropertyChanged
    {
        bool Portrait { get; }

        /// <summary>
        /// The width in device-independent units.
        /// </summary>
        double ScaledWidth { get; }
    }
}
