/*
 * Looks up display text for a code by type and id, with the type given as an enum or a raw int.
 */
using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.App
{
    public interface ICodeHelper
    {
        string GetText(FPCodeTypeId codeTypeId, int codeId);
        string GetText(int codeTypeId, int codeId);
    }
}
