/*
 * Builds SQL condition strings with a SqlBuilder and passes them to ORM FindAll or FindAllAsync
 * calls that load conversation layouts, conversation threads and thread comments. Each synchronous
 * and asynchronous pair calls the same condition builder, so both return the same rows for the
 * same input. The layout lookup keeps only ids listed in a site setting. The thread lookups that
 * take a role member add a visibility test: a thread must have FP.UnknownId as creator, or a
 * creator found by a subquery over tblPerson that is filtered by what that role member may see.
 */
namespace FenlaNor.AMS.DBStructures { using System; using System.Collections.Generic; using System.Data; using System.Threading.Tasks; using DalneTor.Core; using DalneTor.Data; using DalneTor.Metadata; using DalneTor.Utilities; using FenlaNor.AMS.AMSData; using FenlaNor.AMS.Metadata; using FenlaNor.AMS.Core;
    public static class ConversationLayoutDB
    {
        /// <summary>
        /// Results are ordered by Title. The async variant below builds the same condition.
        /// </summary>
        public static ConversationLayout[] GetConversationLayouts(DBDatabase db, SiteParametersContext store)
        {
            var securityCondition = GetSecurityCondition(db, store);

            return ConversationLayoutOrm.FindAll(db.Orm, null, securityCondition, new[] { ConversationLayoutFieldIndex.fldTitle }, -1);
        }

        public static async Task<ConversationLayout[]> GetConversationLayoutsAsync(DBDatabase db, SiteParametersContext store)
        {
            var securityCondition = GetSecurityCondition(db, store);

            return await ConversationLayoutOrm.FindAllAsync(db.Orm, null, securityCondition, new[] { ConversationLayoutFieldIndex.fldTitle }, -1);
        }

        /// <summary>
        /// Returns an empty string when the setting is null or empty, or when it holds only
        /// separators such as ",", so callers then get no id filter in the condition text.
        /// </summary>
        public static string GetSecurityCondition(DBDatabase db, SiteParametersContext store)
        {
            var sqlBuilder = db.CreateSqlBuilder();

            string visibleConversationSubEntityIds = store.VisibleConversationSubEntityIds;

            if (!string.IsNullOrEmpty(visibleConversationSubEntityIds))
            {
                var idStrings = visibleConversationSubEntityIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                // The setting is a comma-separated list of integers parsed with the invariant
                // culture, e.g. "3,7" gives { 3, 7 }. Empty tokens, as in "3,,7", are dropped; a
                // non-numeric token makes int.Parse throw and aborts the lookup.
                var ids = Array.ConvertAll(idStrings, token => int.Parse(token, System.Globalization.CultureInfo.InvariantCulture));

                // Needed because input like ",," passes the null-or-empty test but leaves zero
                // tokens after the split; without the guard AppendNameIn would receive an empty
                // array.
                if (ids.Length > 0)
                {
                    sqlBuilder.AppendNameIn(ConversationLayoutFieldIndex.fldId, ids);
                }
            }

            return sqlBuilder.ToString();
        }
    }
    public static class ConversationThreadDB
    {
        #region GetVisibleConversationThreds

        /// <summary>
        /// A null conversationIds skips the id filter, leaving only the visibility test, so every
        /// thread the role member may see comes back.
        /// </summary>
        public static ConversationThread[] FindAllByConversationIds(
            DBDatabase db,
            UserContextRoleMember roleMember,
            SiteParametersContext store,
            ConversationThreadFieldIndex[] fieldIndexes,
            ICollection<int> conversationIds,
            IEnumerable<ConversationThreadFieldIndex> orderByFieldIndexes,
            RoleCache roleCache,
            RegionCache regionCache,
            AssetAccessCache assetAccessCache)
        {
            return ConversationThreadOrm.FindAll(db.Orm, fieldIndexes, FindAllByConversationIdsSqlCondition(db, roleMember, store, conversationIds, roleCache, regionCache, assetAccessCache), orderByFieldIndexes, -1);
        }

