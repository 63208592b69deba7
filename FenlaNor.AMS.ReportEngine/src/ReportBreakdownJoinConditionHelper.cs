/*
 * Converts between expression trees and nested breakdown join conditions and reads those trees
 * back. BuildCondition turns an And/Or/Name/Bracket expression into Equals leaves under And/Or
 * parents. GetFormula renders one side of such a tree as a formula of bracketed field names, and
 * GetFields flattens either side into a field list. EqualsForResolver compares two trees by
 * structure, and every method recurses through ChildConditions.
 */
using FenlaNor.AMS.Reporting;
using System;

namespace FenlaNor.AMS.ReportEngine {
	public static class ReportBreakdownJoinConditionHelper {
		/// <summary>
		/// Nulls match only nulls, and a null field or child list counts as equal to an empty one.
		/// Fields compare ordinally and children compare position by position, so And(A,B) and
		/// And(B,A) are unequal.
		/// </summary>
		internal static bool EqualsForResolver(ReportBreakdownJoinCondition joinCondition1, ReportBreakdownJoinCondition joinCondition2) {
			if((joinCondition1 == null) != (joinCondition2 == null)) return false;

			if(joinCondition1 != null) {
				if(joinCondition1.Type != joinCondition2.Type) return false;

				if(string.IsNullOrEmpty(joinCondition1.TargetField) != string.IsNullOrEmpty(joinCondition2.TargetField)) return false;
				if(!string.IsNullOrEmpty(joinCondition1.TargetField)) {
					if(!joinCondition1.TargetField.Equals(joinCondition2.TargetField, StringComparison.Ordinal)) return false;
				}

				if(string.IsNullOrEmpty(joinCondition1.LocalField) != string.IsNullOrEmpty(joinCondition2.LocalField)) return false;
				if(!string.IsNullOrEmpty(joinCondition1.LocalField)) {
					if(!joinCondition1.LocalField.Equals(joinCondition2.LocalField, StringComparison.Ordinal)) return false;
				}

				if((joinCondition1.ChildConditions == null || joinCondition1.ChildConditions.Length == 0) != (joinCondition2.ChildConditions == null || joinCondition2.ChildConditions.Length == 0)) return false;
				if(joinCondition1.ChildConditions != null && joinCondition1.ChildConditions.Length > 0) {
					if(joinCondition1.ChildConditions.Length != joinCondition2.ChildConditions.Length) return false;
					for(int i = 0; i < joinCondition1.ChildConditions.Length; i++) {
						if(!EqualsForResolver(joinCondition1.ChildConditions[i], joinCondition2.ChildConditions[i])) return false;
					}
				}
			}

			return true;
		}
		/// <summary>
		/// Runs the four-output overload and keeps only the local or the target list; conditionType
		/// is passed through unchanged.
		/// </summary>
		internal static void GetFields(ReportBreakdownJoinCondition joinCondition, bool useLocalField, out ReportBreakdownConditionType conditionType, out string[] fields) {
			string[] localFields, targetFields;
			GetFields(joinCondition, out conditionType, out localFields, out targetFields);
			if(useLocalField) {
				fields = localFields;
			} else {
				fields = targetFields;
			}
		}
		internal static void GetFields(ReportBreakdownJoinCondition joinCondition, out ReportBreakdownConditionType conditionType, out string[] localFields, out string[] targetFields) {
			// The value -1 marks no condition: a null input keeps this value and leaves both lists
			// null. Types other than Equals, And or Or keep their own type but return null lists.
			conditionType = (ReportBreakdownConditionType)(-1);
			localFields = null;
			targetFields = null;

			if(joinCondition != null) {
				conditionType = joinCondition.Type;
				switch(conditionType) {
					case ReportBreakdownConditionType.Equals:
						if(!string.IsNullOrEmpty(joinCondition.LocalField)) {
							localFields = new string[] { joinCondition.LocalField };
						}
						if(!string.IsNullOrEmpty(joinCondition.TargetField)) {
							targetFields = new string[] { joinCondition.TargetField };
						}
						break;
					case ReportBreakdownConditionType.And:
					case ReportBreakdownConditionType.Or:
						// Child lists are appended in child order, depth first, so And(A=X,
						// Or(B=Y, C=Z)) yields local {A,B,C} and target {X,Y,Z}. Children with no
						// fields add nothing, and duplicates are kept.
						foreach(ReportBreakdownJoinCondition childJoinCondition in joinCondition.ChildConditions) {
							ReportBreakdownConditionType childConditionType;
							string[] childLocalFields, childTargetFields;
							GetFields(childJoinCondition, out childConditionType, out childLocalFields, out childTargetFields);
							if(childLocalFields != null && childLocalFields.Length > 0) {
								if(localFields == null) {
									// The first non-empty child list is adopted as is;
									// Array.Resize then allocates a new array for later appends,
									// so the child's array itself is not extended.
									localFields = childLocalFields;
								} else {
									int prevLength = localFields.Length;
									Array.Resize(ref localFields, localFields.Length + childLocalFields.Length);
									Array.Copy(childLocalFields, 0, localFields, prevLength, childLocalFields.Length);
								}
							}
							if(childTargetFields != null && childTargetFields.Length > 0) {
								if(targetFields == null) {
									targetFields = childTargetFields;
								} else {
									int prevLength = targetFields.Length;
									Array.Resize(ref targetFields, targetFields.Length + childTargetFields.Length);
									Array.Copy(childTargetFields, 0, targetFields, prevLength, childTargetFields.Length);
								}
							}
						}
						break;
				}
			}
		}

