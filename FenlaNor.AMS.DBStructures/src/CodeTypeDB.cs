/*
 * Loads CodeType rows for a set of code type ids with one IN condition, in synchronous and
 * asynchronous forms that share one condition builder.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.Utilities;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
	public static class CodeTypeDB
	{
		public static async Task<CodeType[]> FindByCodeTypeIdsAsync(IOrm orm, ICollection<Int32> codeTypeIds, CodeTypeFieldIndex[] fieldIndexes)
		{
			// An empty set returns an empty array without building an empty IN list or querying.
			if (codeTypeIds.Count == 0)
			{
				return new CodeType[0];
			}
			return await CodeTypeOrm.FindAllAsync(orm, fieldIndexes, FindByCodeTypeIdsSqlCondition(orm, codeTypeIds), null, -1);
		}

		public static CodeType[] FindByCodeTypeIds(IOrm orm, ICollection<Int32> codeTypeIds, CodeTypeFieldIndex[] fieldIndexes)
		{
			if (codeTypeIds.Count == 0)
			{
				return new CodeType[0];
			}
			return CodeTypeOrm.FindAll(orm, fieldIndexes, FindByCodeTypeIdsSqlCondition(orm, codeTypeIds), null);
		}

		private static string FindByCodeTypeIdsSqlCondition(IOrm orm, ICollection<Int32> codeTypeIds)
		{
			SqlBuilder condition = orm.CreateSqlBuilder();
			condition.AppendNameIn(CodeTypeFieldIndex.fldCodeType, codeTypeIds);
			return condition.ToString();
		}
	}
}