        public static async Task<ConversationThread[]> FindAllByConversationIdsAsync(
            DBDatabase db,
            UserContextRoleMember roleMember,
            SiteParametersContext store,
            ConversationThreadFieldIndex[] fieldIndexes,
            ICollection<int> conversationIds,
            IEnumerable<ConversationThreadFieldIndex> orderByFieldIndexes,
            RoleCache roleCache,
            RegionCache regionCache,
            AssetAccessCache assetAccessCache)
        {
            return await ConversationThreadOrm.FindAllAsync(db.Orm, fieldIndexes, FindAllByConversationIdsSqlCondition(db, roleMember, store, conversationIds, roleCache, regionCache, assetAccessCache), orderByFieldIndexes, -1);
        }

        private static string FindAllByConversationIdsSqlCondition(
            DBDatabase db,
            UserContextRoleMember roleMember,
            SiteParametersContext store,
            ICollection<int> conversationIds,
            RoleCache roleCache,
            RegionCache regionCache,
            AssetAccessCache assetAccessCache)
        {
            SqlBuilder sqlBuilder = db.CreateSqlBuilder();

            // The separator is filled in only after an IN clause has been written, so the
            // visibility part never starts with a dangling AND. For ids { 4, 9 } the result is
            // "ConversationId IN (4, 9) AND (visibility)"; for null it is just "(visibility)".
            string AND = string.Empty;

            if (conversationIds != null)
            {
                sqlBuilder.AppendNameIn(ConversationThreadFieldIndex.fldConversationId, conversationIds);

                AND = " AND ";
            }

            // The visibility condition always holds at least the parenthesised creator test, so
            // this append never adds empty text after the separator.
            sqlBuilder.Append(AND).Append(GetVisibleConversationThreadsSqlCondition(db, roleMember, store, roleCache, regionCache, assetAccessCache));

            return sqlBuilder.ToString();
        }

        /// <summary>
        /// A thread passes when its creator is FP.UnknownId, or when its creator is a person id
        /// returned by a subquery on tblPerson. That subquery uses the common person predicate for
        /// this role member, which is built from the role ids reachable from the member's own role.
        /// </summary>
        public static string GetVisibleConversationThreadsSqlCondition(DBDatabase db, UserContextRoleMember roleMember, SiteParametersContext store, RoleCache roleCache, RegionCache regionCache, AssetAccessCache assetAccessCache)
        {
            SqlBuilder sqlBuilder = db.CreateSqlBuilder();

            // The role ids come from roleCache, starting at roleMember.RoleId and using
            // assetAccessCache. They are passed to the person predicate below as its accessible
            // role list.
            int[] accessibleRoleIds = roleCache.AllAccessibleRoleIdsSelect(assetAccessCache, roleMember.RoleId, true);

            string condition = PersonDB.GetCommonPersonsSqlPredicate(
                db, roleMember, store, null, fpAlphabet.ALL, fpAlphabet.ALL,
                accessibleRoleIds, new int[0], string.Empty, new[] { -1 }, false, true, false, false, true,
                null,
                roleCache, regionCache, assetAccessCache);

            // The outer parentheses keep the OR together when a caller adds "X AND " in front.
            // Without them "X AND A OR B" would bind as "(X AND A) OR B", and threads with an
            // unknown creator from any conversation would match.
            sqlBuilder.Append("(");

            sqlBuilder.AppendNameEqualsValue(ConversationThreadFieldIndex.fldCreator, FP.UnknownId);
            sqlBuilder.Append(" OR ");

            sqlBuilder.AppendName(ConversationThreadFieldIndex.fldCreator);
            sqlBuilder.Append(" IN ");
            sqlBuilder.Append(" (");
            sqlBuilder.Append(" SELECT ").AppendName(PersonFieldIndex.fldPerson);
            sqlBuilder.Append("   FROM ").AppendName("tblPerson");
            
            // When the person predicate is empty the subquery has no WHERE clause and selects
            // every tblPerson row, so any thread whose creator is in tblPerson passes.
            if (!string.IsNullOrEmpty(condition))
            {
                sqlBuilder.Append("  WHERE ").Append(condition);
            }
           
            sqlBuilder.Append(" )");

            sqlBuilder.Append(")");

            return sqlBuilder.ToString();
        }

        #endregion

