namespace AMSApp.Helpers
{
    /// <summary>
    /// The device the app runs on.
    /// </summary>
    public interface IDevice
    {
        IDisplay Display { get; }
    }
}
