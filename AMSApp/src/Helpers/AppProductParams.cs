using DalneTor.GameAnalysis;
using FenlaNor.AMS.AMSData;

namespace AMSApp.Helpers
{
    /// <summary>
    /// The product (sport) that a region runs, found through the region tree: the region's own
    /// product number, else its nearest ancestor's.
    /// </summary>
    public static class AppProductParams
    {
        /// <summary>
        /// Null for a product that has no parameters.
        /// </summary>
        public static ProductParams GetProductParams(IDataAccess dal, int regionId)
        {
            return RegionManager.GetCache(dal.Orm).FindProductParams(regionId, false);
        }

        public static ProductNumber ProductNumber(IDataAccess dal, int regionId)
        {
            return RegionManager.GetCache(dal.Orm).FindProductNumber(regionId, false);
        }
    }
}
