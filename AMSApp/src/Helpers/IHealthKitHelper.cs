/*
 * Describes the device's health data store as shared code sees it. Access is asked for either by
 * listed quantity and category types or from the data layer's container. GetTotal counts, and
 * GetHealthDataFromStore reads, the points since a date and anchor. Property changes let views
 * follow IsBusy and the access state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using static AMSApp.Helpers.HealthKitHelper;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The device's health data store (HealthKit, Google Fit): access to it, and the points to
    /// import since an anchor.
    /// </summary>
    public interface IHealthKitHelper : INotifyPropertyChanged
    {
        bool IsBusy { get; }

        bool CanAccessHealthData { get; }

        bool SupportsObservable { get; }

        Task<bool> RequestAccessToHealthData(IList<QuantityType> quantityTypes, IList<CategoryType> categoryTypes);

        Task<bool> RequestAccessToHealthData(DbAccessLayerContainer dalContainer);

        Task<int> GetTotal(SiteParametersContext siteParametersContext, DateTime? fromDate, DeviceAnchorData anchor);

        Task<HealthDataContainer> GetHealthDataFromStore(IDataAccess dal, UserContext userContext, SiteParametersContext siteParametersContext, DateTime? fromDate, DeviceAnchorData anchor);

        void SetObservable(bool enabled, SiteParametersContext store);
    }
}
