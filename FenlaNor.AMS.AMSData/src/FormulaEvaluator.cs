/*
 * Turns a layout's formula settings into a list of FormulaResult records covering field values,
 * visibility, position, size, placeholders, GoTo targets and colours. GetEvaluateFormulaResults
 * builds an EvaluateFormulaParams, which collects one DynamicExpression per formula source across
 * layouts, fields and SVG segments. It also parses those expressions into OutputExpressions and
 * seeds per-field OutputField flags from what the client supplied. The parsed expressions are
 * evaluated in the order returned by LayoutFormulae.PopulateFormulaValues_Prepare, and value
 * results are written back into the shared ILayoutValues and name table so later expressions can
 * read them. A final pass adds benchmark-based or code-based colours for fields whose value is
 * output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using DalneTor.Core;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
    {
    /// <summary>
    /// All members are static and no static fields exist, so calls share no state; all working data
    /// lives in locals of GetEvaluateFormulaResults and is passed along explicitly.
    /// </summary>
    public static class FormulaEvaluator
        {
        #region Private Methods
        /// <summary>
        /// Bundles the three lists the evaluation pass needs, built by the constructor in a fixed
        /// order: output flags first, then dynamic expressions, then parsed expressions that refer
        /// back into the dynamic list by position.
        /// </summary>
        private sealed class EvaluateFormulaParams
            {
            /// <summary>
            /// Parsed expressions, packed at the front with trailing nulls for entries that failed
            /// to parse; each Index points into DynamicExpressions, so the two lists must stay in
            /// step.
            /// </summary>
            public IList<OutputExpression> OutputExpressions { get; set; }

            /// <summary>
            /// One entry per layout field, in the same order as the field list, recording which
            /// kinds of result may be sent for that field.
            /// </summary>
            public IList<OutputField> OutputFields { get; set; }

            /// <summary>
            /// Every formula source found on layouts, fields and SVG segments; the position in this
            /// list is the identity that OutputExpression.Index refers to.
            /// </summary>
            public IList<DynamicExpression> DynamicExpressions { get; set; }

            /// <summary>
            /// allLayoutFieldsWithExtras feeds both the output flags and the dynamic expressions,
            /// so each FieldIndex and each OutputFields position index the same list. When there
            /// are no dynamic expressions the parse step is skipped and OutputExpressions stays an
            /// empty list.
            /// </summary>
            public EvaluateFormulaParams(IList<LayoutField> allLayoutFieldsWithExtras, IList<bool> fieldWasClientSupplied,
                IList<Layout> allLayouts, IList<Layout> childWizardLayouts, IList<LayoutField> parentLayoutFields,
                IExpressionFunctions externalFunctions)
                {
                OutputFields = GetOutputFields(fieldWasClientSupplied, allLayoutFieldsWithExtras);
                DynamicExpressions = GetDynamicExpressions(allLayouts, childWizardLayouts, parentLayoutFields,
                    allLayoutFieldsWithExtras);
                OutputExpressions = new List<OutputExpression>();
                if (DynamicExpressions.Count() > 0)
                    {
                    OutputExpressions = GetOutputExpressions(DynamicExpressions, allLayoutFieldsWithExtras,
                        externalFunctions);
                    }
                }
            }

        /// <summary>
        /// Returns one past the index of the last non-null element, not the number of non-null
        /// elements, so nulls before the last filled slot are still counted. Example: [a, null, b,
        /// null] gives 3, and an empty or all-null array gives 0. Callers use it to trim the
        /// trailing nulls that GetOutputExpressions leaves behind.
        /// </summary>
        private static int GetCount<T>(T[] array)
            {
            int count = 0;

            for (int i = 0; i < array.Length; i = checked(i + 1))
                {
                if (array[i] != null)
                    {
                    count = checked(i + 1);
                    }
                }
            return count;
            }

        /// <summary>
        /// Raises, but never lowers, the one flag on the chosen OutputField that matches the
        /// expression's FormulaType. Because of |=, once any expression of that type for the field
        /// is output, the flag stays set. A negative fieldIndex, used by layout-level height and
        /// width expressions, redirects the change to the caller's shared layoutOutputField, so all
        /// layout-level expressions of one type share a single flag. FormulaType values not listed
        /// in the switch change nothing.
        /// </summary>
        private static void SetOutputFieldOutputThisExpression(DynamicExpression[] dyanmicExpressionsArray,
            int dynamicExpressionIndex, OutputField layoutOutputField,
            OutputField[] outputFieldsArray, int fieldIndex, bool outputThisExpression)
            {
            OutputField outputFieldToChange;

            if (fieldIndex >= 0)
                {
                outputFieldToChange = outputFieldsArray[fieldIndex];
                }
            else
                {
                outputFieldToChange = layoutOutputField;
                }

            switch (dyanmicExpressionsArray[dynamicExpressionIndex].Type)
                {
                case FormulaType.ValueExpression:
                    {
                    outputFieldToChange.Value |= outputThisExpression;
                    }
                    break;
                case FormulaType.GoToExpression:
                    {
                    outputFieldToChange.GoTo |= outputThisExpression;
                    }
                    break;
                case FormulaType.VisibleExpression:
                    {
                    outputFieldToChange.Visibility |= outputThisExpression;
                    }
                    break;
                case FormulaType.BackgroundColorExpression:
                    {
                    outputFieldToChange.BackgroundColorExpression |= outputThisExpression;
                    }
                    break;
                case FormulaType.ForegroundColorExpression:
                    {
                    outputFieldToChange.ForegroundColorExpression |= outputThisExpression;
                    }
                    break;
                case FormulaType.TopExpression:
                    {
                    outputFieldToChange.Top |= outputThisExpression;
                    }
                    break;
                case FormulaType.LeftExpression:
                    {
                    outputFieldToChange.Left |= outputThisExpression;
                    }
                    break;
                case FormulaType.WidthExpression:
                    {
                    outputFieldToChange.Width |= outputThisExpression;
                    }
                    break;
                case FormulaType.HeightExpression:
                    {
                    outputFieldToChange.Height |= outputThisExpression;
                    }
                    break;
                case FormulaType.PlaceholderExpression:
                    {
                    outputFieldToChange.Placeholder |= outputThisExpression;
                    }
                    break;
                }
            }

        /// <summary>
        /// Decides whether an expression's result may be sent and, for value expressions, written
        /// back. The answer is true only when GetFormulaReferencedNameIndexes reports a
        /// referencedCount of zero and every returned name index passes. An index of a Formula
        /// field passes when that field's Value flag is already set; any other index passes when
        /// the client supplied that field. An index at or beyond both layoutFields.Count and
        /// fieldWasClientSupplied.Count passes both checks, which covers names appended from extra
        /// values.
        /// </summary>
        private static bool GetOutputThisExpression(IList<bool> fieldWasClientSupplied,
            IList<Expression> orderedExpressions, int orderedExpressionIndex, string[] fieldNames,
            IList<LayoutField> layoutFields, IList<OutputField> outputFieldsArray)
            {
            bool outputThisExpression = false;

            int referencedCount;
            bool checkWizardLayouts = true;
            int[] fieldReferencedIndices = FenlaNor.AMS.Layouts.LayoutFormulae.GetFormulaReferencedNameIndexes(
                orderedExpressions[orderedExpressionIndex], fieldNames.Length, fieldNames,
                checkWizardLayouts, out referencedCount);

            if (referencedCount == 0)
                {
                outputThisExpression = true;

                for (int i = 0; i < fieldReferencedIndices.Length; i = checked(i + 1))
                    {
                    int referencedIndex = fieldReferencedIndices[i];
                    // A Formula field counts as available once an earlier expression in the
                    // evaluation order has set its Value flag; the continue skips the
                    // client-supplied check, so a computed formula field is accepted even when the
                    // client did not send it.
                    if (referencedIndex < layoutFields.Count && layoutFields[referencedIndex].ControlType == FPControlType.Formula)
                        {
                        if (outputFieldsArray[referencedIndex].Value)
                            {
                            continue;
                            }
                        else
                            {
                            outputThisExpression = false;
                            break;
                            }

                        }

                    // Example: for an expression reading fields 2 and 5, where field 5 is a plain
                    // field the client did not send, the loop stops at 5 and returns false, so the
                    // result is neither written nor sent.
                    if (referencedIndex < fieldWasClientSupplied.Count &&
                        !fieldWasClientSupplied[referencedIndex])
                        {
                        outputThisExpression = false;
                        break;
                        }

                    }
                }
            return outputThisExpression;
            }

        /// <summary>
        /// Runs the whole evaluation for one request. It returns at most one result per output
        /// dynamic expression, in dynamic-expression order, followed by benchmark or code colours
        /// for each output field. allLayoutFields, fieldWasClientSupplied and layoutValues are
        /// indexed by the same field positions, and layoutValues is modified in place as value
        /// formulas are computed. benchmarks must be non-null whenever any field's Value flag ends
        /// up set, because it is read inside that loop.
        /// </summary>
        public static IList<FormulaResult> GetEvaluateFormulaResults(IList<Benchmark> benchmarks, Person selectedPerson,
            IList<LayoutField> allLayoutFields,
            PageAction pageAction, DateTime date, ILayoutValues layoutValues, IList<bool> fieldWasClientSupplied,
            IList<Layout> allLayouts,
            IList<Layout> wizardLayouts, IList<LayoutField> wizardLayoutFields,
            EntityDictionary entityDictionary, IExpressionFunctions externalFunctions, IDictionary<string, ExpressionValue> extraValues)
            {
            EvaluateFormulaParams evaluateFormulaParams = new EvaluateFormulaParams(allLayoutFields,
                 fieldWasClientSupplied, allLayouts, wizardLayouts, wizardLayoutFields, externalFunctions);

            IList<OutputExpression> orderedExpressions = evaluateFormulaParams.OutputExpressions;
            IList<DynamicExpression> dynamicExpressions = evaluateFormulaParams.DynamicExpressions;
            IList<OutputField> outputFields = evaluateFormulaParams.OutputFields;

            // Its positions match outputFieldsArray because both come from allLayoutFields, which
            // lets the final colour loop index the two together.
            LayoutField[] layoutFieldsArray = allLayoutFields.ToArray();

            // Without a selected person, the benchmark lookup receives FP.UnknownId and
            // FP.UnknownDate; otherwise the person's PersonId is passed as the group id, together
            // with gender and date of birth.
            int genderId = FP.UnknownId;
            DateTime dob = FP.UnknownDate;

            int personGroupId = FP.UnknownId;

            if (selectedPerson != null)
                {
                personGroupId = selectedPerson.PersonId;
                genderId = selectedPerson.GenderId;
                dob = selectedPerson.DOB;
                }

            // formulaCount excludes the trailing null slots left for expressions that failed to
            // parse. Example: five dynamic expressions with two parse failures give [e0, e1, e2,
            // null, null] and a count of 3.
            int formulaCount = GetCount<OutputExpression>(orderedExpressions.ToArray());

            // Scratch flags for expressions that have no field (FieldIndex -1); every layout-level
            // expression shares this one object, in the evaluation loop and in the result loop.
            OutputField outputField = new OutputField();
            OutputField[] outputFieldsArray = outputFields.ToArray();
            DynamicExpression[] dyanmicExpressionsArray = dynamicExpressions.ToArray();

            int dynamicExpressionCount = GetCount<DynamicExpression>(dyanmicExpressionsArray);
            // fieldNames starts aligned with allLayoutFields, so a name's position is a field
            // index; extra value names are appended after them further down.
            List<string> fieldNames = allLayoutFields.Select(x => x.Name).ToList();

            // Evaluation runs only when there is at least one dynamic expression and at least one
            // parsed expression. Otherwise nothing is evaluated in this call, and only the Value
            // flags seeded from client supply drive the value results below.
            if (dynamicExpressionCount > 0 && formulaCount > 0)
                {
                // These four parallel arrays split each OutputExpression into its
                // dynamic-expression index, parsed expression, name and value type, which is the
                // input shape PopulateFormulaValues_Prepare takes. Null entries get the neutral
                // values 0, null, empty and Unknown.
                int[] dynamicExpressionsIndicesInWhichTheExpressionIndicesAppear =
                    orderedExpressions.Select(
                        x => x == null ? 0 : x.Index).ToArray();

                FenlaNor.AMS.Expressions.Expression[] orderedExpressionsArray = orderedExpressions
                    .Select(x => x == null ? null : x.Expression).ToArray();

                string[] orderedExpressionsName = orderedExpressions.Select(x => x == null ? string.Empty : x.Name).
                    ToArray();
                FPValueType[] orderedExpressionsType = orderedExpressions.Select(
                    x => x == null ? FPValueType.Unknown : x.ValueType).
                    ToArray();

                int[] orderedExpressionsDynamicExpressionIndex;
                FPValueType[] orderedExpressionsResultType;
                FenlaNor.AMS.Expressions.Expression[] orderedExpressionsReferenced;

                // Returns, for each position i, the dynamic-expression index, the result type and
                // the expression to evaluate. The loop below walks positions 0 to formulaCount-1
                // in that returned order. One formula can use another's computed value only when
                // that order puts the computed formula first.
                FenlaNor.AMS.Layouts.LayoutFormulae.PopulateFormulaValues_Prepare(formulaCount,
                    dynamicExpressionsIndicesInWhichTheExpressionIndicesAppear,
                    orderedExpressionsName, orderedExpressionsType, orderedExpressionsArray,
                    out orderedExpressionsDynamicExpressionIndex, out orderedExpressionsResultType,
                    out orderedExpressionsReferenced);

                // The name table is loaded with every current field value before any evaluation.
                // Expressions therefore read client-supplied values and, as the loop proceeds,
                // values written by earlier value formulas.
                LayoutValueNameTable layoutValueNameTable = new LayoutValueNameTable(layoutFieldsArray, entityDictionary, true);
                layoutValueNameTable.PopulateWithValues(layoutValues);

                IExpressionNameTable nameTable = layoutValueNameTable;

                // Extra values are layered over the layout name table, and their keys are appended
                // to fieldNames so that GetOutputThisExpression can resolve them. Their indices
                // fall past the field count, so they pass its checks as long as
                // fieldWasClientSupplied is no longer than the field list.
                if (extraValues != null && extraValues.Count > 0)
                    {
                    nameTable = new ExtraValuesNameTable(nameTable, extraValues);
                    fieldNames.AddRange(extraValues.Keys);
                    }

                for (int i = 0; i < formulaCount; i = checked(i + 1))
                    {
                    int dynamicExpressionIndex = orderedExpressionsDynamicExpressionIndex[i];
                    // fieldIndex is -1 for layout-level height and width expressions and the
                    // field's position otherwise; only value expressions use it for writing, and
                    // those are created only for fields.
                    int fieldIndex = dyanmicExpressionsArray[dynamicExpressionIndex].FieldIndex;

                    // The flag is recorded before evaluation even when it is false. That way the
                    // result loop knows to skip this type for the field unless another expression
                    // of the same type set it.
                    bool outputThisExpression = GetOutputThisExpression(fieldWasClientSupplied,
                        orderedExpressionsReferenced, i, fieldNames.ToArray(), layoutFieldsArray, outputFieldsArray);

                    SetOutputFieldOutputThisExpression(dyanmicExpressionsArray, dynamicExpressionIndex, outputField,
                        outputFieldsArray, fieldIndex, outputThisExpression);

                    if (outputThisExpression)
                        {
                        ExpressionValue result;
                        // Any exception from evaluation is swallowed and turned into
                        // ExpressionValue.Null, so a failing formula still stores a value and the
                        // remaining formulas keep running.
                        try
                            {
                            result = orderedExpressionsReferenced[i].Evaluate(nameTable);
                            }
                        catch
                            {
                            result = ExpressionValue.Null;
                            }

                        // Only value expressions feed back into the field data; the other types
                        // keep their result on the dynamic expression for the result loop.
                        if (dyanmicExpressionsArray[dynamicExpressionIndex].Type == FormulaType.ValueExpression)
                            {
                            // Set the value of the field
                            FenlaNor.AMS.Layouts.LayoutFormulae.SetLayoutFieldValueFromFormulaValue(layoutValues, fieldIndex,
                                orderedExpressionsResultType[i], result);

                            // Update the Name Table with the new value
                            layoutValueNameTable.PopulateOneValue(fieldIndex, layoutValues);
                            }

                        // Update the Dynamic Expression with the Value (i.e. don't just wait for it when creating the result string to be sent to the client)
                        dyanmicExpressionsArray[dynamicExpressionIndex].Value = result;
                        }
                    }
                }

            // Each dynamic expression yields at most one result. A result is added only when its
            // field's flag for that type is set and its stored Value is non-null and converts to
            // the form that type needs.
            List<FormulaResult> formulaResults = new List<FormulaResult>();

            // Geared towards the JSON result, but could be used for a JSONP, or standard form response
            for (int dynamicExpressionsArrayCount = 0; dynamicExpressionsArrayCount < dynamicExpressionCount; dynamicExpressionsArrayCount = checked(dynamicExpressionsArrayCount + 1))
                {
                DynamicExpression dynamicExpression = dyanmicExpressionsArray[dynamicExpressionsArrayCount];

                int fieldIndex = dynamicExpression.FieldIndex;

                OutputField outputFieldResult;

                // Same routing as SetOutputFieldOutputThisExpression: layout-level expressions
                // read the shared scratch flags.
                if (fieldIndex >= 0)
                    {
                    outputFieldResult = outputFieldsArray[fieldIndex];
                    }
                else
                    {
                    outputFieldResult = outputField;
                    }

                FormulaType dynamicExpressionType = dynamicExpression.Type;

                switch (dynamicExpressionType)
                    {
                    case FormulaType.ValueExpression:
                        {
                        // Value results come from the field's current stored value rather than
                        // from the expression result. A client-supplied formula field is therefore
                        // echoed back even when no evaluation ran.
                        FormulaResult formulaResultFormula = GetFormulaResultFormula(layoutFieldsArray, fieldIndex, outputFieldsArray,
                            layoutValues, dynamicExpression);
                        if (formulaResultFormula != null)
                            {
                            formulaResults.Add(formulaResultFormula);
                            }
                        }
                        break;
                    case FormulaType.GoToExpression:
                        {
                        // GoTo expression
                        if (outputFieldResult.GoTo)
                            {
                            ExpressionValue goToFieldValueCore = dyanmicExpressionsArray[dynamicExpressionsArrayCount].Value;
                            if (goToFieldValueCore != null)
                                {
                                // The int cast truncates toward zero and the number is sent as
                                // text, so 3.9 becomes "3". A value outside the int range, or NaN,
                                // makes the checked cast throw OverflowException, which nothing in
                                // this method catches.
                                double? goToFieldValueCast = goToFieldValueCore.AsNullableDouble();
                                if (goToFieldValueCast != null)
                                    {
                                    string goToFieldValue = (checked((int)goToFieldValueCast.Value)).ToString();

                                    // FieldOptionName carries the SVG element name for segment
                                    // GoTo expressions, so the client can tell which segment the
                                    // target belongs to.
                                    formulaResults.Add(new FormulaResult()
                                    {
                                        FormulaType = FormulaType.GoToExpression,
                                        LayoutFieldId = dynamicExpression.LayoutFieldId,
                                        LayoutId = dynamicExpression.LayoutId,
                                        FieldOptionName = dyanmicExpressionsArray[dynamicExpressionsArrayCount].FieldOptionName,
                                        Value = goToFieldValue,
                                        ControlType = dynamicExpression.ControlType
                                    });
                                    }
                                }
                            }
                        break;
                        }
                    case FormulaType.LeftExpression:
                        {
                        // Left expression
                        if (outputFieldResult.Left)
                            {
                            ExpressionValue leftFieldValueCore = dyanmicExpressionsArray[dynamicExpressionsArrayCount].Value;
                            if (leftFieldValueCore != null)
                                {
                                // Same conversion as GoTo: truncated to an int and sent as text,
                                // but without a FieldOptionName.
                                double? leftFieldValueCast = leftFieldValueCore.AsNullableDouble();

                                if (leftFieldValueCast != null)
                                    {
                                    string leftFieldValue = (checked((int)leftFieldValueCast.Value)).ToString();

                                    formulaResults.Add(new FormulaResult()
                                    {
                                        FormulaType = FormulaType.LeftExpression,
                                        LayoutFieldId = dynamicExpression.LayoutFieldId,
                                        LayoutId = dynamicExpression.LayoutId,
                                        Value = leftFieldValue,
                                        ControlType = dynamicExpression.ControlType
                                    });
                                    }
                                }
                            }
                        break;
                        }
                    case FormulaType.WidthExpression:
                        {
                        // Width expression
                        if (outputFieldResult.Width)
                            {
                            // Width results come from both layout-level and field expressions; a
                            // layout-level one carries LayoutFieldId -1, as set in
                            // GetDynamicExpressions.
                            ExpressionValue widthFieldValueCore =
                                dyanmicExpressionsArray[dynamicExpressionsArrayCount].Value;
                            if (widthFieldValueCore != null)
                                {
                                double? widthFieldValueCast = widthFieldValueCore.AsNullableDouble();

                                if (widthFieldValueCast != null)
                                    {
                                    string widthFieldValue =
                                        (checked((int)
                                            widthFieldValueCast
                                                .Value)).ToString();

                                    formulaResults.Add(new FormulaResult()
                                    {
                                        FormulaType = FormulaType.WidthExpression,
                                        LayoutFieldId = dynamicExpression.LayoutFieldId,
                                        LayoutId = dynamicExpression.LayoutId,
                                        Value = widthFieldValue,
                                        ControlType = dynamicExpression.ControlType
                                    });
                                    }
                                }
                            }
                        break;
                        }
                    case FormulaType.TopExpression:
                        {
                        // Top expression
                        if (outputFieldResult.Top)
                            {
                            ExpressionValue topFieldValueCore =
                                dyanmicExpressionsArray[dynamicExpressionsArrayCount].Value;
                            if (topFieldValueCore != null)
                                {
                                // Same truncating int conversion as Left; 12.7 is sent as "12".
                                double? topFieldValueCast = topFieldValueCore.AsNullableDouble();

                                if (topFieldValueCast != null)
                                    {
                                    string topFieldValue =
                                        (checked((int)
                                            topFieldValueCast
                                                .Value)).ToString();

                                    formulaResults.Add(new FormulaResult()
                                    {
                                        FormulaType = FormulaType.TopExpression,
                                        LayoutFieldId = dynamicExpression.LayoutFieldId,
                                        LayoutId = dynamicExpression.LayoutId,
                                        Value = topFieldValue,
                                        ControlType = dynamicExpression.ControlType
                                    });
                                    }
                                }
                            }
                        break;
                        }
                    case FormulaType.HeightExpression:
                        {
                        // Height expression
                        if (outputFieldResult.Height)
                            {
                            // As with width, layout-level page height expressions arrive here with
                            // LayoutFieldId -1 and use the shared scratch flag.
                            ExpressionValue heightValueCore = dyanmicExpressionsArray[dynamicExpressionsArrayCount].Value;
                            if (heightValueCore != null)
                                {
                                double? heightValueCast = heightValueCore.AsNullableDouble();

                                if (heightValueCast != null)
                                    {
                                    string heightFieldValue =
                                        (checked((int)
                                            heightValueCast
                                                .Value)).ToString();

                                    formulaResults.Add(new FormulaResult()
                                    {
                                        FormulaType = FormulaType.HeightExpression,
                                        LayoutFieldId = dynamicExpression.LayoutFieldId,
                                        LayoutId = dynamicExpression.LayoutId,
                                        Value = heightFieldValue,
                                        ControlType = dynamicExpression.ControlType
                                    });
                                    }
                                }
                            }
                        break;
                        }
                    case FormulaType.BackgroundColorExpression:
                        {
                        // Background Colour
                        if (outputFieldResult.BackgroundColorExpression)
                            {
                            // Colour results carry the truncated int in Color instead of Value;
                            // for example, 255.8 gives Color 255. The background result keeps
                            // FieldOptionName, so each SVG segment's fill can be told apart.
                            ExpressionValue backColorValueCore =
                                dyanmicExpressionsArray[dynamicExpressionsArrayCount].Value;
                            if (backColorValueCore != null)
                                {
                                double? backColorValueCast = backColorValueCore.AsNullableDouble();

                                if (backColorValueCast != null)
                                    {
                                    formulaResults.Add(new FormulaResult()
                                    {
                                        FormulaType = FormulaType.BackgroundColorExpression,
                                        LayoutFieldId = dynamicExpression.LayoutFieldId,
                                        LayoutId = dynamicExpression.LayoutId,
                                        FieldOptionName = dyanmicExpressionsArray[dynamicExpressionsArrayCount].FieldOptionName,
                                        Color = checked((int)backColorValueCast.Value),
                                        ControlType = dynamicExpression.ControlType
                                    });
                                    }
                                }
                            }
                        break;
                        }
                    case FormulaType.ForegroundColorExpression:
                        {
                        // Foreground Colour
                        if (outputFieldResult.ForegroundColorExpression)
                            {
                            // No FieldOptionName here, because foreground colour expressions are
                            // created only for fields, never for SVG segments.
                            ExpressionValue foreColorValueCore =
                                dyanmicExpressionsArray[dynamicExpressionsArrayCount].Value;
                            if (foreColorValueCore != null)
                                {
                                double? foreColorValueCast = foreColorValueCore.AsNullableDouble();

                                if (foreColorValueCast != null)
                                    {
                                    formulaResults.Add(new FormulaResult()
                                    {
                                        FormulaType = FormulaType.ForegroundColorExpression,
                                        LayoutFieldId = dynamicExpression.LayoutFieldId,
                                        LayoutId = dynamicExpression.LayoutId,
                                        Color = checked((int)foreColorValueCast.Value),
                                        ControlType = dynamicExpression.ControlType
                                    });
                                    }
                                }
                            }
                        break;
                        }
                    case FormulaType.VisibleExpression:
                        {
                        // Visibility expression
                        if (outputFieldResult.Visibility)
                            {
                            ExpressionValue visibleValueCore = dyanmicExpressionsArray[dynamicExpressionsArrayCount].Value;
                            if (visibleValueCore != null)
                                {
                                double? visibleValueCast = visibleValueCore.AsNullableDouble();

                                if (visibleValueCast != null)
                                    {
                                    // Any nonzero number, including negatives and fractions such
                                    // as 0.5, counts as visible and is sent as "1"; only exactly
                                    // zero sends "0".
                                    string visibleFieldValue = visibleValueCast.Value == 0 ? "0" : "1";

                                    formulaResults.Add(new FormulaResult()
                                    {
                                        FormulaType = FormulaType.VisibleExpression,
                                        LayoutFieldId = dynamicExpression.LayoutFieldId,
                                        LayoutId = dynamicExpression.LayoutId,
                                        Value = visibleFieldValue,
                                        ControlType = dynamicExpression.ControlType
                                    });
                                    }
                                }
                            }
                        break;
                        }
                    case FormulaType.PlaceholderExpression:
                        {
                        // Placeholder
                        if (outputFieldResult.Placeholder)
                            {
                            ExpressionValue placeholderValueCore = dyanmicExpressionsArray[dynamicExpressionsArrayCount].Value;
                            if (placeholderValueCore != null)
                                {
                                // Placeholders are sent as text with no numeric conversion, and an
                                // empty or null string produces no result.
                                string placeholder = placeholderValueCore.AsString();
                                if (!string.IsNullOrEmpty(placeholder))
                                    {
                                    formulaResults.Add(new FormulaResult()
                                    {
                                        FormulaType = FormulaType.PlaceholderExpression,
                                        LayoutFieldId = dynamicExpression.LayoutFieldId,
                                        LayoutId = dynamicExpression.LayoutId,
                                        Value = placeholder,
                                        ControlType = dynamicExpression.ControlType
                                    });
                                    }
                                }
                            }
                        break;
                        }
                    }
                }

            // Reused buffer for the benchmarks that share one field's BenchmarkSetId. It starts at
            // one slot, doubles when full, and is trimmed to the exact match count before each
            // best-match call, so each later field starts with the previous field's size.
            Benchmark[] bestMatchBenchmarksArray = new Benchmark[1];

            for (int layoutFieldsCount = 0; layoutFieldsCount < layoutFieldsArray.Length; layoutFieldsCount = checked(layoutFieldsCount + 1))
                {
                // Colour results here are added only for fields whose Value flag is set, that is,
                // client-supplied fields and formula fields whose value expression was output.
                // They are appended after any expression-driven colour results for the same field.
                if (outputFieldsArray[layoutFieldsCount].Value)
                    {
                    LayoutField layoutField = layoutFieldsArray[layoutFieldsCount];
                    int benchmarkCount = 0;

                    for (int benchmarksCount = 0; benchmarksCount < benchmarks.Count; benchmarksCount = checked(benchmarksCount + 1))
                        {
                        if (benchmarks[benchmarksCount].BenchmarkSetId == layoutFieldsArray[layoutFieldsCount].BenchmarkSetId)
                            {
                            // 2,4,8 ...
                            if (bestMatchBenchmarksArray.Length <= benchmarkCount)
                                {
                                // Example: the first match is stored in slot 0 of the one-slot
                                // array; at count 1, Length 1 <= 1 resizes to 2; at count 2 it
                                // resizes to 4; and at count 4 to 8.
                                Array.Resize(ref bestMatchBenchmarksArray, checked(2 * benchmarkCount));
                                }
                            bestMatchBenchmarksArray[benchmarkCount] = benchmarks[benchmarksCount];
                            benchmarkCount = checked(benchmarkCount + 1);
                            }
                        }
                    if (benchmarkCount > 0)
                        {
                        // Trimming matters because SelectBestMatchBenchmarkNoDB receives the whole
                        // array, so any slot beyond the matches would be passed to it as well.
                        Array.Resize(ref bestMatchBenchmarksArray, benchmarkCount);

                        Benchmark benchmark = Benchmark.SelectBestMatchBenchmarkNoDB(bestMatchBenchmarksArray, personGroupId, genderId, date, dob);

                        // The field's own colours are the fallback when no best match is chosen,
                        // and GetBenchmarkColors falls back to them too when it finds no usable
                        // value.
                        int backColor = layoutField.BackColor;
                        int foreColor = layoutField.ForeColor;

                        if (benchmark != null)
                            {
                            GetBenchmarkColors(pageAction, benchmark, layoutValues, layoutFieldsCount, layoutField,
                                entityDictionary, out backColor, out foreColor);
                            }

                        formulaResults.Add(new FormulaResult()
                        {
                            FormulaType = FormulaType.BackgroundColorExpression,
                            LayoutFieldId = layoutField.FieldId,
                            LayoutId = layoutField.LayoutId,
                            Color = backColor,
                            ControlType = layoutField.ControlType
                        });

                        formulaResults.Add(new FormulaResult()
                        {
                            FormulaType = FormulaType.ForegroundColorExpression,
                            LayoutFieldId = layoutField.FieldId,
                            LayoutId = layoutField.LayoutId,
                            Color = foreColor,
                            ControlType = layoutField.ControlType
                        });

                        }
                    else
                        if (layoutField.UseCodeColors)
                        {
                        // Code colours are used only when the field has no benchmark in its set at
                        // all, and only when its stored value maps to a code; otherwise the field
                        // gets no colour result here.
                        Code code = TryGetCode(entityDictionary, layoutField, layoutValues, layoutFieldsCount);
                        if (code != null)
                            {
                            formulaResults.Add(new FormulaResult()
                            {
                                FormulaType = FormulaType.BackgroundColorExpression,
                                LayoutFieldId = layoutField.FieldId,
                                LayoutId = layoutField.LayoutId,
                                Color = code.SelectedBackgroundColor,
                                ControlType = layoutField.ControlType
                            });

                            formulaResults.Add(new FormulaResult()
                            {
                                FormulaType = FormulaType.ForegroundColorExpression,
                                LayoutFieldId = layoutField.FieldId,
                                LayoutId = layoutField.LayoutId,
                                Color = code.SelectedForegroundColor,
                                ControlType = layoutField.ControlType
                            });
                            }
                        }
                    }
                }

            return formulaResults;
            }

        /// <summary>
        /// Looks up the code selected in a code-type field: the field's EntityId selects the code
        /// type, and the stored Int32 value selects the code. Returns null when the field is not a
        /// code type, has no value, or either lookup misses.
        /// </summary>
        static Code TryGetCode(EntityDictionary entityDictionary, LayoutField layoutField, ILayoutValues layoutValues, int fieldIndex)
            {
            Code code = null;

            if (layoutField.EntityType == EntityType.CodeType &&
                layoutValues.GetFieldIsPresent(fieldIndex))
                {
                CodeTypeDictionaryItem codeTypeDictionaryItem;
                if (entityDictionary.CodeTypeDictionary.TryGetValue(layoutField.EntityId, out codeTypeDictionaryItem))
                    {
                    codeTypeDictionaryItem.CodeDictionary.TryGetValue(layoutValues.GetInt32Value(fieldIndex), out code);
                    }
                }

            return code;
            }

        /// <summary>
        /// Builds the value result for a formula field, or returns null when its Value flag is not
        /// set. The text starts as the field's ErrorTextString and is replaced only when a value is
        /// present. SVG fields send the raw string; other fields are formatted by ValueType with
        /// FormatString in the current culture. Example: a Double 3.14159 with FormatString "0.00"
        /// gives "3.14". fieldIndex must be non-negative, which holds for value expressions.
        /// </summary>
        private static FormulaResult GetFormulaResultFormula(LayoutField[] layoutFields, int fieldIndex,
            OutputField[] outputFieldsArray, ILayoutValues layoutValues, DynamicExpression dynamicExpression)
            {
            FormulaResult formulaResult = null;

            if (outputFieldsArray[fieldIndex].Value)
                {
                LayoutField layoutField = layoutFields[fieldIndex];
                string resultingFieldValue = layoutField.ErrorTextString;

                if (layoutValues.GetFieldIsPresent(fieldIndex))
                    {
                    if (layoutField.ControlType == FPControlType.SVG)
                        {
                        resultingFieldValue = layoutValues.GetStringValue(fieldIndex);
                        }
                    else
                        {
                        switch (layoutField.ValueType)
                            {
                            case FPValueType.Integer:
                                resultingFieldValue = layoutValues.GetInt32Value(fieldIndex).ToString(layoutField.FormatString);
                                break;
                            case FPValueType.Double:
                            // Unknown value types are read and formatted as doubles; types not
                            // listed keep the error text even when a value is present.
                            case FPValueType.Unknown:
                                double doubleValue = layoutValues.GetDoubleValue(fieldIndex);
                                resultingFieldValue = doubleValue.ToString(layoutField.FormatString);
                                break;
                            case FPValueType.String:
                                resultingFieldValue = layoutValues.GetStringValue(fieldIndex);
                                break;
                            case FPValueType.Date:
                                resultingFieldValue = layoutValues.GetDateTimeValue(fieldIndex).ToString(layoutField.FormatString);
                                break;
                            default:
                                break;
                            }
                        }
                    }
                formulaResult = new FormulaResult()
                {
                    FormulaType = FormulaType.ValueExpression,
                    LayoutFieldId = layoutField.FieldId,
                    LayoutId = layoutField.LayoutId,
                    Value = resultingFieldValue,
                    FieldOptionName = dynamicExpression.FieldOptionName,
                    ControlType = layoutField.ControlType
                };
                }
            return formulaResult;
            }

        /// <summary>
        /// Parses each dynamic expression's text and packs the successes at the front of an array
        /// sized by GetCount, leaving trailing nulls for failures. Null entries and unparseable
        /// text are skipped without error, and the parser's message is discarded. Each
        /// OutputExpression keeps its position in the dynamic list in Index. Only value expressions
        /// get a Name and ValueType, copied from the field they write.
        /// </summary>
        private static OutputExpression[] GetOutputExpressions(IEnumerable<DynamicExpression> dynamicExpressions,
            IEnumerable<LayoutField> layoutFields, IExpressionFunctions externalFunctions)
            {
            DynamicExpression[] dynamicExpressionArray = dynamicExpressions.ToArray();
            LayoutField[] layoutFieldArray = layoutFields.ToArray();
            int dynamicFormulaCount = GetCount<DynamicExpression>(dynamicExpressionArray);
            OutputExpression[] outputExpressions = new OutputExpression[dynamicFormulaCount];

            int outputExpressionCount = 0;
            for (int i = 0; i < dynamicFormulaCount; i = checked(i + 1))
                {
                Expression parsedExpression;
                string errorMessage;
                // TryParse receives externalFunctions, so formulas can call functions supplied by
                // the caller. A failed parse leaves no slot, which shifts later successes forward:
                // if entry 1 fails, entry 2 lands in slot 1 with Index 2.
                if (dynamicExpressionArray[i] != null && FenlaNor.AMS.Expressions.Expression.TryParse
                    (dynamicExpressionArray[i].Text, externalFunctions, out parsedExpression, out errorMessage))
                    {
                    outputExpressions[outputExpressionCount] = new OutputExpression();
                    outputExpressions[outputExpressionCount].Index = i;
                    outputExpressions[outputExpressionCount].Expression = parsedExpression;
                    outputExpressionCount = checked(outputExpressionCount + 1);
                    }
                }

            if (outputExpressionCount > 0)
                {
                for (int i = 0; i < outputExpressionCount; i = checked(i + 1))
                    {
                    if (outputExpressions[i] != null)
                        {
                        int dynamicExpressionIndex = outputExpressions[i].Index;
                        if (dynamicExpressionArray[dynamicExpressionIndex].Type == FormulaType.ValueExpression)
                            {
                            // fieldIndex can index layoutFieldArray because the dynamic
                            // expressions were built from the same field list.
                            int fieldIndex = dynamicExpressionArray[dynamicExpressionIndex].FieldIndex;
                            outputExpressions[i].Name = layoutFieldArray[fieldIndex].Name;
                            outputExpressions[i].ValueType = layoutFieldArray[fieldIndex].ValueType;
                            }
                        }
                    }
                }

            return outputExpressions;
            }

        /// <summary>
        /// Seeds one OutputField per layout field. Value starts as whether the client supplied the
        /// field, so anything supplied is echoed back; the other flags listed start cleared until
        /// an output expression raises them. fieldWasClientSupplied must have at least as many
        /// entries as layoutFields.
        /// </summary>
        private static IList<OutputField> GetOutputFields(IList<bool> fieldWasClientSupplied,
            IList<LayoutField> layoutFields)
            {
            OutputField[] outputFields = new OutputField[layoutFields.Count];
            for (int i = 0; i < layoutFields.Count; i = checked(i + 1))
                {
                outputFields[i] = new OutputField();

                // Anything that was supplied will be output
                outputFields[i].Value = fieldWasClientSupplied[i];

                outputFields[i].Visibility = false;
                outputFields[i].GoTo = false;
                outputFields[i].BackgroundColorExpression = false;
                outputFields[i].ForegroundColorExpression = false;
                outputFields[i].Top = false;
                outputFields[i].Left = false;
                outputFields[i].Width = false;
                outputFields[i].Height = false;
                }

            return outputFields;
            }

        // For SVG Doodles that include a "doodle within a doodle" and has an effect on the colour and/or GoTo
        private static void AddChildSegments(SvgElement element, int layoutId, int layoutFieldId, int fieldIndex, IList<DynamicExpression> dynamicExpressions)
            {
            // Walks an SVG element tree depth-first, parent before children. It adds a
            // background-colour expression for each non-empty fill expression and a GoTo
            // expression for each non-empty GoTo expression. Every segment shares the owning
            // field's ids and index, and FieldOptionName, the element's Name, is the only thing
            // that tells them apart. Children must be non-null, since its Length is read for every
            // element.
            if (!string.IsNullOrEmpty(element.FillExpressionString))
                {
                DynamicExpression backColorExpression = new DynamicExpression(FormulaType.BackgroundColorExpression,
                    layoutId, layoutFieldId, fieldIndex, element.FillExpressionString, FPControlType.SVG)
                {
                    FieldOptionName = element.Name
                };
                dynamicExpressions.Add(backColorExpression);
                }

            if (!string.IsNullOrEmpty(element.GoToExpressionString))
                {
                DynamicExpression goToExpression = new DynamicExpression(FormulaType.GoToExpression, layoutId,
                    layoutFieldId, fieldIndex, element.GoToExpressionString, FPControlType.SVG)
                {
                    FieldOptionName = element.Name
                };
                dynamicExpressions.Add(goToExpression);
                }

            if (element.Children.Length > 0)
                {
                // recursive
                foreach (SvgElement child in element.Children)
                    {
                    AddChildSegments(child, layoutId, layoutFieldId, fieldIndex, dynamicExpressions);
                    }
                }
            }

        /// <summary>
        /// Collects every formula source in a fixed order, and that order becomes each expression's
        /// identity for OutputExpression.Index. First come the page height and width formulas for
        /// every layout, then, for each field in list order: its value formula, SVG segments,
        /// visibility, GoTo, top, left, width, height, background colour, placeholder and
        /// foreground colour. The FieldIndex stored is the field's position in layoutFields.
        /// </summary>
        public static IList<DynamicExpression> GetDynamicExpressions(IList<Layout> alllayouts,
            IList<Layout> wizardLayouts,
            IList<LayoutField> parentLayoutFields, IList<LayoutField> layoutFields)
            {
            List<DynamicExpression> dynamicExpressions = new List<DynamicExpression>();

            foreach (Layout layout in alllayouts)
                {
                // PageHeight and/or PageWidth
                if (!string.IsNullOrEmpty(layout.HeightFormula))
                    {
                    // Page-level expressions use -1 for both LayoutFieldId and FieldIndex, plus
                    // FPControlType.Unknown; the -1 index later routes their flags to the shared
                    // scratch OutputField.
                    DynamicExpression dynamicExpression = new DynamicExpression(FormulaType.HeightExpression, layout.LayoutId,
                        -1, -1, layout.HeightFormula, FPControlType.Unknown);
                    dynamicExpressions.Add(dynamicExpression);
                    }

                if (!string.IsNullOrEmpty(layout.WidthFormula))
                    {
                    DynamicExpression dynamicExpression = new DynamicExpression(FormulaType.WidthExpression, layout.LayoutId, -1, -1, layout.WidthFormula, FPControlType.Unknown);
                    dynamicExpressions.Add(dynamicExpression);
                    }
                }
            for (int i = 0; i < layoutFields.Count; i = checked(i + 1))
                {
                LayoutField layoutField = layoutFields[i];

                // Each Formula field gets a value expression even when its text is empty;
                // GetFormulaDynamicExpression may swap that text for a parent wizard field's
                // formula.
                if (layoutField.ControlType == FPControlType.Formula)
                    {
                    DynamicExpression dynamicExpression = GetFormulaDynamicExpression(wizardLayouts, parentLayoutFields,
                         layoutField, i);

                    dynamicExpressions.Add(dynamicExpression);
                    }

                if (layoutField.ControlType == FPControlType.SVG)
                    {
                    // Doodle expression
                    SvgSettings svgSettings = null;

                    // The SVG field's DefaultStringValue holds the segment XML. Empty text gives
                    // empty settings, and XML that fails to load is ignored, which leaves
                    // svgSettings null so the field adds no segment expressions.
                    if (string.IsNullOrEmpty(layoutField.DefaultStringValue))
                        {
                        svgSettings = SvgSettings.CreateEmpty();
                        }
                    else
                        {
                        try
                            {
                            using (XmlReader reader = XmlReader.Create(new StringReader(layoutField.DefaultStringValue)))
                                {
                                svgSettings = SvgSettings.CreateFromXml(reader);
                                }
                            }
                        catch (Exception)
                            {
                            }
                        }
                    if (svgSettings != null)
                        {
                        foreach (SvgElement element in svgSettings.Elements)
                            {
                            AddChildSegments(element, layoutField.LayoutId, layoutField.FieldId, i, dynamicExpressions);
                            }
                        }
                    }

                // Visibility is treated as fixed only when the text is exactly "0" or "1"; any
                // other text, including null, empty or padded forms such as " 1", becomes an
                // expression.
                if (layoutField.VisibleExpression != "0" &&
                    layoutField.VisibleExpression != "1")
                    {
                    DynamicExpression dynamicExpression = new DynamicExpression(FormulaType.VisibleExpression,
                        layoutField.LayoutId, layoutField.FieldId, i, layoutField.VisibleExpression,
                        layoutField.ControlType);
                    dynamicExpressions.Add(dynamicExpression);
                    }

                if (!string.IsNullOrEmpty(layoutField.GoToFormula))
                    {
                    DynamicExpression dynamicExpression = new DynamicExpression(FormulaType.GoToExpression, layoutField.LayoutId,
                        layoutField.FieldId, i, layoutField.GoToFormula, layoutField.ControlType);
                    dynamicExpressions.Add(dynamicExpression);
                    }

                if (!string.IsNullOrEmpty(layoutField.TopFormula))
                    {
                    DynamicExpression dynamicExpression = new DynamicExpression(FormulaType.TopExpression, layoutField.LayoutId,
                        layoutField.FieldId, i, layoutField.TopFormula, layoutField.ControlType);
                    dynamicExpressions.Add(dynamicExpression);
                    }
                if (!string.IsNullOrEmpty(layoutField.LeftFormula))
                    {
                    DynamicExpression dynamicExpression = new DynamicExpression(FormulaType.LeftExpression, layoutField.LayoutId,
                        layoutField.FieldId, i, layoutField.LeftFormula, layoutField.ControlType);
                    dynamicExpressions.Add(dynamicExpression);
                    }

                if (!string.IsNullOrEmpty(layoutField.WidthFormula))
                    {
                    DynamicExpression dynamicExpression = new DynamicExpression(FormulaType.WidthExpression,
                        layoutField.LayoutId, layoutField.FieldId, i, layoutField.WidthFormula, layoutField.ControlType);
                    dynamicExpressions.Add(dynamicExpression);
                    }

                if (!string.IsNullOrEmpty(layoutField.HeightFormula))
                    {
                    DynamicExpression dynamicExpression = new DynamicExpression(FormulaType.HeightExpression,
                        layoutField.LayoutId, layoutField.FieldId, i, layoutField.HeightFormula, layoutField.ControlType);
                    dynamicExpressions.Add(dynamicExpression);
                    }

                if (!string.IsNullOrEmpty(layoutField.BackColorExpression))
                    {
                    DynamicExpression dynamicExpression = new DynamicExpression(FormulaType.BackgroundColorExpression,
                        layoutField.LayoutId, layoutField.FieldId, i, layoutField.BackColorExpression,
                        layoutField.ControlType);
                    dynamicExpressions.Add(dynamicExpression);
                    }

                if (!string.IsNullOrEmpty(layoutField.PlaceholderFormula))
                    {
                    DynamicExpression dynamicExpression = new DynamicExpression(FormulaType.PlaceholderExpression, layoutField.LayoutId,
                        layoutField.FieldId, i, layoutField.PlaceholderFormula, layoutField.ControlType);
                    dynamicExpressions.Add(dynamicExpression);
                    }

                if (!string.IsNullOrEmpty(layoutField.ForeColorExpression))
                    {
                    DynamicExpression dynamicExpression = new DynamicExpression(FormulaType.ForegroundColorExpression, layoutField.LayoutId,
                        layoutField.FieldId, i, layoutField.ForeColorExpression, layoutField.ControlType);
                    dynamicExpressions.Add(dynamicExpression);
                    }
                }
            return dynamicExpressions;
            }

        /// <summary>
        /// Creates the value expression for a Formula field from its DefaultStringValue. When
        /// MedicalFieldType is set and is not 7006, the field's own layout is looked up among the
        /// wizard layouts. If found, the first parent field whose LayoutId equals that layout's
        /// ParentLayoutId and whose FieldId equals MedicalFieldType supplies its DefaultStringValue
        /// as the formula text. If either lookup misses, the field's own text is kept.
        /// </summary>
        private static DynamicExpression GetFormulaDynamicExpression(IEnumerable<Layout> wizardLayouts,
            IEnumerable<LayoutField> parentLayoutFields,
            LayoutField layoutField, int fieldIndex)
            {
            DynamicExpression dynamicExpression = new DynamicExpression(FormulaType.ValueExpression, layoutField.LayoutId,
                layoutField.FieldId, fieldIndex, layoutField.DefaultStringValue, layoutField.ControlType);

            if (layoutField.MedicalFieldType != FP.UnknownId &&
                layoutField.MedicalFieldType != 7006)  // borderline hack
                {
                Layout wizardLayout = null;

                foreach (Layout layout in wizardLayouts)
                    {
                    if (layout.LayoutId == layoutField.LayoutId)
                        {
                        wizardLayout = layout;
                        break;
                        }
                    }

                if (wizardLayout != null)
                    {
                    LayoutField parentLayoutField = null;

                    foreach (LayoutField thisLayoutField in parentLayoutFields)
                        {
                        if (thisLayoutField.LayoutId == wizardLayout.ParentLayoutId &&
                            thisLayoutField.FieldId == layoutField.MedicalFieldType)
                            {
                            parentLayoutField = thisLayoutField;
                            break;
                            }
                        }

                    if (parentLayoutField != null)
                        {
                        dynamicExpression.Text = parentLayoutField.DefaultStringValue;
                        }
                    }
                }
            return dynamicExpression;
            }

        // Now which benchmark colours and the values should be used on the form to display (Traffic Light)
        private static void GetBenchmarkColors(PageAction action, Benchmark benchmark, ILayoutValues layoutValues, int fieldIndex, LayoutField layoutField,
            EntityDictionary entityDictionary, out int backColor, out int foreColor)
            {
            // Finds a number to grade against the benchmark, then takes both colours from the
            // cut-off band it falls into, or the field's own colours when no number is found.
            // Drop-down lists use the selected code's numeric value in Add, Edit and View. Text
            // box, formula and hour fields use their stored Integer or Double value in any action.
            // Benchmark controls use the code value only in View. Missing values and other control
            // or value types fall back.
            bool benchmarkValueFound = false;
            double benchmarkValue = 0;

            if (layoutValues.GetFieldIsPresent(fieldIndex))
                {
                switch (layoutField.ControlType)
                    {
                    case FPControlType.DropDownList:
                        {
                        switch (action)
                            {
                            case PageAction.Add:
                            case PageAction.Edit:
                            case PageAction.View:
                                {
                                GetBenchmarkValues(layoutValues, fieldIndex, layoutField,
                                    entityDictionary, ref benchmarkValueFound, ref benchmarkValue);
                                }

                                break;

                            default:
                                break;
                            }
                        break;
                        }

                    case FPControlType.TextBox:
                    case FPControlType.Formula:
                    case FPControlType.Hour:
                        {
                        switch (layoutField.ValueType)
                            {
                            case FPValueType.Integer:
                                {
                                benchmarkValue = layoutValues.GetInt32Value(fieldIndex);
                                benchmarkValueFound = true;
                                break;
                                }
                            case FPValueType.Double:
                                {
                                benchmarkValue = layoutValues.GetDoubleValue(fieldIndex);
                                benchmarkValueFound = true;
                                break;
                                }
                            default:
                                break;
                            }
                        break;
                        }

                    case FPControlType.Benchmark:
                        {
                        if (action == PageAction.View)
                            {
                            GetBenchmarkValues(layoutValues, fieldIndex, layoutField,
                                entityDictionary, ref benchmarkValueFound, ref benchmarkValue);
                            }
                        break;
                        }

                    default:
                        break;
                    }
                }

            if (benchmarkValueFound)
                {
                // The same cut-off index picks both colours, so the back and fore colour always
                // come from one band.
                int cutOffIndex = benchmark.FindCutOffIndex(benchmarkValue);
                backColor = benchmark.GetCutOffFieldBackColorByIndex(cutOffIndex);
                foreColor = benchmark.GetCutOffFieldForeColorByIndex(cutOffIndex);
                }
            else
                {
                backColor = layoutField.BackColor;
                foreColor = layoutField.ForeColor;
                }
            }

        /// <summary>
        /// Reads the numeric value behind a selected code. Only code-type fields qualify, the code
        /// type must hold Integer or Double values, and the stored Int32 is the code's key. The ref
        /// arguments stay unchanged when the entity type differs, a lookup misses or the value type
        /// is anything else, so the caller's false and 0 remain.
        /// </summary>
        private static void GetBenchmarkValues(ILayoutValues layoutValues, int fieldIndex, LayoutField layoutField,
            EntityDictionary entityDictionary, ref bool benchmarkValueFound, ref double benchmarkValue)
            {
            switch (layoutField.EntityType)
                {
                case EntityType.CodeType:
                    // Brings back codes to add a Benchmark to
                    int entityId = layoutField.EntityId;

                    CodeTypeDictionaryItem codeTypeDictionaryItem;
                    if (entityDictionary.CodeTypeDictionary.TryGetValue(entityId, out codeTypeDictionaryItem))
                        {
                        if (codeTypeDictionaryItem.ValueType == FPValueType.Integer ||
                            codeTypeDictionaryItem.ValueType == FPValueType.Double) // Guarantee int or float
                            {
                            // The field stores the code's key as an Int32 even when the code type
                            // holds doubles; in that case the double comes from the code's
                            // FloatValue.
                            int codeValue = layoutValues.GetInt32Value(fieldIndex);
                            Code code;
                            if (codeTypeDictionaryItem.CodeDictionary.TryGetValue(codeValue, out code))
                                {
                                if (codeTypeDictionaryItem.ValueType == FPValueType.Integer)
                                    {
                                    benchmarkValue = code.IntegerValue;
                                    benchmarkValueFound = true;
                                    }
                                else if (codeTypeDictionaryItem.ValueType == FPValueType.Double)
                                    {
                                    benchmarkValue = code.FloatValue;
                                    benchmarkValueFound = true;
                                    }
                                }
                            }
                        }
                    break;
                default:
                    break;
                }
            }
        #endregion
        }
    }
