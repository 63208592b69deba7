/*
 * Builds data-access objects over a replaceable IDbAccess.
 */
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.DataAccess;

namespace FenlaNor.AMS.App
{
    public class DbAccessHelper : IDbAccessHelper
    {
        private IDbAccess _dbAccess;

        public DbAccessHelper(IDbAccess access)
        {
            _dbAccess = access;
        }

        public IAppDataAccess GetAMSDAL()
        {
            // Each call wraps the current _dbAccess in a new layer, so SetDbAccess affects only
            // objects created afterwards; both getters build the same kind of object.
            return AMSDataAccessDal.Create(new DbAccessLayer(_dbAccess));
        }

        public IGADataAccess GetGADataAccess()
        {
            return AMSDataAccessDal.Create(new DbAccessLayer(_dbAccess));
        }

        public void SetDbAccess(IDbAccess value)
        {
            _dbAccess = value;
        }

        public IDbAccess GetDbAccess()
        {
            return _dbAccess;
        }

        public bool AwaitOnSave() => false;
    }
}
