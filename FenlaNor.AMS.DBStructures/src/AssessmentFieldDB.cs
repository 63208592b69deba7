/*
 * Loads the AssessmentField rows that belong to one assessment, in a synchronous and an
 * asynchronous form. Both forms share one condition builder and pass the caller's field list
 * through to AssessmentFieldOrm.
 */
using System;
using System.Threading.Tasks;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.Utilities;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
	public static class AssessmentFieldDB
	{
		public static AssessmentField[] FindMulti(IOrm orm, AssessmentFieldFieldIndex[] fieldIndexes, int assessmentId)
		{
			// Rows are ordered by fldId, so callers get the fields in a stable id order.
			return AssessmentFieldOrm.FindAll(orm, fieldIndexes, FindMultiSqlCondition(orm, assessmentId), new AssessmentFieldFieldIndex[] { AssessmentFieldFieldIndex.fldId });
		}

		public static async Task<AssessmentField[]> FindMultiAsync(IOrm orm, AssessmentFieldFieldIndex[] fieldIndexes, int assessmentId)
		{
			return await AssessmentFieldOrm.FindAllAsync(orm, fieldIndexes, FindMultiSqlCondition(orm, assessmentId), new AssessmentFieldFieldIndex[] { AssessmentFieldFieldIndex.fldId }, -1);
		}

		private static string FindMultiSqlCondition(IOrm orm, int assessmentId)
		{
			SqlBuilder condition = orm.CreateSqlBuilder();
			condition.AppendNameEqualsValue(AssessmentFieldFieldIndex.fldTest, assessmentId);
			return condition.ToString();
		}
	}
}
