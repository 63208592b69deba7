using FenlaNor.AMS.AMSData;

namespace AMSApp.DataAccess
{
    /// <summary>
    /// Where data comes from: a data access layer to open, and the site it belongs to.
    /// </summary>
    public interface IDataContext
    {
        IAMSDataAccess OpenDAL();
        string GetSiteUrl();
        int GetSiteId();
    }
}
