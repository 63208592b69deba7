/*
 * Evaluates the formula fields of a layout for one row of values and writes each result back into
 * that row. The first `PopulateFormulaValues_Prepare` overload picks the fields whose control type
 * is Formula and parses each field's default string as an expression. The second overload finds
 * which other formulas each one names and sorts them into a dependency-respecting order.
 * `PopulateFormulaValues_OneRow` then evaluates them in that order against a name table. The table
 * is refreshed after each result, so later formulas read values produced earlier in the same pass.
 */
using System;
using System.Collections.Generic;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Layouts
{
    public static class LayoutFormulae
    {
        /// <summary>
        /// The arrays are parallel and already in evaluation order. Only the first formulaCount
        /// entries are read. `formulaFieldIndexes` holds positions in the layout row, not formula
        /// positions.
        /// </summary>
        public static void PopulateFormulaValues_OneRow(ILayoutValues newValues, int formulaCount, int[] formulaFieldIndexes, FPValueType[] formulaValueTypes, Expressions.Expression[] formulaExpressions, LayoutValueNameTable layoutValueNameTable, IDictionary<string, Expressions.ExpressionValue> extraValues)
        {
            // Loads every current field value into the name table before any formula runs, so
            // names that are not formulas resolve to the row's existing values.
            layoutValueNameTable.PopulateWithValues(newValues);
            Expressions.IExpressionNameTable prev = layoutValueNameTable;
            // Extra values are layered over the field table only when some are supplied. An empty
            // or null dictionary leaves the plain table in use.
            if (extraValues != null && extraValues.Count > 0)
            {
                prev = new ExtraValuesNameTable(layoutValueNameTable, extraValues);
            }
                
            for (int formulaIndex = 0; formulaIndex < formulaCount; formulaIndex = checked(formulaIndex + 1))
            {
                Expressions.ExpressionValue value = formulaExpressions[formulaIndex].Evaluate(prev);
                int fieldIndex = formulaFieldIndexes[formulaIndex];
                SetLayoutFieldValueFromFormulaValue(newValues, fieldIndex, formulaValueTypes[formulaIndex], value);
                // Pushes the value just written back into the name table, so a later formula
                // referencing this field sees the new result rather than the stale one.
                layoutValueNameTable.PopulateOneValue(fieldIndex, newValues);
            }
        }

        public static void SetLayoutFieldValueFromFormulaValue(ILayoutValues values, int fieldIndex, FPValueType valueType, Expressions.ExpressionValue value)
        {
            // The field is marked absent before conversion. When the expression value cannot be
            // converted to the target type, no setter is called and the field stays marked as not
            // present.
            values.SetFieldIsPresent(fieldIndex, false);
            switch (valueType)
            {
                case FPValueType.Integer:
                    {
                        double? numOpt = value.AsNullableDouble();
                        if (numOpt != null)
                        {
                            // `Math.Round` uses banker's rounding, so 2.5 becomes 2 and 3.5
                            // becomes 4. The checked cast throws `OverflowException` for results
                            // outside the `Int32` range.
                            values.SetInt32Value(fieldIndex, checked((int)Math.Round(numOpt.Value)));
                        }
                    }
                    break;

                case FPValueType.String:
                    {
                        string str = value.AsString();
                        if (str != null)
                        {
                            values.SetStringValue(fieldIndex, str);
                        }
                    }
                    break;

                case FPValueType.Date:
                    {
                        DateTime? dateOpt = value.AsNullableDate();
                        if (dateOpt != null)
                        {
                            values.SetDateTimeValue(fieldIndex, dateOpt.Value);
                        }
                        break;
                    }
                case FPValueType.Double:
                // Money shares the Double path and is stored as an unrounded double.
                case FPValueType.Money:
                    {
                        double? numOpt = value.AsNullableDouble();
                        if (numOpt != null)
                        {
                            values.SetDoubleValue(fieldIndex, numOpt.Value);
                        }
                    }
                    // Value types not listed here get no value; they are only marked not present.
                    break;
            }
        }
        public static void PopulateFormulaValues(LayoutField[] layoutFields, Expressions.IExpressionFunctions externalFunctions, EntityDictionary entityDictionary,  ILayoutValues newValues, IDictionary<string, Expressions.ExpressionValue> extraValues)
        {
            // Parsing and ordering happen on every call, so each call re-reads the field
            // definitions.
            PopulateFormulaValues_Prepare(layoutFields, externalFunctions, out int formulaCount, out int[] orderedFormulaFieldIndexes, out FPValueType[] orderedFormulaValueTypes, out Expressions.Expression[] orderedFormulaExpressions);

            // The name table is built only when at least one formula parsed, which avoids that
            // work for layouts without usable formulas.
            if (formulaCount > 0)
            {
                LayoutValueNameTable valText = new LayoutValueNameTable(layoutFields, entityDictionary, true);
                PopulateFormulaValues_OneRow(newValues, formulaCount, orderedFormulaFieldIndexes, orderedFormulaValueTypes, orderedFormulaExpressions, valText, extraValues);
            }
        }
        public static void PopulateFormulaValues_Prepare(LayoutField[] layoutFields, Expressions.IExpressionFunctions externalFunctions, out int formulaCount,
                out int[] orderedFormulaFieldIndexes, out FPValueType[] orderedFormulaValueTypes, out Expressions.Expression[] orderedFormulaExpressions)
        {
            int[] formulaFieldIndexes = new int[layoutFields.Length];
            Expressions.Expression[] formulaExpressions = new Expressions.Expression[layoutFields.Length];
            string[] formulaNames = new string[layoutFields.Length];
            FPValueType[] formulaValueTypes = new FPValueType[layoutFields.Length];

            formulaCount = 0;
            for (int fieldIndex = 0; fieldIndex < layoutFields.Length; fieldIndex = checked(fieldIndex + 1))
            {
                if (layoutFields[fieldIndex].ControlType == FPControlType.Formula)
                {
                    string parseError = "";
                    // `TryParse` writes straight into the next free slot. On failure formulaCount
                    // is not advanced, so that slot is overwritten by the next successful parse,
                    // and unparsable formulas are silently dropped.
                    if (Expressions.Expression.TryParse(layoutFields[fieldIndex].DefaultStringValue, externalFunctions, out formulaExpressions[formulaCount], out parseError))
                    {
                        formulaFieldIndexes[formulaCount] = fieldIndex;
                        formulaValueTypes[formulaCount] = layoutFields[fieldIndex].ValueType;
                        // Formula names are collected in the same compacted order so that name
                        // index i matches formula index i in the ordering step.
                        formulaNames[formulaCount] = layoutFields[fieldIndex].Name;
                        formulaCount = checked(formulaCount + 1);
                    }
                }
            }

            PopulateFormulaValues_Prepare(formulaCount, formulaFieldIndexes, formulaNames, formulaValueTypes, formulaExpressions, out orderedFormulaFieldIndexes, out orderedFormulaValueTypes, out orderedFormulaExpressions);
        }
        public static void PopulateFormulaValues_Prepare(int formulaCount, int[] formulaReferenceIndexes, string[] formulaNames, FPValueType[] formulaValueTypes, Expressions.Expression[] formulaExpressions,
            out int[] orderedFormulaReferenceIndexes, out FPValueType[] orderedFormulaValueTypes, out Expressions.Expression[] orderedFormulaExpressions)
        {
            // The name list holds only formula names, with exact matching. References to ordinary
            // fields count as missing and impose no ordering, because their values are already
            // present before evaluation.
            int[][] formulaReferencedNameIndexes = GetFormulaReferencedNameIndexes(formulaCount, formulaExpressions, formulaCount, formulaNames, false);
            bool[] formulaIsIndirect = GetFormulaIsIndirect(formulaCount, formulaExpressions);
            int[] evaluationOrder = GetFormulaIndexesInEvaluationOrder(formulaCount, formulaReferencedNameIndexes, formulaIsIndirect);

            orderedFormulaReferenceIndexes = new int[formulaCount];
            orderedFormulaValueTypes = new FPValueType[formulaCount];
            orderedFormulaExpressions = new Expressions.Expression[formulaCount];

            // `evaluationOrder[i]` is an index into the unordered arrays. For example, order [2,
            // 0, 1] puts formula 2's field, type and expression in position 0.
            for (int i = 0; i < formulaCount; ++i)
            {
                int orderedIndex = evaluationOrder[i];
                orderedFormulaReferenceIndexes[i] = formulaReferenceIndexes[orderedIndex];
                orderedFormulaValueTypes[i] = formulaValueTypes[orderedIndex];
                orderedFormulaExpressions[i] = formulaExpressions[orderedIndex];
            }
        }

        public static int[][] GetFormulaReferencedNameIndexes(int formulaCount, Expressions.Expression[] formulaExpressions, int nameCount, string[] names, bool allowNameAsPrefix)
        {
            int[][] result = new int[formulaCount][];

            for (int formulaIndex = 0; formulaIndex < formulaCount; formulaIndex = checked(formulaIndex + 1))
            {
                int missingNameCount;
                result[formulaIndex] = GetFormulaReferencedNameIndexes(formulaExpressions[formulaIndex], nameCount, names, allowNameAsPrefix, out missingNameCount);
            }
            return result;
        }
        /// <summary>
        /// Returns the indexes into `names` of each referenced name that matches, in reference
        /// order; duplicates are kept. Unmatched names are dropped from the result and counted in
        /// `missingNameCount`.
        /// </summary>
        public static int[] GetFormulaReferencedNameIndexes(Expressions.Expression formulaExpression, int nameCount, string[] names, bool allowNameAsPrefix, out int missingNameCount)
        {
            missingNameCount = 0;

            string[] referencedNames = formulaExpression.GetReferencedNames();
            int[] referencedNameIndexes = new int[referencedNames.Length];

            int validReferencedNameCount = 0;

            for (int x = 0; x < referencedNames.Length; x = checked(x + 1))
            {
                int found = 0;
                for (; found < nameCount; found = checked(found + 1))
                {
                    // The exact match is case-insensitive ordinal, so "Total" matches "TOTAL".
                    if (string.Equals(names[found], referencedNames[x], StringComparison.OrdinalIgnoreCase))
                    {
                        break;
                    }
                }

                // The prefix fallback runs only when no exact match exists. It lets a reference
                // such as "Order.Amount" resolve to the name "Order" via "Order." as prefix.
                if (found >= nameCount && allowNameAsPrefix)
                {
                    found = 0;
                    for (; found < nameCount; found = checked(found + 1))
                    {
                        if (referencedNames[x] != null && referencedNames[x].StartsWith(names[found] + ".", StringComparison.OrdinalIgnoreCase))
                        {
                            break;
                        }
                    }
                }

                if (found < nameCount)
                {
                    referencedNameIndexes[validReferencedNameCount] = found;
                    validReferencedNameCount = checked(validReferencedNameCount + 1);
                }
                else
                {
                    missingNameCount = checked(missingNameCount + 1);
                }
            }
            // Shrinks the array from one slot per referenced name to the number actually matched.
            Array.Resize(ref referencedNameIndexes, validReferencedNameCount);
            return referencedNameIndexes;
        }

        public static bool[] GetFormulaIsIndirect(int formulaCount, Expressions.Expression[] formulaExpressions)
        {
            bool[] result = new bool[formulaCount];
            for (int formulaIndex = 0; formulaIndex < formulaCount; formulaIndex = checked(formulaIndex + 1))
            {
                result[formulaIndex] = formulaExpressions[formulaIndex].GetIsIndirect();
            }
            return result;
        }

        /// <summary>
        /// Returns every formula index exactly once. Each pass scans all formulas, and a stuck
        /// state escalates until one formula is forced through, so the loop always ends. With
        /// formulaCount 0 the first pass ends it at once.
        /// </summary>
        public static int[] GetFormulaIndexesInEvaluationOrder(int formulaCount, int[][] formulaReferencedNameIndexes, bool[] formulaIsIndirect)
        {
            /* If formula "F" references names "A" "B" "C" directly, then "F" should be evaluated after "A" "B" and "C" have all been evaulated.
             * If "F" references them indirectly (as in CALC(A & B & C)) instead, then "F" has no evaluation precedence relative to "A" "B" and "C".
             * If order cannot be established because of a circular reference between formulas, then some of the formulas must be evaluated with
             * grace - pretending that "A" "B" and "C" values are not available (and using last value if they are available).
             * If rows are created or deleted or multiple recalc passes occur, this will result in reasonable output while stabilising to true value.
             */

            // Find evaluation sequence
            bool[] wasEvaluated = new bool[formulaCount];
            for (int formulaIndex = 0; formulaIndex < formulaCount; formulaIndex = checked(formulaIndex + 1))
            {
                wasEvaluated[formulaIndex] = false;
            }

            int unevaluatedFormulaCount = formulaCount;
            // The grace state: 0 holds back indirect formulas and requires all directly referenced
            // formulas to be done; 1 also admits indirect formulas on the same dependency test; 2
            // admits the next pending formula unconditionally. It is not reset after progress at
            // state 1, so indirect formulas stay admitted in later passes.
            int gracepenID = 0;
            int[] result = new int[formulaCount];
            int nextResult = 0;
            while (true)
            {
                int nowEvaluatedThisPass = 0;
                for (int formulaIndex = 0; formulaIndex < formulaCount; formulaIndex = checked(formulaIndex + 1))
                {
                    if (!wasEvaluated[formulaIndex])
                    {
                        bool allUsedValuesAreNowAvailable = true;

                        // State 0 blocks indirect formulas only until a pass gets stuck.
                        if (gracepenID < 2)
                        {
                            if (gracepenID == 0 && formulaIsIndirect[formulaIndex])
                            {
                                allUsedValuesAreNowAvailable = false;
                            }
                            else
                            {
                                for (int x = 0; x < formulaReferencedNameIndexes[formulaIndex].Length; x = checked(x + 1))
                                {
                                    if (!wasEvaluated[formulaReferencedNameIndexes[formulaIndex][x]])
                                    {
                                        allUsedValuesAreNowAvailable = false;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Reached only in state 2. The first unevaluated formula found is
                            // accepted without checks, and the state returns to 0 so the rest of
                            // this pass uses normal rules. For A↔B referencing each other, passes
                            // 1 and 2 accept nothing, pass 3 forces A, then B follows in the same
                            // pass because A is now done.
                            gracepenID = 0;
                        }

                        if (allUsedValuesAreNowAvailable)
                        {
                            // Formulas are appended in acceptance order. Within one pass a formula
                            // can depend on one accepted earlier in that pass, because
                            // `wasEvaluated` is updated immediately.
                            result[nextResult] = formulaIndex;
                            nextResult = checked(nextResult + 1);
                            wasEvaluated[formulaIndex] = true;
                            unevaluatedFormulaCount = checked(unevaluatedFormulaCount - 1);
                            nowEvaluatedThisPass = checked(nowEvaluatedThisPass + 1);
                        }
                    }
                }

                if (unevaluatedFormulaCount == 0)
                {
                    break;
                }
                // A pass with no progress raises the grace state one step. After two stuck passes,
                // the next pass forces one formula through.
                if (nowEvaluatedThisPass == 0)
                {
                    // We are stuck. Give this state one chance.
                    gracepenID = checked(gracepenID + 1);
                }
            }
            return result;
        }
    }
}
