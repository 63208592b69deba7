/*
 * Fetches person preference rows filtered on one field, either the person or the role membership,
 * through PersonPreferenceOrm. Each lookup has a synchronous and an asynchronous form, and both
 * share one private condition builder, so both forms issue the same filter. The async forms pass
 * null and -1 as extra arguments and await without resuming on the captured context.
 */
using System;
using System.Threading.Tasks;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
    public static class PersonPreferenceDB
    {
        public static PersonPreference[] FindAllByPerson(IOrm orm, PersonPreferenceFieldIndex[] fieldIndexes, int personId)
        {
            return PersonPreferenceOrm.FindAll(orm, fieldIndexes, FindAllByPersonSqlCondition(orm, personId));
        }

        public static PersonPreference[] FindAllByRoleMembership(IOrm orm, PersonPreferenceFieldIndex[] fieldIndexes, int roleMembership)
        {
            return PersonPreferenceOrm.FindAll(orm, fieldIndexes, FindAllByRoleMembershipSqlCondition(orm, roleMembership));
        }

        #region Async methods
        public static async Task<PersonPreference[]> FindAllByPersonAsync(IOrm orm, PersonPreferenceFieldIndex[] fieldIndexes, int personId)
        {
            return await PersonPreferenceOrm.FindAllAsync(orm, fieldIndexes, FindAllByPersonSqlCondition(orm, personId), null, -1).ConfigureAwait(continueOnCapturedContext: false);
        }

        public static async Task<PersonPreference[]> FindAllByRoleMembershipAsync(IOrm orm, PersonPreferenceFieldIndex[] fieldIndexes, int roleMembership)
        {
            return await PersonPreferenceOrm.FindAllAsync(orm, fieldIndexes, FindAllByRoleMembershipSqlCondition(orm, roleMembership), null, -1).ConfigureAwait(continueOnCapturedContext: false);
        }
        #endregion

        #region Common SQL conditions
        /// <summary>
        /// Produces only a name-equals-value test on the person field with no other clause, so
        /// every preference row for that person matches.
        /// </summary>
        private static string FindAllByPersonSqlCondition(IOrm orm, int personId)
        {
            var builder = orm.CreateSqlBuilder();
            builder.AppendNameEqualsValue(PersonPreferenceFieldIndex.fldPerson, personId);
            return builder.ToString();
        }

        /// <summary>
        /// Has the same shape as the person condition but uses the role membership field. The int
        /// is passed to the builder as given, including zero or negative values.
        /// </summary>
        private static string FindAllByRoleMembershipSqlCondition(IOrm orm, int roleMembership)
        {
            var builder = orm.CreateSqlBuilder();
            builder.AppendNameEqualsValue(PersonPreferenceFieldIndex.fldRoleMembership, roleMembership);
            return builder.ToString();
        }
        #endregion
    }
}
