/*
 * Builds filter conditions for Conversation queries and runs them through ConversationOrm in
 * synchronous and asynchronous forms. Each condition is built from optional id lists, where a null
 * list adds no test. A separator variable inserts AND only between parts that are present. The
 * visibility condition comes from site parameters and is merged into the id-based search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DalneTor.Data;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
	public static class ConversationDB
	{
		/// <summary>
		/// Returns an empty string when there is no entity-type list and no configured sub-entity
		/// ids. Callers treat that as meaning no visibility limit applies.
		/// </summary>
		public static string GetVisibleConversationsSqlCondition(IOrm orm, SiteParametersContext store, ICollection<ConversationEntityType> conversationEntityTypes)
		{
			var ids = store.VisibleConversationSubEntityIds;
			if (conversationEntityTypes == null && string.IsNullOrEmpty(ids))
			{
				return string.Empty;
			}
			SqlBuilder condition = orm.CreateSqlBuilder();
			condition.Append("(");
			var sep = string.Empty;
			if (conversationEntityTypes != null)
			{
				condition.AppendNameIn(ConversationFieldIndex.fldEntityType, conversationEntityTypes);
				sep = " AND ";
			}
			if (!string.IsNullOrEmpty(ids))
			{
				// The setting is read as comma-separated integers with empty items dropped, so
				// "3,,7" gives [3, 7]. A token that is not a number makes int.Parse throw.
				var conversationItemTypeIds = Array.ConvertAll(ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), token => int.Parse(token, System.Globalization.CultureInfo.InvariantCulture));
				// sep is empty when no entity-type list was given, so the sub-entity test then
				// stands alone inside the brackets.
				condition.Append(sep);
				condition.AppendNameIn(ConversationFieldIndex.fldSubEntityId, conversationItemTypeIds);
			}
			condition.Append(")");
			return condition.ToString();
		}

		public static Conversation[] GetConversations(IOrm orm, ConversationFieldIndex[] fieldIndexes, IList<int> conversationLayoutIds, IList<int> matchIds)
		{
			return ConversationOrm.FindAll(orm, fieldIndexes, GetConversationsSqlCondition(orm, conversationLayoutIds, matchIds), null, -1);
		}

		public static async Task<Conversation[]> GetConversationsAsync(IOrm orm, ConversationFieldIndex[] fieldIndexes, IList<int> conversationLayoutIds, IList<int> matchIds)
		{
			return await ConversationOrm.FindAllAsync(orm, fieldIndexes, GetConversationsSqlCondition(orm, conversationLayoutIds, matchIds), null, -1);
		}

		/// <summary>
		/// Both lists are optional. With both null the result is an empty condition, and with both
		/// given they are joined by AND.
		/// </summary>
		private static string GetConversationsSqlCondition(IOrm orm, IList<int> conversationLayoutIds, IList<int> matchIds)
		{
			SqlBuilder builder = orm.CreateSqlBuilder();
			var sep = string.Empty;
			if (conversationLayoutIds != null)
			{
				builder.Append(sep).AppendNameIn(ConversationFieldIndex.fldSubEntityId, conversationLayoutIds);
				sep = " AND ";
			}
			if (matchIds != null)
			{
				builder.Append(sep).AppendNameIn(ConversationFieldIndex.fldEntityId, matchIds);
				sep = " AND ";
			}
			return builder.ToString();
		}

		public static async Task<Conversation[]> FindAllByConversationIdsAsync(IOrm orm, SiteParametersContext store, ConversationFieldIndex[] fieldIndexes, ICollection<Int32> conversationIds, ICollection<ConversationEntityType> conversationEntityTypes, ICollection<Int32> conversationEntityIds)
		{
			return await ConversationOrm.FindAllAsync(orm, fieldIndexes, FindAllByConversationIdsSqlCondition(orm, store, conversationIds, conversationEntityTypes, conversationEntityIds), null, -1);
		}

		public static Conversation[] FindAllByConversationIds(IOrm orm, SiteParametersContext store, ConversationFieldIndex[] fieldIndexes, ICollection<Int32> conversationIds, ICollection<ConversationEntityType> conversationEntityTypes, ICollection<Int32> conversationEntityIds)
		{
			return ConversationOrm.FindAll(orm, fieldIndexes, FindAllByConversationIdsSqlCondition(orm, store, conversationIds, conversationEntityTypes, conversationEntityIds), null, -1);
		}

		/// <summary>
		/// Each id list that is present adds an IN test. The visibility condition is then added in
		/// its own brackets, so its inner structure cannot mix with the surrounding AND parts.
		/// </summary>
		private static string FindAllByConversationIdsSqlCondition(IOrm orm, SiteParametersContext store, ICollection<Int32> conversationIds, ICollection<ConversationEntityType> conversationEntityTypes, ICollection<Int32> conversationEntityIds)
		{
			SqlBuilder condition = orm.CreateSqlBuilder();
			string condPrefix = string.Empty;
			if (conversationIds != null)
			{
				condition.Append(condPrefix).AppendNameIn(ConversationFieldIndex.fldId, conversationIds);
				condPrefix = " AND ";
			}
			if (conversationEntityIds != null)
			{
				condition.Append(condPrefix).AppendNameIn(ConversationFieldIndex.fldEntityId, conversationEntityIds);
				condPrefix = " AND ";
			}
			// When the site has no visibility setting and no entity types are given, this is empty
			// and nothing further is appended.
			var visibleSql = GetVisibleConversationsSqlCondition(orm, store, conversationEntityTypes);
			if (!string.IsNullOrEmpty(visibleSql))
			{
				condition.Append(condPrefix).Append(" (").Append(visibleSql).Append(")");
			}
			return condition.ToString();
		}

		public static Conversation[] FindAllByConversationIds(IOrm orm, ICollection<Int32> conversationIds)
		{
			return ConversationOrm.FindAll(orm, null, FindAllByConversationIdsSqlCondition(orm, conversationIds), null, -1);
		}

		public static async Task<Conversation[]> FindAllByConversationIdsAsync(IOrm orm, ICollection<Int32> conversationIds)
		{
			return await ConversationOrm.FindAllAsync(orm, null, FindAllByConversationIdsSqlCondition(orm, conversationIds), null, -1);
		}

		/// <summary>
		/// A null id collection gives an empty condition, so no id filter is applied.
		/// </summary>
		private static string FindAllByConversationIdsSqlCondition(IOrm orm, ICollection<Int32> conversationIds)
		{
			SqlBuilder condition = orm.CreateSqlBuilder();
			if (conversationIds != null)
			{
				condition.AppendNameIn(ConversationFieldIndex.fldId, conversationIds);
			}
			return condition.ToString();
		}
	}
}
