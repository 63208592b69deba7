using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Lets shared code branch on the offline application type deployed.
    /// </summary>
    public interface IInfrastructure
    {
        /// <summary>
        /// The application type that infrastructure is deployed for.
        /// </summary>
        OfflineApplicationType AppType { get; }
    }
}
