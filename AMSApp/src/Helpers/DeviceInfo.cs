/*
 * Static holder for the last size passed to SetSize. A square size, or the initial zero size,
 * counts as landscape.
 */
namespace AMSApp.Helpers
{
    public class DeviceInfo {
        public static DeviceInfo Instance;
        static DeviceInfo() { Instance = new DeviceInfo(); }
        protected DeviceInfo() { }
        public double Width;
        public double Height;
        public static bool IsOrientationPortrait() { return Instance.Height > Instance.Width; }
        public static void SetSize(double width, double height) { Instance.Width = width;  Instance.Height = height; }

    }
}
