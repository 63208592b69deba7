/*
 * Decides which conversations and conversation threads a user may see or edit, and evaluates,
 * sorts and searches threads. Lookups fetch rows through IDataAccess, then build a
 * ConversationEntityRestriction of the accessible match, group and folder ids among those the rows
 * point at, and keep only rows that GetIsAllowed accepts. Match access goes through gaDataAccess,
 * using conversation-series ids parsed from the ExternalId2 of the user's common groups. Edit
 * rights come from owning a thread or from a comma-separated list of layout ids in the site
 * parameters.
 */
namespace FenlaNor.AMS.AMSData
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using DalneTor.Core;
    using DalneTor.GameAnalysis.Metadata;
    using FenlaNor.AMS.Expressions;
    using FenlaNor.AMS.Metadata;

    public static partial class MatchViewCentreHelper
    {
        /// <summary>
        /// Compared with a thread's Creator when a layout allows editing of unknown-creator
        /// threads, and returned by GetPersonId whenever no official can be resolved.
        /// </summary>
        private const int UnknownCreatorPersonId = 28;

        /// <summary>
        /// Accessible entity ids, grouped by entity type. GetConversationEntityRestriction fills
        /// all three sets, so GetIsAllowed can test membership without null checks.
        /// </summary>
        public class ConversationEntityRestriction
        {
            /// <summary>
            /// Match ids that the access check through gaDataAccess returned for the user.
            /// </summary>
            public ICollection<int> MatchIds { get; set; }

            /// <summary>
            /// Group ids that appear both in the conversations and among the user's common groups.
            /// </summary>
            public ICollection<int> GroupIds { get; set; }

            /// <summary>
            /// Person folder ids that appear both in the conversations and among the folders
            /// PersonFolderHelper reports as accessible.
            /// </summary>
            public ICollection<int> FolderIds { get; set; }
        }

        /// <summary>
        /// Owners and users with the layout-wide right may always edit. Anyone may also edit a
        /// thread whose Creator is the unknown sentinel, if the layout sets
        /// AllowEditingIfUnknownCreator.
        /// </summary>
        public static bool CanEditConversationThread(UserContextRoleMember roleMember, SiteParametersContext store, ConversationThread thread, ConversationLayout conversationLayout)
        {
            return CanEditOrDelete(roleMember, store, thread.Creator, conversationLayout.Id) ||
                (conversationLayout.AllowEditingIfUnknownCreator && thread.Creator == UnknownCreatorPersonId);
        }

        /// <summary>
        /// Grants the right if the user created the item, or if the layout id is listed in
        /// AllowEditAnyThreadForConversationSubEntityIds. The list is parsed again on every call.
        /// </summary>
        public static bool CanEditOrDelete(UserContextRoleMember roleMember, SiteParametersContext store, int creatorId, int conversationLayoutId)
        {
            // RemoveEmptyEntries drops blanks from input such as "4,,9", leaving "4" and "9".
            string[] members = store.AllowEditAnyThreadForConversationSubEntityIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            List<int> allowEditAnyThreadForConversationSubEntityIds = new();
            foreach (var member in members)
            {
                // Entries that do not parse, such as "x", are skipped silently, so a malformed
                // setting only narrows the list. Surrounding spaces parse, because int.TryParse
                // uses the current culture with NumberStyles.Integer.
                if (int.TryParse(member, out int value))
                {
                    allowEditAnyThreadForConversationSubEntityIds.Add(value);
                }
            }

            return creatorId == roleMember.PersonId ||
                allowEditAnyThreadForConversationSubEntityIds.Contains(conversationLayoutId);
        }

        /// <summary>
        /// Same lookup, ordered by fldPeriod only.
        /// </summary>
        public static ConversationThread[] FindAllByConversationIds(IDataAccess dataAccess, IGADataAccess gaDataAccess, UserContextRoleMember roleMember, SiteParametersContext store, ConversationThreadFieldIndex[] fieldIndexes, ICollection<int> conversationIds)
        {
            return FindAllByConversationIds(dataAccess, gaDataAccess, roleMember, store, fieldIndexes, conversationIds, new ConversationThreadFieldIndex[] { ConversationThreadFieldIndex.fldPeriod });
        }

        public static ConversationThread[] FindAllByConversationIds(IDataAccess dataAccess, IGADataAccess gaDataAccess, UserContextRoleMember roleMember, SiteParametersContext store, ConversationThreadFieldIndex[] fieldIndexes, ICollection<int> conversationIds, IEnumerable<ConversationThreadFieldIndex> orderByFieldIndexes)
        {
            // The first pass returns every stored thread for the ids. Access filtering happens in
            // the next step.
            ConversationThread[] threads = dataAccess.FindAllByConversationIds(roleMember, store, fieldIndexes, conversationIds, orderByFieldIndexes);
            // Threads whose conversation points at an entity the user cannot reach are removed
            // here.
            threads = RestrictByEntityIds(dataAccess, gaDataAccess, roleMember, store, threads);
            return threads;
        }

        /// <summary>
        /// Returns the stored conversations for the ids and entity types, keeping only those the
        /// user may access.
        /// </summary>
        public static Conversation[] FindAllConversationsByConversationIds(IDataAccess dataAccess, IGADataAccess gaDataAccess, UserContextRoleMember roleMember, SiteParametersContext store, ConversationFieldIndex[] fieldIndexes, ICollection<int> conversationIds, ICollection<ConversationEntityType> conversationEntityTypes)
        {
            // EntityType is always requested, because the filter below switches on it. A null
            // field list is passed through unchanged.
            if (fieldIndexes != null && !fieldIndexes.Contains(ConversationFieldIndex.fldEntityType))
            {
                List<ConversationFieldIndex> list = new();
                list.AddRange(fieldIndexes);
                list.Add(ConversationFieldIndex.fldEntityType);
                fieldIndexes = list.ToArray();
            }

            Conversation[] conversations = dataAccess.FindAllByConversationIds(store, fieldIndexes, conversationIds, conversationEntityTypes);

            // FP.UnknownDate is passed as the match-date bound for the access check.
            conversations = RestrictByEntityIds(dataAccess, gaDataAccess, roleMember, store, conversations, FP.UnknownDate);

            return conversations;
        }

        /// <summary>
        /// Pure filter with no data access. A thread survives only if its conversation is in the
        /// list and that conversation passes GetIsAllowed. Threads whose conversation is missing
        /// are dropped.
        /// </summary>
        public static ConversationThread[] RestrictByEntityIds(IList<ConversationThread> threads, IList<Conversation> conversations, IList<ConversationLayout> conversationLayouts, ConversationEntityRestriction conversationEntityRestriction)
        {
            // ToDictionary throws if two layouts share an Id. The same applies to conversations on
            // the dictionary built a few lines below.
            Dictionary<int, ConversationLayout> conversationLayoutDictionary = conversationLayouts.ToDictionary(x => x.Id);
            List<ConversationThread> retval = new();

            IDictionary<int, Conversation> conversationDictionary = conversations.ToDictionary(x => x.Id);
            foreach (var thread in threads)
            {
                Conversation conversation;

                if (conversationDictionary.TryGetValue(thread.ConversationId, out conversation))
                {
                    if (GetIsAllowed(conversationLayoutDictionary, conversation, (ConversationEntityType)conversation!.EntityType, conversationEntityRestriction))
                    {
                        retval.Add(thread);
                    }
                }
            }

            return retval.ToArray();
        }

        public static ConversationThread[] RestrictByEntityIds(IDataAccess dataAccess, IGADataAccess gaDataAccess, UserContextRoleMember roleMember, SiteParametersContext store, IList<ConversationThread> threads)
        {
            // Returning early avoids the layout, conversation and access queries when there is
            // nothing to filter.
            if (threads.Count == 0)
            {
                return new ConversationThread[0];
            }

            ConversationLayout[] conversationLayouts = dataAccess.GetConversationLayouts(store);
            // Each conversation is fetched once, even when many threads share it.
            Conversation[] conversations = dataAccess.GetConversationsByConversationIds(threads.Select(x => x.ConversationId).Distinct().ToList());
            // The restriction is built from the parent conversations, since threads carry only a
            // ConversationId.
            ConversationEntityRestriction conversationEntityRestriction = GetConversationEntityRestriction(dataAccess, gaDataAccess, roleMember, store, conversations, FP.UnknownDate);

            return RestrictByEntityIds(threads, conversations, conversationLayouts, conversationEntityRestriction);
        }

        /// <summary>
        /// Access is decided by gaDataAccess from the conversation-series ids the user's groups
        /// expose, the candidate matches and the date bound.
        /// </summary>
        public static ICollection<int> GetMatchIdsWithAccess(IDataAccess dataAccess, IGADataAccess gaDataAccess, UserContextRoleMember roleMember, SiteParametersContext store, ICollection<int> matchIds, DateTime fromMatchDate)
        {
            ICollection<int> groupIdsWithAccess = GetAccessibleConversationSeriesIds(dataAccess, roleMember, store);
            return gaDataAccess.GetMatchIdsWithAccess(groupIdsWithAccess, matchIds, fromMatchDate);
        }

        /// <summary>
        /// Collects the integers found in the comma-separated ExternalId2 of every active common
        /// group of the user, including descendant groups. For example, groups holding "12,15" and
        /// "15" give {12, 15}.
        /// </summary>
        public static ICollection<int> GetAccessibleConversationSeriesIds(IDataAccess dataAccess, UserContextRoleMember roleMember, SiteParametersContext store)
        {
            // Only ExternalId2 is requested, since no other group field is read.
            Group[] groups = dataAccess.GetCommonGroups(
                roleMember,
                store,
                new GroupFieldIndex[]
                {
                    GroupFieldIndex.fldExternalId2,
                },
                new GetCommonGroupsParams
                {
                    GroupTypes = null,
                    ActiveOnly = true,
                    IncludePastGroups = true,
                    IncludeFutureGroups = true,
                    RequireMembershipToday = false,
                    IncludeRestricedMembership = false,
                    IncludeAncestors = false,
                    IncludeDescendants = true,  // This assumes that the accessible groups are directly linked to the original groups.  There is a possibility that this could get too expensive if there are lots of groups
                    GroupCanSeeAllWithinRegionWithoutMembership = store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership,
                    CanCreateVisibleOnlyToMembers = store.AssetId_CanCreateVisibleOnlyToMembers,
                    ComparisonField = string.Empty,
                    GroupCanSelectSensitive = store.AssetId_Item_Group_SelectGroupsAllowSensitive,
                    GroupCanSelectSensitiveIfGroupMember = store.AssetId_Item_Group_SelectGroupsAllowSensitiveIfGroupMember,
                    ParentIdShortList = new int[0],
                    SearchText = string.Empty,
                });

            // A HashSet collapses ids that several groups share.
            HashSet<int> conversationSeriesIdsHashSet = new();
            foreach (var group in groups)
            {
                if (!string.IsNullOrEmpty(group.ExternalId2))
                {
                    // No RemoveEmptyEntries here. Empty pieces fail TryParse below and are
                    // skipped, as are non-numeric ones.
                    foreach (var test in group.ExternalId2.Split(new char[] { ',' }))
                    {
                        // Parsing uses the invariant culture, so the result does not depend on the
                        // server locale.
                        if (int.TryParse(test, NumberStyles.Integer, CultureInfo.InvariantCulture, out int conversationSeriesId))
                        {
                            conversationSeriesIdsHashSet.Add(conversationSeriesId);
                        }
                    }
                }
            }

            return conversationSeriesIdsHashSet;
        }

        /// <summary>
        /// The matches, groups and folders of the given conversations that the user may see. Each
        /// set holds only ids that some conversation names under that entity type.
        /// </summary>
        public static ConversationEntityRestriction GetConversationEntityRestriction(IDataAccess dataAccess, IGADataAccess gaDataAccess, UserContextRoleMember roleMember, SiteParametersContext store, IList<Conversation> conversations, DateTime fromMatchDate)
        {
            // Each conversation adds its EntityId to the set for its own type. Types other than
            // Match, Group and PersonFolder add nothing.
            List<int> matchIds = conversations.Where(x => (ConversationEntityType)x.EntityType == ConversationEntityType.Match).Select(x => x.EntityId).Distinct().ToList();
            HashSet<int> groupIds = new(conversations.Where(x => (ConversationEntityType)x.EntityType == ConversationEntityType.Group).Select(x => x.EntityId));
            HashSet<int> folderIds = new(conversations.Where(x => (ConversationEntityType)x.EntityType == ConversationEntityType.PersonFolder).Select(x => x.EntityId));

            // Every set starts empty, so a type with no conversations ends up allowing nothing
            // rather than holding null.
            ConversationEntityRestriction result = new()
            {
                MatchIds = new HashSet<int>(),
                GroupIds = new HashSet<int>(),
                FolderIds = new HashSet<int>(),
            };
            // The remote access check runs only when some conversation is attached to a match.
            if (matchIds.Count > 0)
            {
                result.MatchIds = new HashSet<int>(GetMatchIdsWithAccess(dataAccess, gaDataAccess, roleMember, store, matchIds, fromMatchDate));
            }
            if (groupIds.Count > 0)
            {
                // These options differ from GetAccessibleConversationSeriesIds: inactive groups
                // are included and descendants are not. Group ids must therefore match directly.
                Group[] groups = dataAccess.GetCommonGroups(roleMember, store, new GroupFieldIndex[] { GroupFieldIndex.fldGroup },
                    new GetCommonGroupsParams
                    {
                        GroupTypes = null,
                        ActiveOnly = false,
                        IncludePastGroups = true,
                        IncludeFutureGroups = true,
                        RequireMembershipToday = false,
                        IncludeRestricedMembership = false,
                        IncludeAncestors = false,
                        IncludeDescendants = false,
                        GroupCanSeeAllWithinRegionWithoutMembership = store.AssetId_Item_Group_CanSeeAllWithinRegionWithoutMembership,
                        CanCreateVisibleOnlyToMembers = store.AssetId_CanCreateVisibleOnlyToMembers,
                        ComparisonField = string.Empty,
                        GroupCanSelectSensitive = store.AssetId_Item_Group_SelectGroupsAllowSensitive,
                        GroupCanSelectSensitiveIfGroupMember = store.AssetId_Item_Group_SelectGroupsAllowSensitiveIfGroupMember,
                        ParentIdShortList = new int[0],
                        SearchText = string.Empty,
                    });
                // Intersects the user's groups with the requested ids. A group the user has but no
                // conversation names is left out.
                result.GroupIds = new HashSet<int>(groups.Select(x => x.GroupId).Where(groupIds.Contains));
            }
            if (folderIds.Count > 0)
            {
                // Returns every folder the user can access. The intersection on the next step
                // keeps only the folders the conversations refer to.
                IList<int> accessibleFolderIds = PersonFolderHelper.GetAccessibleFolderIds(dataAccess, roleMember, false, null, false, null, store,
                    true, new int[0], null, false);
                result.FolderIds = new HashSet<int>(accessibleFolderIds.Where(folderIds.Contains));
            }
            return result;
        }

        /// <summary>
        /// Conversation counterpart of the thread filter. It loads layouts for the Stats exception
        /// and builds the restriction from the given conversations.
        /// </summary>
        public static Conversation[] RestrictByEntityIds(IDataAccess dataAccess, IGADataAccess gaDataAccess, UserContextRoleMember roleMember, SiteParametersContext store, IList<Conversation> conversations, DateTime fromMatchDate)
        {
            // An empty input returns a new empty array without querying.
            if (conversations.Count == 0)
            {
                return new Conversation[0];
            }

            ConversationEntityRestriction conversationEntityRestriction = GetConversationEntityRestriction(dataAccess, gaDataAccess, roleMember, store, conversations, fromMatchDate);
            ConversationLayout[] conversationLayouts = dataAccess.GetConversationLayouts(store);

            return RestrictByMatchIds(conversations, conversationLayouts, conversationEntityRestriction);
        }

        /// <summary>
        /// Keeps the conversations that GetIsAllowed accepts, in input order. Despite the name,
        /// group and folder restrictions apply too.
        /// </summary>
        public static Conversation[] RestrictByMatchIds(IList<Conversation> conversations, IList<ConversationLayout> conversationLayouts, ConversationEntityRestriction conversationEntityRestriction)
        {
            Dictionary<int, ConversationLayout> conversationLayoutDictionary = conversationLayouts.ToDictionary(x => x.Id);
            List<Conversation> retval = new();

            foreach (var conversation in conversations)
            {
                ConversationEntityType entityType = (ConversationEntityType)conversation.EntityType;
                if (GetIsAllowed(conversationLayoutDictionary, conversation, entityType, conversationEntityRestriction))
                {
                    retval.Add(conversation);
                }
            }

            return retval.ToArray();
        }

        /// <summary>
        /// A match conversation passes if its match is accessible, or if the layout keyed by its
        /// SubEntityId has AutoGenType Stats. Folder and group conversations need their EntityId in
        /// the matching set. Any other type is rejected.
        /// </summary>
        public static bool GetIsAllowed(Dictionary<int, ConversationLayout> conversationLayoutDictionary, Conversation conversation, ConversationEntityType type, ConversationEntityRestriction conversationEntityRestriction)
        {
            bool retval = false;

            switch (type)
            {
                case ConversationEntityType.Match:
                    if (conversationEntityRestriction.MatchIds.Contains(conversation.EntityId))
                    {
                        retval = true;
                    }
                    else
                    {
                        ConversationLayout? conversationLayout;

                        // For match conversations, SubEntityId is used as the layout id. A missing
                        // layout simply leaves the result false.
                        if (conversationLayoutDictionary.TryGetValue(conversation.SubEntityId, out conversationLayout))
                        {
                            // Stats layouts are visible even when the match itself is not
                            // accessible.
                            if (conversationLayout!.AutoGenType == ConversationAutoGenType.Stats)
                            {
                                retval = true;
                            }
                        }
                    }

                    break;
                case ConversationEntityType.PersonFolder:
                    retval = conversationEntityRestriction.FolderIds.Contains(conversation.EntityId);
                    break;
                case ConversationEntityType.Group:
                    retval = conversationEntityRestriction.GroupIds.Contains(conversation.EntityId);
                    break;
            }

            return retval;
        }

        /// <summary>
        /// Returns ExpressionValue.Null if the formula fails to parse or evaluation throws. The
        /// parse error text is discarded.
        /// </summary>
        public static ExpressionValue TryEvaluateExpression(string formula, ConversationThread thread, IExpressionFunctions expressionFunctions)
        {
            string errorString;

            if (Expression.TryParse(formula, expressionFunctions, out Expression? expression, out errorString))
            {
                try
                {
                    // Names in the formula are resolved against this thread's values.
                    ConversationThreadNameTable nameTable = new(thread);
                    return expression!.Evaluate(nameTable);
                }
                catch (Exception)
                {
                    // Do nothing
                }
            }

            return ExpressionValue.Null;
        }

        /// <summary>
        /// Passes when there is no formula, or when the formula yields a non-zero number. A result
        /// of 0 fails, and so does one that gives no double, including a failed parse.
        /// </summary>
        public static bool IsValidConversationThread(string formula, ConversationThread thread, IExpressionFunctions expressionFunctions)
        {
            bool retval = false;
            if (string.IsNullOrEmpty(formula))
            {
                retval = true;
            }
            else
            {
                double? value = TryEvaluateExpression(formula, thread, expressionFunctions).AsNullableDouble();
                retval = value.HasValue && value.Value != 0.0;
            }

            return retval;
        }

        /// <summary>
        /// Looks up the role type's Code and maps its Description to an official on the match. For
        /// example, "Official3Id" gives GetOfficialIdByIndex(2).
        /// </summary>
        public static int GetPersonId(int roleTypeId, Dictionary<int, Code> codes, Match match)
        {
            // Used as the result when the match is null, the role type has no code, or the
            // Description is not one of the five handled below.
            int retval = UnknownCreatorPersonId;

            Code? code;
            if (match != null && codes.TryGetValue(roleTypeId, out code!))
            {
                switch (code.Description)
                {
                    case SupportedRoleType.Official1Id:
                        retval = match.GetOfficialIdByIndex(0);
                        break;
                    case SupportedRoleType.Official2Id:
                        retval = match.GetOfficialIdByIndex(1);
                        break;
                    case SupportedRoleType.Official3Id:
                        retval = match.GetOfficialIdByIndex(2);
                        break;
                    case SupportedRoleType.Official4Id:
                        retval = match.GetOfficialIdByIndex(3);
                        break;
                    // Only the first video official is resolved. Other SupportedRoleType values
                    // keep the default.
                    case SupportedRoleType.VideoOfficial1Id:
                        retval = match.VideoOfficialId;
                        break;
                }
            }

            return retval;
        }

        /// <summary>
        /// Each known order returns a new list. OrderBy is stable, so ties keep their input order.
        /// An unrecognised order returns the same list instance, unsorted.
        /// </summary>
        public static List<ConversationThread> Sort(ConversationThreadSortOrder value, List<ConversationThread> values, ICollection<Code> ratings, ICollection<Code> triggers)
        {
            List<ConversationThread> retval = values;

            switch (value)
            {
                case ConversationThreadSortOrder.GameTimeAscending:
                    retval = values.OrderBy(x => x.Period).ThenBy(x => x.MarkInMillisecs).ToList();
                    break;
                case ConversationThreadSortOrder.RatingAscendingThenGameTimeAscending:
                    // Threads whose Rating matches no code sort with key 0. A rating whose
                    // SortOrder is 1 therefore follows unrated threads.
                    retval = values.OrderBy(x => ratings.FirstOrDefault(z => z.CodeId == x.Rating)?.SortOrder ?? 0).ThenBy(x => x.Period).ThenBy(x => x.MarkInMillisecs).ToList();
                    break;
                case ConversationThreadSortOrder.DateCreatedAscending:
                    retval = values.OrderBy(z => z.DateCreatedUtc).ThenBy(x => x.MarkInMillisecs).ToList();
                    break;
                case ConversationThreadSortOrder.DateCreatedDescending:
                    // Only the creation date is descending. Ties are still broken by
                    // MarkInMillisecs ascending.
                    retval = values.OrderByDescending(z => z.DateCreatedUtc).ThenBy(x => x.MarkInMillisecs).ToList();
                    break;
                case ConversationThreadSortOrder.TriggerAreaAscendingThenGameTimeAscending:
                    // Works like the rating sort, but keyed on the trigger area's SortOrder.
                    // Unmatched areas also get 0.
                    retval = values.OrderBy(x => triggers.FirstOrDefault(z => z.CodeId == x.TriggerAreaId)?.SortOrder ?? 0).ThenBy(x => x.Period).ThenBy(x => x.MarkInMillisecs).ToList();
                    break;
            }

            return retval;
        }

        public static bool ThreadsWithSourceIdsExist(UserContextRoleMember roleMember, List<int> sourceThreadIds, List<int> conversationIds, IDataAccess dataAccess, IGADataAccess gaDataAccess, SiteParametersContext store)
        {
            // Only threads that pass the access filter count. Passing null fields leaves the field
            // selection to the data layer.
            return FindAllByConversationIds(dataAccess, gaDataAccess, roleMember, store, null, conversationIds).Any(existingThread => sourceThreadIds.Contains(existingThread.SourceThreadId));
        }

        public static bool ThreadsWithTrxIdsExist(UserContextRoleMember roleMember, List<int> sourceTrxIds, List<int> conversationIds, IDataAccess dataAccess, IGADataAccess gaDataAccess, SiteParametersContext store)
        {
            // Same access-filtered lookup, matching on TrxId instead of SourceThreadId.
            return FindAllByConversationIds(dataAccess, gaDataAccess, roleMember, store, null, conversationIds).Any(x => sourceTrxIds.Contains(x.TrxId));
        }

        /// <summary>
        /// Code descriptions that GetPersonId compares against.
        /// </summary>
        public static class SupportedRoleType
        {
            public const string Official1Id = "Official1Id";
            public const string Official2Id = "Official2Id";
            public const string Official3Id = "Official3Id";
            public const string Official4Id = "Official4Id";
            public const string Official5Id = "Official5Id";
            public const string Official6Id = "Official6Id";
            public const string Official7Id = "Official7Id";
            public const string Official8Id = "Official8Id";
            public const string Official9Id = "Official9Id";
            public const string VideoOfficial1Id = "VideoOfficial1Id";
            public const string VideoOfficial2Id = "VideoOfficial2Id";
        }
    }
}
