/*
 * Resolves the display text of a code from its code type id and code id. It fetches each code
 * type's full list through the data access layer once and caches it for the life of the helper
 * instance.
 */
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using System.Collections.Generic;
using System.Linq;

namespace FenlaNor.AMS.App
{
    //Use the CodeHelperFactory.Create() to create an instance of this class.
    public static class CodeHelperFactory
    {
        public static ICodeHelper Create(IDataAccess dal)
        {
            return new CodeHelper(dal);
        }
    }

    public class CodeHelper : ICodeHelper
    {
        private IDataAccess _dal;
        /// <summary>
        /// Keyed by code type id; an entry is added on the first lookup for that type and is never
        /// refreshed or removed while the instance lives.
        /// </summary>
        private Dictionary<int, IList<Code>> _codeCache;

        public CodeHelper(IDataAccess dal)
        {
            _dal = dal;
            _codeCache = new Dictionary<int, IList<Code>>();
        }

        public string GetText(FPCodeTypeId codeTypeId, int codeId)
        {
            return GetText((int)codeTypeId, codeId);
        }

        public string GetText(int codeTypeId, int codeId)
        {
            IList<Code> codeList;
            if (!_codeCache.TryGetValue(codeTypeId, out codeList))
            {
                codeList = _dal.FindCodesByCodeTypeId(null, codeTypeId);
                _codeCache.Add(codeTypeId, codeList);
            }

            // A code id that is absent from the list, or an empty list, yields an empty string
            // rather than null.
            Code code = codeList.Where(x => x.CodeId == codeId).FirstOrDefault();

            return (code != null)
                ? code.Text
                : string.Empty;
        }
    }
}
