/*
 * Declares a single read-only Orm property, which IGADataAccess inherits.
 */
using DalneTor.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public interface ISupportIOrm
    {
        IOrm Orm { get; }
    }
}