        /// <summary>
        /// Looks up threads by their own ids, with no field list and no ordering. Unlike the
        /// conversation-id builders, the condition builder has no null branch and always writes an
        /// IN clause over threadIds.
        /// </summary>
        public static async Task<ConversationThread[]> GetThreadsAsync(IOrm orm, IList<int> threadIds)
        {
            return await ConversationThreadOrm.FindAllAsync(orm, null, GetThreadsSqlCondition(orm, threadIds), null, -1);
        }

        public static ConversationThread[] GetThreads(IOrm orm, IList<int> threadIds)
        {
            return ConversationThreadOrm.FindAll(orm, null, GetThreadsSqlCondition(orm, threadIds), null, -1);
        }

        private static string GetThreadsSqlCondition(IOrm orm, IList<int> threadIds)
        {
            SqlBuilder sqlBuilder = orm.CreateSqlBuilder();

            sqlBuilder.AppendNameIn(ConversationThreadFieldIndex.fldId, threadIds);

            return sqlBuilder.ToString();
        }


        /// <summary>
        /// This overload applies no visibility test and matches only on conversation id. When
        /// conversationIds is null the condition is an empty string.
        /// </summary>
        public static ConversationThread[] FindAllByConversationIds(IOrm orm, ConversationThreadFieldIndex[] fieldIndexes, ICollection<int> conversationIds, IEnumerable<ConversationThreadFieldIndex> orderByFieldIndexes)
        {
            return ConversationThreadOrm.FindAll(orm, fieldIndexes, FindAllByConversationIdsSqlCondition(orm, conversationIds), orderByFieldIndexes, -1);
        }

        public static async Task<ConversationThread[]> FindAllByConversationIdsAsync(IOrm orm, ConversationThreadFieldIndex[] fieldIndexes, ICollection<int> conversationIds, IEnumerable<ConversationThreadFieldIndex> orderByFieldIndexes)
        {
            return await ConversationThreadOrm.FindAllAsync(orm, fieldIndexes, FindAllByConversationIdsSqlCondition(orm, conversationIds), orderByFieldIndexes, -1);
        }

        private static string FindAllByConversationIdsSqlCondition(IOrm orm, ICollection<int> conversationIds)
        {
            SqlBuilder sqlBuilder = orm.CreateSqlBuilder();

            if (conversationIds != null)
            {
                sqlBuilder.AppendNameIn(ConversationThreadFieldIndex.fldConversationId, conversationIds);
            }

            return sqlBuilder.ToString();
        }
    }
    public static class ConversationThreadCommentDB
    {
        /// <summary>
        /// Matches comments on their parent thread id and orders them by fldDateCreatedUtc. The
        /// synchronous overload below uses the same condition and ordering.
        /// </summary>
        public static async Task<ConversationThreadComment[]> FindAllByThreadIdsAsync(IOrm orm, ConversationThreadCommentFieldIndex[] fieldIndexes, ICollection<int> threadIds)
        {
            return await ConversationThreadCommentOrm.FindAllAsync(orm, fieldIndexes, FindAllByThreadIdsSqlCondition(orm, threadIds), new[] { ConversationThreadCommentFieldIndex.fldDateCreatedUtc }, -1);
        }

        public static ConversationThreadComment[] FindAllByThreadIds(IOrm orm, ConversationThreadCommentFieldIndex[] fieldIndexes, ICollection<int> threadIds)
        {
            return ConversationThreadCommentOrm.FindAll(orm, fieldIndexes, FindAllByThreadIdsSqlCondition(orm, threadIds), new[] { ConversationThreadCommentFieldIndex.fldDateCreatedUtc }, -1);
        }

        private static string FindAllByThreadIdsSqlCondition(IOrm orm, ICollection<int> threadIds)
        {
            SqlBuilder sqlBuilder = orm.CreateSqlBuilder();

            // When threadIds is null nothing is appended and the condition is an empty string, so
            // no parent-thread filter is applied.
            if (threadIds != null)
            {
                sqlBuilder.AppendNameIn(ConversationThreadCommentFieldIndex.fldParentThreadId, threadIds);
            }

            return sqlBuilder.ToString();
        }
    }
}
