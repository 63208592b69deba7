using FenlaNor.AMS.AMSData;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// The app's data access over its local store: the AMS queries, the analysis queries and the
    /// sync queries in one object. Dispose it when done.
    /// </summary>
    public interface IAppDataAccess : IDataAccess, IGADataAccess, IAMSDataAccess
    {
    }
}
