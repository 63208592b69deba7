/*
 * Hands out the app, GA and general data access objects, and returns a boolean from AwaitOnSave.
 */
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.DataAccess;

namespace FenlaNor.AMS.App
{

    public interface IDbAccessHelper
    {
        IGADataAccess GetGADataAccess();

        IAppDataAccess GetAMSDAL();

        IDbAccess GetDbAccess();

        bool AwaitOnSave();
    }
}
