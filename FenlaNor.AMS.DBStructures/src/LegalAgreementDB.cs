/*
 * Loads the legal agreements flagged for click-through use, sorted by fldClickThroughSortOrder,
 * either synchronously or asynchronously. Both methods share GetLegalAgreemntSqlCondition, which
 * keeps rows whose fldUseForClickThrough equals true. Each passes the caller's fieldIndexes
 * through to LegalAgreementOrm.
 */
using System;
using System.Threading.Tasks;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    public static class LegalAgreementDB
    {
        #region ***Find and Pattern Finds Open***

        public static LegalAgreement[] FindAllClickThrough(IOrm orm, LegalAgreementFieldIndex[] fieldIndexes)
        {
            // The sort column is fixed here, so callers cannot change the ordering.
            return LegalAgreementOrm.FindAll(orm, fieldIndexes, GetLegalAgreemntSqlCondition(orm), new LegalAgreementFieldIndex[] { LegalAgreementFieldIndex.fldClickThroughSortOrder }, -1);
        }

        private static string GetLegalAgreemntSqlCondition(IOrm orm)
        {
            SqlBuilder builder = orm.CreateSqlBuilder();
            builder.AppendNameEqualsValue(LegalAgreementFieldIndex.fldUseForClickThrough, true);
            return builder.ToString();
        }

        #endregion
        #region ***Find and Pattern Finds Async***

        /// <summary>
        /// Uses the same condition and fixed ordering as the synchronous method, so both return the
        /// same agreements.
        /// </summary>
        public async static Task<LegalAgreement[]> FindAllClickThroughAsync(IOrm orm, LegalAgreementFieldIndex[] fieldIndexes)
        {
            return await LegalAgreementOrm.FindAllAsync(orm, fieldIndexes, GetLegalAgreemntSqlCondition(orm), new LegalAgreementFieldIndex[] { LegalAgreementFieldIndex.fldClickThroughSortOrder }, -1);
        }

        #endregion
    }
}
