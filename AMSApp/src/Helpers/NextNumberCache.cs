using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Hands out new ids from the open database's auto numbers, one at a time, so that several
    /// records made in one operation share one source of ids.
    /// </summary>
    public class NextNumberCache : INextNumberCache
    {
        private readonly IAppDataAccess _dal;

        public NextNumberCache(IAppDataAccess dal)
        {
            _dal = dal;
        }

        public int GetNextNumber(AutoNumberType autoNumberType)
        {
            return _dal.GetNextNumber(autoNumberType, 1);
        }
    }
}
