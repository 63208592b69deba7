/*
 * Reads report parameters through an IDataAccess and accepts parameters to set.
 */
using FenlaNor.AMS.AMSData;

namespace AMSApp.Helpers
{
    public interface IReportParamsLoader
    {
        ReportParams GetParams(IDataAccess dataAccess);
        void SetParams(ReportParams reportParams);
    }
}
