/*
 * Builds the ISCHelper implementation: an SCHelper over the given data access.
 */
using FenlaNor.AMS.Metadata;
namespace FenlaNor.AMS.App
{
    public static class SCHelperFactory
    {
        public static ISCHelper Create(AMSData.IDataAccess dal)
        {
            return new SCHelper(dal);
        }
    }
}
