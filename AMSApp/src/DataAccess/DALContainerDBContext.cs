/*
 * Adapts a DbAccessLayerContainer to the IDataContext interface by forwarding to it. OpenDAL comes
 * from the container, and the site URL and site id are read from the container's stored
 * preferences.
 */
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;

namespace AMSApp.DataAccess
{
    public class DALContainerDBContext : IDataContext
    {
        public DbAccessLayerContainer _dalContainer;

        public DALContainerDBContext(DbAccessLayerContainer dalContainer)
        {
            _dalContainer = dalContainer;
        }

        public IAMSDataAccess OpenDAL()
        {
            return _dalContainer.OpenDAL();
        }
        public string GetSiteUrl()
        {
            return _dalContainer.Preferences.GetStoredSiteUrl();
        }

        public int GetSiteId()
        {
            return _dalContainer.Preferences.GetStoredSiteId();
        }
    }

}
