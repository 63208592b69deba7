namespace AMSApp.Helpers
{
    /// <summary>
    /// Which of the device's cameras a capture starts with.
    /// </summary>
    public enum CameraDevice
    {
        Rear,
        Front
    }
}