		public static string GetFormula(ReportBreakdownJoinCondition joinCondition, bool useLocalField) {
			return GetFormula(joinCondition, useLocalField, (ReportBreakdownConditionType)(-1));
		}
		/// <summary>
		/// The parent type decides parentheses: only an And under an Or, or an Or under an And, is
		/// wrapped, and the top-level call passes -1 so the outermost group stays bare. For
		/// example, And(A, Or(B, C)) gives [A] AND ([B] OR [C]).
		/// </summary>
		private static string GetFormula(ReportBreakdownJoinCondition joinCondition, bool useLocalField, ReportBreakdownConditionType parentConditionType) {
			if(joinCondition == null) return null;

			switch(joinCondition.Type) {
				case ReportBreakdownConditionType.Equals:
					string fieldName;
					if(useLocalField) {
						fieldName = joinCondition.LocalField;
					} else {
						fieldName = joinCondition.TargetField;
					}
					// A leaf with no field on the chosen side yields null, and the parent skips
					// it.
					if(string.IsNullOrEmpty(fieldName)) return null;
					return '[' + fieldName + ']';
				case ReportBreakdownConditionType.And:
				case ReportBreakdownConditionType.Or:
					string operatorString;
					bool embedInParentheses;
					if(joinCondition.Type == ReportBreakdownConditionType.And) {
						operatorString = " AND ";
						embedInParentheses = parentConditionType == ReportBreakdownConditionType.Or;
					} else {
						operatorString = " OR ";
						embedInParentheses = parentConditionType == ReportBreakdownConditionType.And;
					}
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					// Starts empty so the first kept formula gets no leading operator. The
					// operator is set only after a non-empty child, so skipped children leave no
					// stray AND or OR.
					string thisOperatorString = string.Empty;
					foreach(ReportBreakdownJoinCondition childJoinCondition in joinCondition.ChildConditions) {
						string formula = GetFormula(childJoinCondition, useLocalField, joinCondition.Type);
						if(!string.IsNullOrEmpty(formula)) {
							sb.Append(thisOperatorString).Append(formula);
							thisOperatorString = operatorString;
						}
					}
					if(embedInParentheses && sb.Length > 0) {
						sb.Insert(0, '(');
						sb.Append(')');
					}
					// An And or Or whose children all produce nothing returns an empty string, not
					// null.
					return sb.ToString();
				default:
					return null;
			}
		}

		/// <summary>
		/// Each Name node becomes an Equals leaf that pairs the identifier with joinWithField, on
		/// the side chosen by expressionFieldsAreLocal. A Bracket node keeps only its first child,
		/// and other node types give null.
		/// </summary>
		public static ReportBreakdownJoinCondition BuildCondition(FenlaNor.AMS.Expressions.Expression expression, bool expressionFieldsAreLocal, string joinWithField) {
			switch(expression.NodeType) {
				case FenlaNor.AMS.Expressions.ExpressionNodeType.Bracket:
					if(expression.Children == null || expression.Children.Count <= 0) return null;
					return BuildCondition(expression.Children[0], expressionFieldsAreLocal, joinWithField);
				case FenlaNor.AMS.Expressions.ExpressionNodeType.Name:
					string identifier = expression.Name;
					if(string.IsNullOrEmpty(identifier)) return null;
					string localField, targetField;
					if(expressionFieldsAreLocal) {
						localField = identifier;
						targetField = joinWithField;
					} else {
						localField = joinWithField;
						targetField = identifier;
					}
					return ReportBreakdownJoinCondition.CreateLeaf(ReportBreakdownConditionType.Equals, localField, targetField);
				case FenlaNor.AMS.Expressions.ExpressionNodeType.And:
				case FenlaNor.AMS.Expressions.ExpressionNodeType.Or:
					if(expression.Children == null || expression.Children.Count <= 0) return null;
					ReportBreakdownJoinCondition[] childConditions = new ReportBreakdownJoinCondition[expression.Children.Count];
					int children = 0;
					foreach(FenlaNor.AMS.Expressions.Expression childExpression in expression.Children) {
						// The index advances only on a non-null result, so the next child
						// overwrites a null and the kept conditions stay packed at the front.
						childConditions[children] = BuildCondition(childExpression, expressionFieldsAreLocal, joinWithField);
						if(childConditions[children] != null) children++;
					}
					if(children <= 0) return null;
					// A single surviving child is returned without a parent, so Or(x, unsupported)
					// becomes just the leaf for x. The resize below trims the unused tail before
					// the parent is created.
					if(children == 1) return childConditions[0];
					ReportBreakdownConditionType conditionType;
					if(expression.NodeType == FenlaNor.AMS.Expressions.ExpressionNodeType.And) {
						conditionType = ReportBreakdownConditionType.And;
					} else {
						conditionType = ReportBreakdownConditionType.Or;
					}
					Array.Resize(ref childConditions, children);
					return ReportBreakdownJoinCondition.CreateParent(conditionType, childConditions);
				default:
					return null;
			}
		}
	}
}
