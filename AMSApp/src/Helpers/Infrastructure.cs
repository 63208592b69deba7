using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    public interface IInfrastructure
    {
        OfflineApplicationType AppType { get; set; }
    }

    public class Infrastructure : IInfrastructure
    {
        public OfflineApplicationType AppType { get; set; }

        public Infrastructure()
        {
            // Default used when the configuration does not set AppType: the Android app.
            AppType = OfflineApplicationType.AMSAppAndroid;
        }
    }
}
