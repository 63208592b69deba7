/*
 * Declares setting and fetching per-type auto numbers; fetching also takes a count.
 */
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public interface INextNumber
    {
        void SetNextNumber(AutoNumberType  numberType, int value);
        int GetNextNumber(AutoNumberType nextNumberType, int count);
    }

}
