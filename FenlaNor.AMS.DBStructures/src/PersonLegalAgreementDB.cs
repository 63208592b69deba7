/*
 * Looks up person-to-legal-agreement rows for one person, limited to a set of agreement ids,
 * through PersonLegalAgreementOrm. Every public method builds its filter with the same private
 * helper, which joins an equality test on the person field and an IN test on the agreement field.
 * The single-id methods wrap the id in a one-element array and return the first match or null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    public static class PersonLegalAgreementDB
    {
        /// <summary>
        /// Builds the condition text with the orm's SQL builder, which formats the values. For
        /// personId 7 and ids {3, 5}, it gives the person-equals-7 test, then " AND ", then the
        /// agreement IN test on 3 and 5.
        /// </summary>
        private static string FindByPersonIdLegalAgreementIdsSqlCondition(IOrm orm, int personId, ICollection<int> legalAgreementIds)
        {
            var builder = orm.CreateSqlBuilder();
            builder.AppendNameEqualsValue(PersonLegalAgreementFieldIndex.fldPersonId, personId);
            builder.Append(" AND ");
            builder.AppendNameIn(PersonLegalAgreementFieldIndex.fldLegalAgreementId, legalAgreementIds);
            return builder.ToString();
        }

        public static PersonLegalAgreement[] FindByPersonIdLegalAgreementIds(IOrm orm, PersonLegalAgreementFieldIndex[] fieldIndexes, int personId, ICollection<int> legalAgreementIds)
            => PersonLegalAgreementOrm.FindAll(orm, fieldIndexes, FindByPersonIdLegalAgreementIdsSqlCondition(orm, personId, legalAgreementIds));

        public static PersonLegalAgreement FindByPersonIdAndLegalAgreementId(IOrm orm, PersonLegalAgreementFieldIndex[] fieldIndexes, int personId, int legalAgreementId)
        {
            // When several rows match, only the first in the order FindAll returns is kept. When
            // none match, the method returns null.
            var found = PersonLegalAgreementOrm.FindAll(orm, fieldIndexes, FindByPersonIdLegalAgreementIdsSqlCondition(orm, personId, new[] { legalAgreementId }));
            return found.Length > 0 ? found[0] : null;
        }

        #region Async methods

        public static async Task<PersonLegalAgreement[]> FindByPersonIdLegalAgreementIdsAsync(IOrm orm, PersonLegalAgreementFieldIndex[] fieldIndexes, int personId, ICollection<int> legalAgreementIds)
            => await PersonLegalAgreementOrm.FindAllAsync(orm, fieldIndexes, FindByPersonIdLegalAgreementIdsSqlCondition(orm, personId, legalAgreementIds), null, -1).ConfigureAwait(continueOnCapturedContext: false);

        public static async Task<PersonLegalAgreement> FindByPersonIdAndLegalAgreementIdAsync(IOrm orm, PersonLegalAgreementFieldIndex[] fieldIndexes, int personId, int legalAgreementId)
        {
            // Unlike the list variant, this await does not call ConfigureAwait(false), so the
            // continuation resumes on the captured context.
            var found = await PersonLegalAgreementOrm.FindAllAsync(orm, fieldIndexes, FindByPersonIdLegalAgreementIdsSqlCondition(orm, personId, new[] { legalAgreementId }), null, -1);
            return found.Length > 0 ? found[0] : null;
        }

        #endregion
    }
}
