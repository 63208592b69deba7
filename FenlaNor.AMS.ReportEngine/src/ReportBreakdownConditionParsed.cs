using System;
using System.Collections.Generic;
using System.Globalization;
using System.Diagnostics;
using System.Text;
using DalneTor.GameAnalysis.EventRef;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using GameAnalysis = DalneTor.GameAnalysis;

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>
	/// A report breakdown condition in parsed, evaluatable form.
	/// </summary>
	public sealed class ReportBreakdownConditionParsed
	{
		/// <summary>
		/// The event reference requirements to use when generating the report.
		/// </summary>
		public const DalneTor.GameAnalysis.EventRef.EventRefRequirements EventRefRequirements =
			DalneTor.GameAnalysis.EventRef.EventRefRequirements.None;

		/// <summary>
		/// The event reference filters to support for Trx.
		/// </summary>
		public const DalneTor.GameAnalysis.EventRef.EventRefFilters EventRefSupportedFilters_Trx =
			(DalneTor.GameAnalysis.EventRef.EventRefFilters)32257;

		/// <summary>
		/// The event reference filters to support for ConversationThread.
		/// </summary>
		public const DalneTor.GameAnalysis.EventRef.EventRefFilters EventRefSupportedFilters_ConversationThread =
			DalneTor.GameAnalysis.EventRef.EventRefFilters.StatType;

		#region Variables

		/// <summary>
		/// This is evaluated by IsMatch and converted to SQL when no ID form applies.
		/// </summary>
		private readonly Expression _condition;
		/// <summary>
		/// -1 means the condition is not a pure ID list.
		/// </summary>
		private readonly ReportBreakdownType _idType;
		/// <summary>
		/// This is null whenever _idType is -1. It may be empty, which matches nothing.
		/// </summary>
		private readonly int[] _ids;

		#endregion

		/// <summary>
		/// Creates a parsed form of the specified condition, with an optional additional formula-based condition.
		/// </summary>
		/// <param name="condition">The condition to parse. May be null.</param>
		/// <param name="conditionFormula">The additional condition formula to use. May be null.</param>
		/// <param name="externalFunctions">External functions supported in the condition formula (or null).</param>
		/// <param name="constantNameTable">The object to use to resolve constant names (or null).</param>
		/// <returns>The condition, or null if the formula was invalid.</returns>
		public static ReportBreakdownConditionParsed CreateFromCondition(
			ReportBreakdownCondition condition,
			string conditionFormula,
			IExpressionFunctions externalFunctions,
			IExpressionNameTable constantNameTable)
		{
			// Only one leading '=' is removed, so the formula is parsed as a plain expression.
			if (!string.IsNullOrEmpty(conditionFormula) && conditionFormula[0] == '=')
			{
				conditionFormula = conditionFormula.Substring(1);
			}

			string exprText;
			if (condition == null)
			{
				// With neither a condition nor a formula there is nothing to test, and the result
				// is null, the same as for an invalid formula.
				if (string.IsNullOrEmpty(conditionFormula))
					return null;
				exprText = conditionFormula;
			}
			else
			{
				// -1 means no field type has been seen yet.
				ReportBreakdownType field = (ReportBreakdownType)(-1);
				exprText = BuildExpressionText(condition, conditionFormula, externalFunctions, ref field);
			}

			Expression expr;
			string errMessage;
			if (!Expression.TryParse(exprText, externalFunctions, out expr, out errMessage))
				return null;

			// Simplify resolves names from the constant table. The simplified form is kept only
			// when it is a different object.
			Expression simpleExpr = expr.Simplify(constantNameTable);
			if (expr != simpleExpr)
				expr = simpleExpr;

			// If the original condition exactly matched one of our "raw" reports we might be able to
			// convert that to a much faster query by working with the IDs directly.
			ReportBreakdownType idType = (ReportBreakdownType)(-1);
			int[] ids = null;
			// The ID shortcut is used only when no extra formula is present and the whole
			// condition tree was consumed as IDs. Any leftover part means the parsed expression
			// must be used instead.
			if (condition != null && string.IsNullOrEmpty(conditionFormula))
			{
				int[] conditionIds;
				ReportBreakdownCondition unusedCondition;
				ReportBreakdownType idType2 = GetIdTypeFromCondition(condition, out conditionIds, out unusedCondition);
				Debug.Assert(conditionIds != null || idType2 == (ReportBreakdownType)(-1));
				if (idType2 != (ReportBreakdownType)(-1) && unusedCondition == null)
				{
					idType = idType2;
					ids = conditionIds;
				}
			}

			return new ReportBreakdownConditionParsed(expr, idType, ids);
		}

		/// <summary>
		/// Builds a condition formula that matches the specified event reference items.
		/// </summary>
		/// <param name="findEventRefLevel">Used to look up an event reference level by its ID (or null).</param>
		/// <param name="breakdownType">The breakdown type the formula is built for.</param>
		/// <param name="eventRefLevelId">The ID of the event reference level.</param>
		/// <param name="eventRefItemKeys">The keys of the items to match.</param>
		/// <returns>The condition formula, or null if no items were specified.</returns>
		public static string BuildEventRefConditionFormula(
			Func<int, IEventRefLevel> findEventRefLevel,
			ReportBreakdownType breakdownType,
			int eventRefLevelId,
			string[] eventRefItemKeys)
		{
			// Returning null means no filter applies. The "1=2" results below instead mean a
			// filter that matches nothing.
			if (eventRefLevelId <= 0 || eventRefItemKeys == null || eventRefItemKeys.Length == 0)
				return null;
			if (findEventRefLevel == null)
				return "1=2";

			IEventRefLevel eventRefLevel = findEventRefLevel(eventRefLevelId);
			if (eventRefLevel == null)
				return "1=2";

			IList<IEventRefItem> items = eventRefLevel.FindItems(eventRefItemKeys);
			// Fewer items than keys means a key may be missing. The loop confirms which one. With
			// duplicate keys, every key can still be found, and building then continues normally.
			if (items.Count < eventRefItemKeys.Length)
			{
				// Any key that can't be found means nothing can match.
				foreach (string key in eventRefItemKeys)
				{
					bool found = false;
					foreach (IEventRefItem item in items)
					{
						if (string.Equals(item.Key, key, StringComparison.Ordinal))
						{
							found = true;
							break;
						}
					}
					if (!found)
						return "1=2";
				}
			}

			// The builder formats the level's condition for the given breakdown type.
			var builder = new EventRefExpressionBuilder(breakdownType);
			return eventRefLevel.BuildCondition<string>(eventRefItemKeys, builder);
		}

		private static string BuildExpressionText(
			ReportBreakdownCondition condition,
			string conditionFormula,
			IExpressionFunctions externalFunctions,
			ref ReportBreakdownType field)
		{
			var exprSb = new StringBuilder();
			switch (condition.Type)
			{
				case ReportBreakdownConditionType.Equals:
				case ReportBreakdownConditionType.NotEquals:
				case ReportBreakdownConditionType.LessThan:
				case ReportBreakdownConditionType.LessThanOrEqualTo:
				case ReportBreakdownConditionType.GreaterThan:
				case ReportBreakdownConditionType.GreaterThanOrEqualTo:
					// Every comparison leaf in the tree must use the same RawFieldType. The ref
					// parameter carries the first type found across the recursion, and a different
					// one throws.
					if (field != (ReportBreakdownType)(-1) && field != condition.RawFieldType)
						throw new InvalidOperationException("Found more than one field type (" + field + " and " + condition.RawFieldType + ")");
					field = condition.RawFieldType;
					// A comparison with no values can never be true.
					if (condition.Values.Length == 0)
					{
						// Trivially matches nothing.
						exprSb.Append("1=2");
						break;
					}
					string op;
					switch (condition.Type)
					{
						case ReportBreakdownConditionType.Equals: op = "="; break;
						case ReportBreakdownConditionType.NotEquals: op = "<>"; break;
						case ReportBreakdownConditionType.LessThan: op = "<"; break;
						case ReportBreakdownConditionType.LessThanOrEqualTo: op = "<="; break;
						case ReportBreakdownConditionType.GreaterThan: op = ">"; break;
						case ReportBreakdownConditionType.GreaterThanOrEqualTo: op = ">="; break;
						default: throw new InvalidOperationException("Unexpected condition type = " + condition.Type);
					}
					// Several values are joined with OR inside one pair of parentheses, so they
					// bind as one term. For example, field A.B with values {"1","2"} and "=" gives
					// "(A.B=1 OR A.B=2)".
					if (condition.Values.Length > 1)
						exprSb.Append('(');
					string nextOrClause = "";
					for (int valueIndex = 0; valueIndex < condition.Values.Length; valueIndex++)
					{
						string value = condition.Values[valueIndex];
						exprSb.Append(nextOrClause).Append(condition.Field).Append(op);
						int valueInt;
						double valueDouble;
						// Each value is tried in order as an integer, a double, a date, an
						// expression, and finally a string. For example, "3" gives 3, "1,000.5"
						// gives 1000.5 because thousands separators are allowed, and a date is
						// written between # marks.
						if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out valueInt))
						{
							exprSb.Append(valueInt.ToString(CultureInfo.InvariantCulture));
						}
						else if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out valueDouble))
						{
							exprSb.Append(valueDouble.ToString(CultureInfo.InvariantCulture));
						}
						else
						{
							DateTime valueDate;
							if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out valueDate))
							{
								// Invariant culture is used so the date text does not depend on
								// the machine's locale.
								exprSb.Append('#').Append(valueDate.ToString(CultureInfo.InvariantCulture)).Append('#');
							}
							else
							{
								Expression valueExpr;
								string unusedErrMessage;
								if (Expression.TryParse(value, externalFunctions, out valueExpr, out unusedErrMessage))
								{
									// Expression
									if (value.StartsWith("=", StringComparison.Ordinal))
										value = value.Substring(1); // Strip off the '='
									exprSb.Append('(').Append(value).Append(')');
								}
								else
								{
									// String
									exprSb.Append('"').Append(value).Append('"');
								}
							}
						}
						nextOrClause = " OR ";
					}
					if (condition.Values.Length > 1)
						exprSb.Append(')');
					break;
				case ReportBreakdownConditionType.And:
				case ReportBreakdownConditionType.Or:
					// And and Or need at least one child, and Not needs exactly one. Other shapes
					// throw rather than produce an empty or partial expression.
					if (condition.ChildConditions.Length == 0)
						throw new InvalidOperationException("Invalid child count for condition type " + condition.Type + " = " + condition.ChildConditions.Length);
					string op2;
					switch (condition.Type)
					{
						case ReportBreakdownConditionType.And: op2 = " AND "; break;
						case ReportBreakdownConditionType.Or: op2 = " OR "; break;
						default: throw new InvalidOperationException("Unexpected condition type = " + condition.Type);
					}
					string nextOp = "";
					for (int i = 0; i < condition.ChildConditions.Length; i++)
					{
						// Children are built with no formula, so the extra formula is added only
						// once, at the top level.
						string childExprText = BuildExpressionText(condition.ChildConditions[i], null, externalFunctions, ref field);
						exprSb.Append(nextOp).Append('(').Append(childExprText).Append(')');
						nextOp = op2;
					}
					break;
				case ReportBreakdownConditionType.Not:
					if (condition.ChildConditions.Length != 1)
						throw new InvalidOperationException("Invalid child count for condition type " + condition.Type + " = " + condition.ChildConditions.Length);
					string childExprText2 = BuildExpressionText(condition.ChildConditions[0], null, externalFunctions, ref field);
					exprSb.Append("NOT (").Append(childExprText2).Append(')');
					break;
				default:
					throw new InvalidOperationException("Unexpected condition type = " + condition.Type);
			}

			// When there is breakdown text, the result has the form "(breakdown) AND (formula)".
			// For example, "X=1" plus "Y>2" gives "(X=1) AND (Y>2)".
			if (!string.IsNullOrEmpty(conditionFormula))
			{
				bool added = false;
				if (exprSb.Length > 0)
				{
					// For the AND, we need (<breakdown>) AND (<default>) such that everything that was set up in the breakdown condition works with the defaults.
					exprSb.Insert(0, "(");
					exprSb.Append(") AND (");
					added = true;
				}
				exprSb.Append(conditionFormula);
				if (added)
					exprSb.Append(')');
			}

			string exprText = exprSb.ToString();
			return exprText;
		}

		private static ReportBreakdownType GetIdTypeFromCondition(
			ReportBreakdownCondition condition,
			out int[] ids,
			out ReportBreakdownCondition unmatchedCondition)
		{
			switch (condition.Type)
			{
				case ReportBreakdownConditionType.And:
				{
					// All of the ID children need to be the same ID type; the rest are kept as unmatched.
					ReportBreakdownType breakdownType = (ReportBreakdownType)(-1);
					HashSet<int> idsMatched = new HashSet<int>();
					bool firstIdChild = true;
					List<ReportBreakdownCondition> unmatchedChildren = new List<ReportBreakdownCondition>(condition.ChildConditions.Length);
					foreach (ReportBreakdownCondition childCondition in condition.ChildConditions)
					{
						int[] childIds;
						ReportBreakdownCondition childUnmatchedCondition;
						ReportBreakdownType childBreakdownType = GetIdTypeFromCondition(childCondition, out childIds, out childUnmatchedCondition);
						if (childBreakdownType == (ReportBreakdownType)(-1))
						{
							unmatchedChildren.Add(childCondition);
							continue;
						}
						// Within an And, ID children must all have the same breakdown type. Mixing
						// types gives up on the ID form for the entire condition.
						if (childBreakdownType != breakdownType)
						{
							if (breakdownType == (ReportBreakdownType)(-1))
							{
								breakdownType = childBreakdownType;
							}
							else
							{
								// Incompatible condition; can't be done efficiently.
								ids = null;
								unmatchedCondition = condition;
								return (ReportBreakdownType)(-1);
							}
						}
						// Only IDs present in every ID child are kept. Duplicates collapse,
						// and the order of the resulting array is not defined.
						if (firstIdChild)
							idsMatched.UnionWith(childIds);
						else
							idsMatched.IntersectWith(childIds);
						firstIdChild = false;
						if (childUnmatchedCondition != null)
							unmatchedChildren.Add(childUnmatchedCondition);
					}
					// An And with no ID children at all has nothing to reduce.
					if (breakdownType == (ReportBreakdownType)(-1))
					{
						// No match.
						ids = null;
						unmatchedCondition = condition;
						return (ReportBreakdownType)(-1);
					}
					ids = new int[idsMatched.Count];
					idsMatched.CopyTo(ids, 0);
					// Non-ID children are kept and rebuilt as a single remainder: none, the lone
					// child, or a new And of them.
					if (unmatchedChildren.Count == 0)
						unmatchedCondition = null;
					else if (unmatchedChildren.Count == 1)
						unmatchedCondition = unmatchedChildren[0];
					else
						unmatchedCondition = ReportBreakdownCondition.CreateFromChildConditions(ReportBreakdownConditionType.And, unmatchedChildren.ToArray());
					return breakdownType;

				}
				case ReportBreakdownConditionType.Or:
				{
					// All of the children need to be the same ID type combined with Or.
					ReportBreakdownType breakdownType = (ReportBreakdownType)(-1);
					HashSet<int> idsMatched = new HashSet<int>();
					foreach (ReportBreakdownCondition childCondition in condition.ChildConditions)
					{
						int[] childIds;
						ReportBreakdownCondition childUnmatchedCondition;
						ReportBreakdownType childBreakdownType = GetIdTypeFromCondition(childCondition, out childIds, out childUnmatchedCondition);
						// An Or child that is not an ID condition, or that still has a non-ID
						// remainder, prevents the whole Or from being reduced to an ID list.
						if (childBreakdownType == (ReportBreakdownType)(-1) || childUnmatchedCondition != null)
						{
							// No match.
							ids = null;
							unmatchedCondition = condition;
							return (ReportBreakdownType)(-1);
						}
						if (childBreakdownType != breakdownType)
						{
							if (breakdownType == (ReportBreakdownType)(-1))
							{
								breakdownType = childBreakdownType;
							}
							else
							{
								// Incompatible condition; can't be done efficiently.
								ids = null;
								unmatchedCondition = condition;
								return (ReportBreakdownType)(-1);
							}
						}
						idsMatched.UnionWith(childIds);
					}
					ids = new int[idsMatched.Count];
					idsMatched.CopyTo(ids, 0);
					unmatchedCondition = null;
					return breakdownType;

				}
				case ReportBreakdownConditionType.Equals:
				{
					// Check that the field is one of our ID fields and all of the values are literal integers.
					string field = condition.Field;
					// ID fields must have the form "Type.Field". The part before the first dot
					// selects the breakdown type.
					if (string.IsNullOrEmpty(field))
					{
						ids = null;
						unmatchedCondition = condition;
						return (ReportBreakdownType)(-1);
					}
					int dot = field.IndexOf('.');
					if (dot < 0)
					{
						ids = null;
						unmatchedCondition = condition;
						return (ReportBreakdownType)(-1);
					}
					string rootFieldName = field.Substring(0, dot);
					ReportBreakdownType breakdownType = ReportBreakdown.TryParseItemName(rootFieldName);
					if (breakdownType == (ReportBreakdownType)(-1))
					{
						ids = null;
						unmatchedCondition = condition;
						return (ReportBreakdownType)(-1);
					}
					string[] fieldNames = ReportBreakdown.GetKeyFieldsFromBreakdownType(breakdownType);
					// Only breakdown types with exactly one key field can be expressed as a plain
					// ID list.
					if (fieldNames == null || fieldNames.Length != 1)
					{
						// No match.
						ids = null;
						unmatchedCondition = condition;
						return (ReportBreakdownType)(-1);
					}
					if (!string.Equals(fieldNames[0], field, StringComparison.Ordinal))
					{
						// These two names differ from the breakdown's single key field, but they
						// are still accepted as the ID column for their breakdown type.
						if ((breakdownType == ReportBreakdownType.Match && field == "Match.MatchId") ||
							(breakdownType == ReportBreakdownType.Club && field == "Club.ClubId"))
						{
							// These are special fields used as the ID.
						}
						else
						{
							// No match.
							ids = null;
							unmatchedCondition = condition;
							return (ReportBreakdownType)(-1);
						}
					}
					string[] values = condition.Values;
					ids = new int[values.Length];
					int idCount = 0;
					foreach (string value in values)
					{
						// Values that are not plain invariant-culture integers are dropped without
						// error. For example, values {"5","x","7"} give ids {5,7}. If every value
						// is dropped, ids is empty, and GenerateSqlCondition then writes "1=2".
						if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out ids[idCount]))
							idCount++;
					}
					Array.Resize<int>(ref ids, idCount);
					unmatchedCondition = null;
					return breakdownType;
				}
				// Comparisons other than Equals, and Not, are never reduced to IDs.
				default:
					// No match.
					ids = null;
					unmatchedCondition = condition;
					return (ReportBreakdownType)(-1);
			}
		}

		private ReportBreakdownConditionParsed(
			Expression condition,
			ReportBreakdownType idType,
			int[] ids)
		{
			// A parsed condition always holds an expression. IdType and Ids are optional extras
			// layered on top of it.
			if (condition == null)
				throw new ArgumentNullException(nameof(condition));

			_condition = condition;
			_idType = idType;
			_ids = ids;
		}

		/// <summary>
		/// If not -1, this specifies the breakdown type of the IDs that alone satisfy the condition.
		/// </summary>
		public ReportBreakdownType IdType
		{
			get { return _idType; }
		}

		/// <summary>
		/// If non-null this specifies that the condition is satisfied by one of the specified IDs and nothing else.
		/// </summary>
		public int[] Ids
		{
			get { return _ids; }
		}

		/// <summary>
		/// Determines if this condition is satisfied by the specified values.
		/// </summary>
		/// <param name="nameTable">Used to look up values of any variables used in the condition. May be null.</param>
		/// <returns>true if the condition is satisfied, false otherwise.</returns>
		public bool IsMatch(IExpressionNameTable nameTable)
		{
			ExpressionValue value;
			try
			{
				value = _condition.Evaluate(nameTable);
			}
			catch (Exception)
			{
				// Bad. Presume no match.
				value = ExpressionValue.Null;
			}
			// Evaluation failures, null results and non-numeric results all count as no match.
			// Only a numeric value other than zero passes, so 2 passes, 0 fails and null fails.
			return (value.AsNullableDouble() ?? 0.0) != 0.0;
		}

		/// <summary>
		/// Generates a condition suitable to use in an SQL query.
		/// </summary>
		/// <param name="sqlFormatOptions">The basic formatting options for the generated SQL (null otherwise).</param>
		/// <param name="environmentNameTable">The name table for "Environment." variables (or null).</param>
		/// <param name="includeTableName">True to include table name in generated condition, false otherwise.</param>
		/// <param name="isCricket">An indication of whether we're focused on cricket.</param>
		/// <param name="isComplete">True if the SQL is a complete condition, false if there were parts that were ignored for the generated condition.</param>
		/// <returns>The generated condition text, or null if the filter can't be converted.</returns>
		public string GenerateSqlCondition(
			ExpressionSqlFormatOptions sqlFormatOptions,
			IExpressionNameTable environmentNameTable,
			bool includeTableName,
			bool isCricket,
			out bool isComplete)
		{
			string idField = null;
			// The ID form is used only when IdType is set and its breakdown has a single key
			// field. Otherwise the general expression is converted.
			if (_idType != (ReportBreakdownType)(-1))
			{
				string[] fieldNames = ReportBreakdown.GetKeyFieldsFromBreakdownType(_idType);
				if (fieldNames.Length == 1)
				{
					idField = fieldNames[0];
				}
			}
			if (idField == null)
			{
				// Use the basic formatter.
				var formatter = new DBNameFormatter(includeTableName, isCricket);
				var exprNameFormatter = new ExpressionNameSqlFormatter(formatter.FormatExpressionNameAsSql);
				return _condition.ToSqlCondition(
					exprNameFormatter,
					sqlFormatOptions,
					environmentNameTable,
					out isComplete);
			}
			StringBuilder result = new StringBuilder();
			// An empty ID list matches nothing. The result is complete either way, because the ID
			// list represents the whole condition.
			if (_ids.Length > 0)
			{
				// Use the ID-specific formatter.
				string idName = new DBNameFormatter(includeTableName, isCricket).FormatExpressionNameAsSql(
					idField,
					sqlFormatOptions,
					environmentNameTable);
				result.Append(idName);
				if (_ids.Length == 1)
				{
					// For example, ids {4} give "X=4" and ids {4,9} give "X IN (4,9)".
					result.Append('=').Append(_ids[0]);
				}
				else
				{
					result.Append(" IN ");
					char nextSep = '(';
					for (int i = 0; i < _ids.Length; i++)
					{
						result.Append(nextSep).Append(_ids[i]);
						nextSep = ',';
					}
					result.Append(')');
				}
			}
			else
			{
				// Never matches.
				result.Append("1=2");
			}
			isComplete = true;
			return result.ToString();
		}

		/// <summary>
		/// Gets the names of all variables referenced in this condition.
		/// </summary>
		/// <returns>An array of all variables referenced in this condition.</returns>
		public string[] GetReferencedNames()
		{
			return _condition.GetReferencedNames();
		}

		/// <summary>
		/// Gets the set of values that the variable could possibly be set to such that
		/// the condition could be true. Returns null if this is impossible to calculate.
		/// </summary>
		/// <param name="name">The variable name to generate the set for.</param>
		/// <param name="isValid">Gets set to true if the result is valid, false if there
		///		are condition parts that can't be evaluated (in which case the values may
		///		be a superset, but not all will be included).</param>
		/// <returns>An array of the possible values. May be null.</returns>
		public ExpressionValue[] GetNameStaticConditionValues(string name, out bool isValid)
		{
			// isValid comes straight from the range query. The conversion can still return null
			// even when isValid is true.
			return TryConvertValueRangesToValues(GetNameStaticConditionValueRanges(name, out isValid));
		}

		/// <summary>
		/// Gets the set of value ranges that the variable could possibly be set to such that
		/// the condition could be true. Returns null if this is impossible to calculate.
		/// </summary>
		/// <param name="name">The variable name to generate the set for.</param>
		/// <param name="isValid">Gets set to true if the result is valid, false if there
		///		are condition parts that can't be evaluated (in which case the ranges may
		///		be a superset, but not all will be included).</param>
		/// <returns>An array of the possible value ranges. May be null.</returns>
		public ExpressionValueRange[] GetNameStaticConditionValueRanges(string name, out bool isValid)
		{
			return _condition.GetNameStaticConditionValueRanges(name, out isValid);
		}

		/// <summary>
		/// If all of the value ranges are actually equals conditions, gets their values.
		/// </summary>
		/// <param name="valueRanges">The value ranges to combine, or null.</param>
		/// <returns>The values of all of the ranges, or null if the operation was not possible.</returns>
		public static ExpressionValue[] TryConvertValueRangesToValues(
			ExpressionValueRange[] valueRanges)
		{
			// A null input gives a null output.
			if (valueRanges == null)
				return null;
			ExpressionValue[] result = new ExpressionValue[valueRanges.Length];
			for (int i = 0; i < valueRanges.Length; i++)
			{
				ExpressionValueRange valueRange = valueRanges[i];
				// Each range must be a single non-null point where the minimum equals the maximum.
				// For example, [3,3] gives 3, while [3,5] or an open end makes the whole result
				// null.
				if (valueRange.Minimum.Type == ExpressionValueType.None ||
					valueRange.Maximum.Type == ExpressionValueType.None ||
					valueRange.Minimum.CompareTo(valueRange.Maximum) != 0)
				{
					// Not a single point. Nothing to combine.
					return null;
				}
				result[i] = valueRange.Minimum;
			}
			return result;
		}

		/// <summary>
		/// Formats database object names as SQL names.
		/// </summary>
		private sealed class DBNameFormatter
		{
			#region Variables

			private readonly bool _includeTableName;
			private readonly bool _isCricket;

			#endregion

			/// <summary>
			/// Creates a formatter that formats database object names as SQL names.
			/// </summary>
			/// <param name="includeTableName">If true, table names should be included. False is suitable for database views.</param>
			/// <param name="isCricket">True if using for cricket, false for soccer.</param>
			public DBNameFormatter(bool includeTableName, bool isCricket)
			{
				_includeTableName = includeTableName;
				_isCricket = isCricket;
			}

			/// <summary>
			/// Gets the SQL representation of a given expression name.
			/// </summary>
			/// <param name="name">The name to format.</param>
			/// <param name="sqlFormatOptions">The SQL generation format options.</param>
			/// <param name="callerState">The value passed to Expression.ToSqlCondition (may be null).</param>
			/// <returns>The corresponding name for SQL, or null.</returns>
			public string FormatExpressionNameAsSql(string name, ExpressionSqlFormatOptions sqlFormatOptions, object callerState)
			{
				switch (name)
				{
					// Reports.
					case "Group.Group": return FormatFieldName("tblGroup", GroupFieldIndex.fldGroup, _includeTableName);
					case "Person.Person": return FormatFieldName("tblPerson", PersonFieldIndex.fldPerson, _includeTableName);
					case "Person.GameAnalysisPlayerId": return FormatFieldName("tblPerson", PersonFieldIndex.fldGameAnalysisPlayerId, _includeTableName);
					case "Person.GameAnalysisOfficialId": return FormatFieldName("tblPerson", PersonFieldIndex.fldGameAnalysisOfficialId, _includeTableName);
					case "Person.GameAnalysisCoachId": return FormatFieldName("tblPerson", PersonFieldIndex.fldGameAnalysisCoachId, _includeTableName);
					case "Person.GameAnalysisPersonId": return FormatFieldName("tblPerson", PersonFieldIndex.fldGameAnalysisPersonId, _includeTableName);
					case "AssessmentLayout.AssessmentLayout": return FormatFieldName("tblLayout", LayoutFieldIndex.fldLayout, _includeTableName);
					case "Assessment.Assessment": return FormatFieldName("tblTest", AssessmentFieldIndex.fldTest, _includeTableName);
					case "Assessment.Layout": return FormatFieldName("tblTest", AssessmentFieldIndex.fldTestTemplate, _includeTableName);
					case "Assessment.Date": return FormatFieldName("tblTest", AssessmentFieldIndex.fldTestDate, _includeTableName);
					case "Consultation.Consultation": return FormatFieldName("tblConsultation", ConsultationFieldIndex.fldConsultation, _includeTableName);
					case "Consultation.Layout": return FormatFieldName("tblConsultation", ConsultationFieldIndex.fldLayout, _includeTableName);
					case "Consultation.Date": return FormatFieldName("tblConsultation", ConsultationFieldIndex.fldDateConsulted, _includeTableName);
					case "Consultation.ConsultationTypeId": return FormatFieldName("tblConsultation", ConsultationFieldIndex.fldConsultationType, _includeTableName);
					case "Consultation.MedicalType":
					// Both expression names map to the same column.
					case "Consultation.ConsultationMedicalTypeId": return FormatFieldName("tblConsultation", ConsultationFieldIndex.fldConsultationMedicalType, _includeTableName);
					case "Consultation.MedicalEvent": return FormatFieldName("tblConsultation", ConsultationFieldIndex.fldMedicalEvent, _includeTableName);
					case "Consultation.InjuryStatusId": return FormatFieldName("tblConsultation", ConsultationFieldIndex.fldInjuryStatus, _includeTableName);
					case "MedicalEvent.MedicalEvent": return FormatFieldName("tblMedicalEvent", MedicalEventFieldIndex.fldMedicalEvent, _includeTableName);
					case "MedicalEvent.Layout": return FormatFieldName("tblMedicalEvent", MedicalEventFieldIndex.fldLayout, _includeTableName);
					case "MedicalEvent.Date": return FormatFieldName("tblMedicalEvent", MedicalEventFieldIndex.fldInjuryDateTime, _includeTableName);
					case "MedicalEvent.InjuryCodeId": return FormatFieldName("tblMedicalEvent", MedicalEventFieldIndex.fldInjuryCode, _includeTableName);
					case "Audit.Audit": return FormatFieldName("tblAudit", AuditFieldIndex.fldAudit, _includeTableName);
					case "Audit.Date": return FormatFieldName("tblAudit", AuditFieldIndex.fldDateTime, _includeTableName);
					case "Audit.AuditTypeId": return FormatFieldName("tblAudit", AuditFieldIndex.fldAction, _includeTableName);
					case "Audit.Role": return FormatFieldName("tblAudit", AuditFieldIndex.fldRole, _includeTableName);
					case "Audit.Region": return FormatFieldName("tblAudit", AuditFieldIndex.fldRegion, _includeTableName);
					case "Audit.Person": return FormatFieldName("tblAudit", AuditFieldIndex.fldPerson, _includeTableName);
					case "ScheduleItem.ScheduleItem": return FormatFieldName("tblPersonScheduleItem", PersonScheduleItemFieldIndex.fldPersonScheduleItem, _includeTableName);
					case "ScheduleItem.DateStart": return FormatFieldName("tblPersonScheduleItem", PersonScheduleItemFieldIndex.fldDateStart, _includeTableName);
					case "SCPersonSession.SCPersonSession": return FormatFieldName("tblSCPersonSession", SCPersonSessionFieldIndex.fldPersonSessionId, _includeTableName);
					case "SCPersonSessionElement.SCPersonSessionElement": return FormatFieldName("tblSCEntitySessionExercise", SCEntitySessionExerciseFieldIndex.fldEntitySessionExerciseId, _includeTableName);
					case "SCSession.SCSession": return FormatFieldName("tblSCSession", SCSessionFieldIndex.fldSessionId, _includeTableName);
					case "SCSessionElement.SCSessionElement": return FormatFieldName("tblSCSessionElement", SCSessionElementFieldIndex.fldSessionElementId, _includeTableName);
					case "SCPersonSession.Date": return FormatFieldName("tblSCPersonSession", SCPersonSessionFieldIndex.fldDateSession, _includeTableName);
					case "StoredFile.StoredFile": return FormatFieldName("tblStoredFile", StoredFileFieldIndex.fldFile, _includeTableName);
					case "StoredFile.Date": return FormatFieldName("tblStoredFile", StoredFileFieldIndex.fldResourceDate, _includeTableName);
					case "StoredFile.DateUploaded": return FormatFieldName("tblStoredFile", StoredFileFieldIndex.fldDateUploadedUTC, _includeTableName);
					case "StoredFile.DateModified": return FormatFieldName("tblStoredFile", StoredFileFieldIndex.fldDateModifiedUTC, _includeTableName);
					case "Match.Match":
					case "Match.MatchId": return FormatFieldName("tblMatch", GameAnalysis.Metadata.MatchFieldIndex.fldMatch, _includeTableName);
					// The column chosen for the Match date fields depends on whether the formatter
					// is set up for cricket.
					case "Match.Date": return FormatFieldName("tblMatch", (_isCricket ? GameAnalysis.Metadata.MatchFieldIndex.fldMatchDate : GameAnalysis.Metadata.MatchFieldIndex.fldDateStart), _includeTableName);
					case "Match.DateStart": return FormatFieldName("tblMatch", (_isCricket ? GameAnalysis.Metadata.MatchFieldIndex.fldMatchDate : GameAnalysis.Metadata.MatchFieldIndex.fldDateStart), _includeTableName);
					case "Match.DateEnd": return FormatFieldName("tblMatch", (_isCricket ? GameAnalysis.Metadata.MatchFieldIndex.fldDateEnd : GameAnalysis.Metadata.MatchFieldIndex.fldDateStart), _includeTableName);
					// These columns are given by name rather than by a field index enum.
					case "Match.SeasonId": return FormatFieldName("tblMatch", "SeasonId", _includeTableName);
					case "Match.SeriesId": return FormatFieldName("tblMatch", "SeriesId", _includeTableName);
					case "Match.PoolId": return FormatFieldName("tblMatch", "PoolId", _includeTableName);
					case "Match.RoundId": return FormatFieldName("tblMatch", "RoundId", _includeTableName);
					case "Match.TeamAId": return FormatFieldName("tblMatch", "TeamAId", _includeTableName);
					case "Match.TeamBId": return FormatFieldName("tblMatch", "TeamBId", _includeTableName);
					case "Match.VenueId": return FormatFieldName("tblMatch", "VenueId", _includeTableName);
					case "Match.CuratorId": return FormatFieldName("tblMatch", "CuratorId", _includeTableName);
					case "Match.CoderId": return FormatFieldName("tblMatch", "CoderId", _includeTableName);
					case "Match.ReviewerId": return FormatFieldName("tblMatch", "ReviewerId", _includeTableName);
					case "Region.Region": return FormatFieldName("tblRegion", RegionFieldIndex.fldRegion, _includeTableName);
					case "AppActivity.AppActivity": return FormatFieldName("tblAppActivity", AppActivityFieldIndex.fldAppActivity, _includeTableName);
					case "AppActivity.DateTimeUpdatedUtc": return FormatFieldName("tblAppActivity", AppActivityFieldIndex.fldDateTimeUpdatedUtc, _includeTableName);
					case "AppActivity.DateTimeCreatedUtc": return FormatFieldName("tblAppActivity", AppActivityFieldIndex.fldDateTimeCreatedUtc, _includeTableName);
					case "Season.Season": return FormatFieldName("tblSeason", GameAnalysis.Metadata.SeasonFieldIndex.fldSeason, _includeTableName);
					case "Series.Series": return FormatFieldName("tblSeries", GameAnalysis.Metadata.SeriesFieldIndex.fldSeries, _includeTableName);
					case "Venue.Venue": return FormatFieldName("tblVenue", GameAnalysis.Metadata.VenueFieldIndex.fldVenue, _includeTableName);
					case "Club.Club": return FormatFieldName("tblClub", GameAnalysis.Metadata.ClubFieldIndex.fldClub, _includeTableName);
					case "Trx.MatchId": return FormatFieldName("tblTrx", GameAnalysis.Metadata.TrxFieldIndex.fldMatch, _includeTableName);
					case "Trx.CallNumber": return FormatFieldName("tblTrx", GameAnalysis.Metadata.TrxFieldIndex.fldCallNumber, _includeTableName);
					case "Trx.TrxId": return FormatFieldName("tblTrx", GameAnalysis.Metadata.TrxFieldIndex.fldId, _includeTableName);
					case "Trx.TrxType": return FormatFieldName("tblTrx", GameAnalysis.Metadata.TrxFieldIndex.fldTrxType, _includeTableName);
					case "Trx.ClubId": return FormatFieldName("tblTrx", GameAnalysis.Metadata.TrxFieldIndex.fldClub, _includeTableName);
					case "Trx.PlayerId": return FormatFieldName("tblTrx", GameAnalysis.Metadata.TrxFieldIndex.fldPlayer, _includeTableName);
					case "Trx.OfficialId": return FormatFieldName("tblTrx", GameAnalysis.Metadata.TrxFieldIndex.fldOfficial, _includeTableName);
					case "Trx.FreeReason": return FormatFieldName("tblTrx", GameAnalysis.Metadata.TrxFieldIndex.fldFreeReason, _includeTableName);
					case "Trx.Long1": return FormatFieldName("tblTrx", GameAnalysis.Metadata.TrxFieldIndex.fldLong1, _includeTableName);
					case "Trx.Long2": return FormatFieldName("tblTrx", GameAnalysis.Metadata.TrxFieldIndex.fldLong2, _includeTableName);
					case "Trx.Long3": return FormatFieldName("tblTrx", GameAnalysis.Metadata.TrxFieldIndex.fldLong3, _includeTableName);
					case "Trx.Long4": return FormatFieldName("tblTrx", GameAnalysis.Metadata.TrxFieldIndex.fldLong4, _includeTableName);
					case "Trx.Long5": return FormatFieldName("tblTrx", GameAnalysis.Metadata.TrxFieldIndex.fldLong5, _includeTableName);
					case "Trx.Long6": return FormatFieldName("tblTrx", GameAnalysis.Metadata.TrxFieldIndex.fldLong6, _includeTableName);
					case "Trx.Long7": return FormatFieldName("tblTrx", GameAnalysis.Metadata.TrxFieldIndex.fldLong7, _includeTableName);
					case "Trx.Long8": return FormatFieldName("tblTrx", GameAnalysis.Metadata.TrxFieldIndex.fldLong8, _includeTableName);
					case "Trx.Long9": return FormatFieldName("tblTrx", GameAnalysis.Metadata.TrxFieldIndex.fldLong9, _includeTableName);
					case "Trx.ZoneId": return FormatFieldName("tblTrx", GameAnalysis.Metadata.TrxFieldIndex.fldZone, _includeTableName);
					case "TrxCricket.MatchId": return FormatFieldName("tblTrxCricket", GameAnalysis.Metadata.TrxCricketFieldIndex.fldMatch, _includeTableName);
					case "TrxCricket.TeamBattingId": return FormatFieldName("tblTrxCricket", GameAnalysis.Metadata.TrxCricketFieldIndex.fldTeamBatting, _includeTableName);
					case "TrxCricket.InningId": return FormatFieldName("tblTrxCricket", GameAnalysis.Metadata.TrxCricketFieldIndex.fldInning, _includeTableName);
					case "TrxCricket.TrxId": return FormatFieldName("tblTrxCricket", GameAnalysis.Metadata.TrxCricketFieldIndex.fldId, _includeTableName);
					case "TrxCricket.TrxType": return FormatFieldName("tblTrxCricket", GameAnalysis.Metadata.TrxCricketFieldIndex.fldTrxTypeId, _includeTableName);
					case "Tournament.TournamentId": return FormatFieldName("tblTournament", TournamentFieldIndex.fldTournament, _includeTableName);
					case "Tournament.TournamentTypeId": return FormatFieldName("tblTournament", TournamentFieldIndex.fldTournamentType, _includeTableName);
					case "TournamentType.TournamentTypeId": return FormatFieldName("tblTournamentType", TournamentTypeFieldIndex.fldTournamentTypeId, _includeTableName);
					case "Conversation.ConversationId": return FormatFieldName("tblConversation", ConversationFieldIndex.fldId, _includeTableName);
					case "Conversation.DateCreatedUtc": return FormatFieldName("tblConversation", ConversationFieldIndex.fldDateCreatedUtc, _includeTableName);
					case "Conversation.DateModifiedUtc": return FormatFieldName("tblConversation", ConversationFieldIndex.fldDateModifiedUtc, _includeTableName);
					case "ConversationThread.ConversationThreadId": return FormatFieldName("tblConversationThread", ConversationThreadFieldIndex.fldId, _includeTableName);
					case "ConversationThread.DateCreatedUtc": return FormatFieldName("tblConversationThread", ConversationThreadFieldIndex.fldDateCreatedUtc, _includeTableName);
					case "ConversationThread.DateModifiedUtc": return FormatFieldName("tblConversationThread", ConversationThreadFieldIndex.fldDateModifiedUtc, _includeTableName);
					case "ConversationThreadRole.ThreadId": return FormatFieldName("tblConversationThreadRole", ConversationThreadRoleFieldIndex.fldThreadId, _includeTableName);
					case "ConversationThreadRole.RoleTypeId": return FormatFieldName("tblConversationThreadRole", ConversationThreadRoleFieldIndex.fldRoleTypeId, _includeTableName);
					case "ConversationThreadRole.PersonId": return FormatFieldName("tblConversationThreadRole", ConversationThreadRoleFieldIndex.fldPersonId, _includeTableName);
					case "ConversationThreadComment.ConversationThreadCommentId": return FormatFieldName("tblConversationThreadComment", ConversationThreadCommentFieldIndex.fldId, _includeTableName);
					case "ConversationThreadComment.DateCreatedUtc": return FormatFieldName("tblConversationThreadComment", ConversationThreadCommentFieldIndex.fldDateCreatedUtc, _includeTableName);
					case "ConversationThreadComment.DateModifiedUtc": return FormatFieldName("tblConversationThreadComment", ConversationThreadCommentFieldIndex.fldDateModifiedUtc, _includeTableName);
					case "SCProgram.SCProgramId": return FormatFieldName("tblSCProgram", SCProgramFieldIndex.fldProgramId, _includeTableName);
					case "SCWeek.SCWeekId": return FormatFieldName("tblSCWeek", SCWeekFieldIndex.fldWeekId, _includeTableName);
					case "SCPersonProgram.SCPersonProgramId": return FormatFieldName("tblSCPersonProgram", SCPersonProgramFieldIndex.fldPersonProgramId, _includeTableName);
					case "SCPersonWeek.SCPersonWeekId": return FormatFieldName("tblSCPersonWeek", SCPersonWeekFieldIndex.fldPersonWeekId, _includeTableName);
					case "Player.PlayerId": return FormatFieldName("tblPlayer", GameAnalysis.Metadata.PlayerFieldIndex.fldPlayer, _includeTableName);
					case "CodeType.CodeTypeId": return FormatFieldName("tblCodeType", CodeTypeFieldIndex.fldCodeType, _includeTableName);
					case "Code.CodeTypeId": return FormatFieldName("tblCode", CodeFieldIndex.fldCodeType, _includeTableName);
					case "Code.Code": return FormatFieldName("tblCode", CodeFieldIndex.fldCode, _includeTableName);
					case "SCType.SCType": return FormatFieldName("tblSCType", SCTypeFieldIndex.fldTypeId, _includeTableName);
					case "SCPersonSession.TimeMinutes": return FormatFieldName("tblSCPersonSession", SCPersonSessionFieldIndex.fldTimeMinutes, _includeTableName);
					case "SCPersonSession.ActualTimeMinutes": return FormatFieldName("tblSCPersonSession", SCPersonSessionFieldIndex.fldActualTimeMinutes, _includeTableName);
					default:
						// "Environment." names are replaced by their literal value from the name
						// table passed as caller state. Any other unknown name returns null,
						// meaning it cannot be converted to SQL.
						if (name != null && name.StartsWith("Environment.", StringComparison.Ordinal))
						{
							IExpressionNameTable nameTable = callerState as IExpressionNameTable;
							if (nameTable != null)
							{
								var value2 = nameTable.GetValue(name);
								switch (value2.Type)
								{
									case ExpressionValueType.DateTime:
										// sqlFormatOptions must be non-null for date and string
										// values, because its delimiter and prefix are read here.
										return Expression.FormatSqlValue(value2.AsNullableDate().Value, sqlFormatOptions.DateLiteralDelimiter);
									case ExpressionValueType.Double:
										return Expression.FormatSqlValue(value2.AsNullableDouble().Value);
									case ExpressionValueType.String:
										return Expression.FormatSqlValue(value2.AsString(), sqlFormatOptions.StringLiteralPrefix);
									default:
										Debug.Assert(false, "Unexpected ExpressionValueType " + value2.Type + ".");
										break;
								}
							}
						}
						return null;
				}
			}

			#region Utility Functions

			private static string FormatFieldName(string tableName, Enum fieldName, bool includeTableName)
			{
				// The enum member name is used as the column name. Renaming an enum member
				// therefore changes the generated SQL.
				return FormatFieldName(tableName, fieldName.ToString(), includeTableName);
			}

			private static string FormatFieldName(string tableName, string fieldName, bool includeTableName)
			{
				// Leaving out the table name yields a bare column, suitable for database views.
				if (includeTableName)
					return tableName + "." + fieldName;
				return fieldName;
			}

			#endregion
		}
	}
}
