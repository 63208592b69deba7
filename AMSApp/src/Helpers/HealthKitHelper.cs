using System;
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using AMSApp.ViewModels;
using System.Collections;

namespace AMSApp.Helpers
{
    public class HealthKitHelper
    {
        public class QuantityTypeToAnchor
        {
            public QuantityType QuantityType { get; set; }

            // Have to ues byte[] instead os IntPtr for Newtonsoft deseriaze
            public byte[] Anchor { get; set; }
        }

        public class CategoryTypeToAnchor
        {
            public CategoryType CategoryType { get; set; }

            // Have to ues byte[] instead os IntPtr for Newtonsoft deseriaze
            public byte[] Anchor { get; set; }
        }

        public class WorkoutActivityTypeToAnchor
        {
            public HealthDataFieldType WorkoutActivityType { get; set; }

            // Have to ues byte[] instead os IntPtr for Newtonsoft deseriaze
            public byte[] Anchor { get; set; }
        }

        /// <summary>
        /// Sync settings and anchors for one installation, matched by UUID to the installation
        /// identifier.
        /// </summary>
        public class DeviceAnchorData
        {
            public bool EnableSync { get; set; }
            public string UUID { get; set; }
            public List<QuantityTypeToAnchor> QuantityTypeAnchors { get; set; }
            public List<CategoryTypeToAnchor> CategoryTypeAnchors { get; set; }
            public bool EnableBackgroundAccess { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="DeviceAnchorData"/> class.
            /// </summary>
            public DeviceAnchorData()
            {
                CategoryTypeAnchors = new List<CategoryTypeToAnchor>();
                QuantityTypeAnchors = new List<QuantityTypeToAnchor>();
            }
        }       

        /// <summary>
        /// Gets the total to import.
        /// </summary>
        /// <returns>The total to import.</returns>
        /// <param name="dal">Dal.</param>
        public static int GetTotal(IDataAccess dal)
        {
            // Reading the next numbers with a count of 1 advances each counter by one.
            int pointId = dal.GetNextNumber(AutoNumberType.HealthDataPoint, 1);
            int apiPointId = dal.GetNextNumber(AutoNumberType.APIHealthDataPointID, 1);
            // Room left below the ID ceiling, keeping a margin of 10000 past the higher of the two
            // counters, capped at 20000. With a ceiling of 100000 and counters at 50000, this
            // gives 40000, so 20000 is returned. It can be negative if the counters are close to
            // the ceiling.
            var total = DbAccessLayer.GetMaxIdValue() - 10000 - Math.Max(pointId, apiPointId);
            return Math.Min(total, 20000);
        }

        /// <summary>
        /// Gets the category types.
        /// </summary>
        /// <returns>The category types.</returns>
        /// <param name="store">Store.</param>
        public static IList<CategoryType> GetCategoryTypes(SiteParametersContext store)
        {
            var items = new List<CategoryType>();
            // The setting is a comma-separated list of integers; entries that do not parse are
            // skipped, and an empty setting gives an empty list.
            if (!string.IsNullOrEmpty(store.AppiOSHealthKitCategoryTypes))
            {
                foreach (var a in store.AppiOSHealthKitCategoryTypes.Split(','))
                {
                    int t;
                    if (int.TryParse(a, out t))
                        items.Add((CategoryType)t);
                }
            }
            return items;
        }

        /// <summary>
        /// Gets the quantity types.
        /// </summary>
        /// <returns>The quantity types.</returns>
        /// <param name="store">Store.</param>
        public static IList<QuantityType> GetQuantityTypes(SiteParametersContext store)
        {
            var items = new List<QuantityType>();
            // Same parsing rule as GetCategoryTypes: entries that do not parse are dropped.
            if (!string.IsNullOrEmpty(store.AppiOSHealthKitQuantityTypes))
            {
                foreach (var a in store.AppiOSHealthKitQuantityTypes.Split(','))
                {
                    int t;
                    if (int.TryParse(a, out t))
                        items.Add((QuantityType)t);
                }
            }
            return items;
        }

        /// <summary>
        /// Sets the can sync.
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="canSync">If set to <c>true</c> can sync.</param>
        /// <param name="platformApp">Platform app.</param>
        public static void SetCanSync(List<DeviceAnchorData> data, bool canSync, IPlatformApp platformApp)
        {
            // Adds an entry for this installation when there is none, so the first call creates
            // its settings.
            var value = data.FirstOrDefault(x => x.UUID == platformApp.InstallationIdentifier);
            if (value == null)
            {
                value = new DeviceAnchorData
                {
                    UUID = platformApp.InstallationIdentifier,
                    EnableSync = canSync
                };
                data.Add(value);
            }
            else
                value.EnableSync = canSync;
        }

        /// <summary>
        /// Sets the background access for the device.
        /// </summary>
        /// <param name="data">The list of device data.</param>
        /// <param name="allowBackgroundAccess">If set to <c>true</c> allow background access.</param>
        /// <param name="platformApp">Platform app.</param>
        public static void SetAllowBackgroundAccess(List<DeviceAnchorData> data, bool allowBackgroundAccess, IPlatformApp platformApp)
        {
            var value = data.FirstOrDefault(x => x.UUID == platformApp.InstallationIdentifier);
            // Unlike SetCanSync, this never adds an entry; with no entry for this installation the
            // call does nothing.
            if (value != null)
            {
                value.EnableBackgroundAccess = allowBackgroundAccess;
            }
        }

        /// <summary>
        /// Gets the device anchor data.
        /// </summary>
        /// <returns>The device anchor data.</returns>
        /// <param name="data">Data.</param>
        /// <param name="platformApp">Platform app.</param>
        public static DeviceAnchorData GetDeviceAnchorData(List<DeviceAnchorData> data, IPlatformApp platformApp)
        {
            // Returns null when this installation has no entry.
            var value = data.FirstOrDefault(x => x.UUID == platformApp.InstallationIdentifier);
            return value;
        }

        /// <summary>
        /// Checks whether the device can sync.
        /// </summary>
        /// <returns><c>true</c>, if sync was caned, <c>false</c> otherwise.</returns>
        /// <param name="data">Data.</param>
        /// <param name="platformApp">Platform app.</param>
        public static bool CanSync(List<DeviceAnchorData> data, IPlatformApp platformApp)
        {
            // With no entry for this installation, sync is off.
            bool value = false;
            var item = data.FirstOrDefault(x => x.UUID == platformApp.InstallationIdentifier);
            if (item != null)
                value = item.EnableSync;
            return value;
        }

        /// <summary>
        /// Gets the anchors.
        /// </summary>
        /// <returns>The anchors.</returns>
        /// <param name="dal">Dal.</param>
        /// <param name="userContext">User context.</param>
        public static List<DeviceAnchorData> GetAnchors(IDataAccess dal, UserContext userContext)
        {
            List<DeviceAnchorData> data = new List<DeviceAnchorData>();
            var helper = new PersonPreferenceHelper(dal, userContext);
            List<DeviceAnchorData> value = CalendarViewModel.GetValue<List<DeviceAnchorData>>(helper, PreferenceStringIds.AppiOSHealthKitAnchor);
            // A missing preference yields an empty list, never null, so callers can add to it.
            if (value == null)
                data = new List<DeviceAnchorData>();
            else
                data = value;
            return data;
        }
    }
}
