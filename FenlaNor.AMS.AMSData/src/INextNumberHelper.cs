/*
 * Declares a bool-returning auto number update taking new and current values, plus an Orm.
 */
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public interface INextNumberHelper
    {
        bool UpdateAutoNumber(int value, AutoNumberType type, int currentValue);
        IOrm Orm { get; }

    }
}
