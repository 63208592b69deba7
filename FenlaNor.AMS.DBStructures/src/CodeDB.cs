/*
 * Loads Code rows filtered by code type, through overloads that all end in the two raw-condition
 * methods at the bottom, which pass straight to CodeOrm. The single-type overloads build an
 * equality test and can add an active-only filter. The collection overloads skip the query for an
 * empty set and reuse the single-type path when the set has one member.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Threading.Tasks;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.Utilities;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
	public static class CodeDB
	{
		/// <summary>
		/// Leaving out activeOnly passes false, so inactive codes are included.
		/// </summary>
		public static async Task<Code[]> FindMultiAsync(IOrm orm, CodeFieldIndex[] fieldIndexes, Int32 codeTypeId, IEnumerable<CodeFieldIndex> orderByFieldIndexes)
		{
			return await FindMultiAsync(orm, fieldIndexes, codeTypeId, false, orderByFieldIndexes);
		}

		public static async Task<Code[]> FindMultiAsync(IOrm orm, CodeFieldIndex[] fieldIndexes, Int32 codeTypeId, Boolean activeOnly, IEnumerable<CodeFieldIndex> orderByFieldIndexes)
		{
			return await FindMultiAsync(orm, fieldIndexes, FindMultiSqlCondition(orm, codeTypeId, activeOnly), orderByFieldIndexes);
		}

		public static Code[] FindMulti(IOrm orm, CodeFieldIndex[] fieldIndexes, Int32 codeTypeId, IEnumerable<CodeFieldIndex> orderByFieldIndexes)
		{
			return FindMulti(orm, fieldIndexes, codeTypeId, false, orderByFieldIndexes);
		}

		public static Code[] FindMulti(IOrm orm, CodeFieldIndex[] fieldIndexes, Int32 codeTypeId, Boolean activeOnly, IEnumerable<CodeFieldIndex> orderByFieldIndexes)
		{
			return FindMulti(orm, fieldIndexes, FindMultiSqlCondition(orm, codeTypeId, activeOnly), orderByFieldIndexes);
		}

		/// <summary>
		/// With activeOnly the condition becomes fldCodeType = id AND fldIsActive = true; without
		/// it, only the code type test is used.
		/// </summary>
		private static string FindMultiSqlCondition(IOrm orm, int codeTypeId, bool activeOnly)
		{
			SqlBuilder condition = orm.CreateSqlBuilder();
			condition.AppendNameEqualsValue(CodeFieldIndex.fldCodeType, codeTypeId);
			if (activeOnly)
			{
				condition.AppendAndNameEqualsValue(CodeFieldIndex.fldIsActive, true);
			}
			return condition.ToString();
		}

		/// <summary>
		/// The default order is by code type and then by text, which groups the codes of each type
		/// together.
		/// </summary>
		public static Code[] FindMulti(IOrm orm, CodeFieldIndex[] fieldIndexes, ICollection<Int32> codeTypeIds)
		{
			return FindMulti(orm, fieldIndexes, codeTypeIds, new CodeFieldIndex[] { CodeFieldIndex.fldCodeType, CodeFieldIndex.fldText });
		}

		public static async Task<Code[]> FindMultiAsync(IOrm orm, CodeFieldIndex[] fieldIndexes, ICollection<Int32> codeTypeIds)
		{
			return await FindMultiAsync(orm, fieldIndexes, codeTypeIds, new CodeFieldIndex[] { CodeFieldIndex.fldCodeType, CodeFieldIndex.fldText });
		}

		/// <summary>
		/// An empty set returns an empty array without touching the database. A set with one id
		/// uses the equality overload and orders by text alone, so the caller's orderByFieldIndexes
		/// apply only when there are two or more ids.
		/// </summary>
		public static Code[] FindMulti(IOrm orm, CodeFieldIndex[] fieldIndexes, ICollection<Int32> codeTypeIds, IEnumerable<CodeFieldIndex> orderByFieldIndexes)
		{
			if (codeTypeIds.Count == 0)
			{
				return new Code[0];
			}
			else if (codeTypeIds.Count == 1)
			{
				return FindMulti(orm, fieldIndexes, codeTypeIds.First(), false, new CodeFieldIndex[] { CodeFieldIndex.fldText });
			}
			return FindMulti(orm, fieldIndexes, FindMultiSqlCondition(orm, codeTypeIds), orderByFieldIndexes);
		}

		public static async Task<Code[]> FindMultiAsync(IOrm orm, CodeFieldIndex[] fieldIndexes, ICollection<Int32> codeTypeIds, IEnumerable<CodeFieldIndex> orderByFieldIndexes)
		{
			if (codeTypeIds.Count == 0)
			{
				return new Code[0];
			}
			else if (codeTypeIds.Count == 1)
			{
				return await FindMultiAsync(orm, fieldIndexes, codeTypeIds.First(), false, new CodeFieldIndex[] { CodeFieldIndex.fldText });
			}
			return await FindMultiAsync(orm, fieldIndexes, FindMultiSqlCondition(orm, codeTypeIds), orderByFieldIndexes);
		}

		/// <summary>
		/// Builds a single IN test over all the given code type ids.
		/// </summary>
		private static string FindMultiSqlCondition(IOrm orm, ICollection<int> codeTypeIds)
		{
			SqlBuilder condition = orm.CreateSqlBuilder();
			condition.AppendNameIn(CodeFieldIndex.fldCodeType, codeTypeIds);
			return condition.ToString();
		}

		/// <summary>
		/// Every other overload ends here or in FindMulti below; the condition string is passed to
		/// CodeOrm unchanged.
		/// </summary>
		public static async Task<Code[]> FindMultiAsync(IOrm orm, CodeFieldIndex[] fieldIndexes, string sqlCondition, IEnumerable<CodeFieldIndex> orderByFieldIndexes)
		{
			return await CodeOrm.FindAllAsync(orm, fieldIndexes, sqlCondition, orderByFieldIndexes, -1);
		}

		public static Code[] FindMulti(IOrm orm, CodeFieldIndex[] fieldIndexes, string sqlCondition, IEnumerable<CodeFieldIndex> orderByFieldIndexes)
		{
			return CodeOrm.FindAll(orm, fieldIndexes, sqlCondition, orderByFieldIndexes);
		}
	}
}
