/*
 * Declares one method returning the next int for an AutoNumberType.
 */
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public interface INextNumberCache
    {
        int GetNextNumber(AutoNumberType autoNumberType);

    }
}
