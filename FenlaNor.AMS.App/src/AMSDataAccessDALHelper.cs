/*
 * Adapts a DbAccessLayer to INextNumberHelper: auto-number updates go straight to it, and each Orm
 * read wraps it in a new DALOrm.
 */
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.App
{
	public class AMSDataAccessDALHelper : INextNumberHelper
	{
		DbAccessLayer _db;

        public AMSDataAccessDALHelper(DbAccessLayer db)
		{
            _db = db;
		}
        public IOrm Orm { get { return new DALOrm(_db); } }
        


		public bool UpdateAutoNumber(int value, AutoNumberType type, int currentValue)
		{
            // The data layer's boolean result is returned unchanged.
            return _db.UpdateAutoNumber(value, type, currentValue);
        }
    }
}
