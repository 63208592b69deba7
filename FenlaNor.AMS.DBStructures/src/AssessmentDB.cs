/*
 * Loads Assessment rows through AssessmentOrm by building a WHERE condition with the ORM's
 * SqlBuilder and passing it to FindAll or FindAllAsync. Each public query has a synchronous and an
 * asynchronous form that share one private condition builder, so both forms filter identically. No
 * field list and no ordering are passed; both are given as null.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.Utilities;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.DBStructures
{
	public static class AssessmentDB
	{
		public static Assessment[] GetAssessmentsByLayoutId(IOrm orm, int layoutId)
		{
			return AssessmentOrm.FindAll(orm, null, GetAssessmentsByLayoutIdSqlCondition(orm, layoutId), null);
		}

		public static async Task<Assessment[]> GetAssessmentsByLayoutIdAsync(IOrm orm, int layoutId)
		{
			return await AssessmentOrm.FindAllAsync(orm, null, GetAssessmentsByLayoutIdSqlCondition(orm, layoutId), null, -1);
		}

		/// <summary>
		/// The condition matches rows whose template field equals layoutId, for example
		/// fldTestTemplate = 5 when layoutId is 5.
		/// </summary>
		private static string GetAssessmentsByLayoutIdSqlCondition(IOrm orm, int layoutId)
		{
			SqlBuilder builder = orm.CreateSqlBuilder();
			builder.AppendNameEqualsValue(AssessmentFieldIndex.fldTestTemplate, layoutId);
			return builder.ToString();
		}

		public static Assessment[] GetAssessmentsByLayoutIdPersonIdDate(IOrm orm, int layoutId, int personId, DateTime dateTime)
		{
			return AssessmentOrm.FindAll(orm, null, GetAssessmentsByLayoutIdPersonIdDateSqlCondition(orm, layoutId, personId, dateTime), null);
		}

		public static async Task<Assessment[]> GetAssessmentsByLayoutIdPersonIdDateAsync(IOrm orm, int layoutId, int personId, DateTime dateTime)
		{
			return await AssessmentOrm.FindAllAsync(orm, null, GetAssessmentsByLayoutIdPersonIdDateSqlCondition(orm, layoutId, personId, dateTime), null, -1);
		}

		/// <summary>
		/// Every part is joined with AND, so a row must satisfy the layout, person and date tests
		/// together.
		/// </summary>
		private static string GetAssessmentsByLayoutIdPersonIdDateSqlCondition(IOrm orm, int layoutId, int personId, DateTime dateTime)
		{
			SqlBuilder builder = orm.CreateSqlBuilder();
			builder.AppendNameEqualsValue(AssessmentFieldIndex.fldTestTemplate, layoutId);
			builder.Append(" AND ");
			// The subquery keeps only assessments that have a tblAssessmentFieldPerson row for
			// personId. For personId 9 this reads roughly fldTest IN (SELECT fldAssessment FROM
			// tblAssessmentFieldPerson WHERE fldPerson = 9).
			builder.AppendName(AssessmentFieldIndex.fldTest).Append(" IN ");
			{
				builder.Append('(');
				builder.Append(" SELECT ").AppendName(AssessmentFieldPersonFieldIndex.fldAssessment);
				builder.Append("   FROM ").AppendName("tblAssessmentFieldPerson");
				builder.Append("  WHERE ").AppendNameEqualsValue(AssessmentFieldPersonFieldIndex.fldPerson, personId);
				builder.Append(')');
			}
			builder.Append(" AND ");
			// This is an equality test on the full DateTime value, so any time-of-day part must
			// match the stored value exactly.
			builder.AppendNameEqualsValue(AssessmentFieldIndex.fldTestDate, dateTime);
			return builder.ToString();
		}
	}
}
