/*
 * Evaluates a layout summary expression against a set of field values and returns the result,
 * either as an ExpressionValue or as checked text for HTML. Assessment fields are placed into an
 * array at their layout-field positions, wrapped as ILayoutValues, loaded into the name table, and
 * the expression is evaluated against that table. The name table is filled in place on each call,
 * so one instance holds the values of its most recent evaluation. ValueAsHtml refuses text that
 * contains "<script" or "<a" by throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.AMSData
{
    public sealed class LayoutSummaryEvaluator
    {
        private readonly LayoutValueNameTable _nameTable;
        private readonly Expression _layoutSummaryExpression;

        public LayoutSummaryEvaluator(IList<LayoutField> layoutFields, Expression layoutSummaryExpression, EntityDictionary entityDictionary)
        {
            // A null summary expression is rejected here, so Evaluate never needs to check it.
            if (layoutSummaryExpression == null)
                throw new ArgumentNullException(nameof(layoutFields));

            // The name table is built once from the layout fields and reused for every evaluation.
            _nameTable = new LayoutValueNameTable(layoutFields.ToArray(), entityDictionary, true);
            _layoutSummaryExpression = layoutSummaryExpression;
        }

        public string EvaluateAsHtml(IList<AssessmentField> assessmentFields)
        {
            return ValueAsHtml(this.Evaluate(assessmentFields));
        }

        public ExpressionValue Evaluate(IList<AssessmentField> assessmentFields)
        {
            // The array has one slot per layout field. Assessment fields whose id is not in the
            // layout are dropped, layout fields with no match stay null, and if two fields share
            // an id the later one wins.
            AssessmentField[] array = new AssessmentField[_nameTable.LayoutFieldCount];
            foreach (AssessmentField assessmentField in assessmentFields)
            {
                int layoutFieldIndex = _nameTable.FindLayoutFieldIndex(assessmentField.Id);
                if (layoutFieldIndex >= 0)
                    array[layoutFieldIndex] = assessmentField;
            }
            ILayoutValues values = new AssessmentLayoutValues(array);
            return this.Evaluate(values);
        }

        public string EvaluateAsHtml(ILayoutValues values)
        {
            return ValueAsHtml(this.Evaluate(values));
        }

        public ExpressionValue Evaluate(ILayoutValues values)
        {
            // Loading the values must come before evaluation, because the expression reads them
            // from the shared name table.
            _nameTable.PopulateWithValues(values);
            return _layoutSummaryExpression.Evaluate(_nameTable);
        }

        /// <summary>
        /// A null result throws. An empty or null string is returned without the markup check.
        /// </summary>
        private string ValueAsHtml(ExpressionValue value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            string str = value.AsString();
            if (!string.IsNullOrEmpty(str))
            {
                // The check ignores case, so "<A HREF" is caught by "<a" and the call throws
                // instead of returning the text.
                foreach (string oldValue in new string[2] { "<script", "<a" })
                {
                    if (str.IndexOf(oldValue, StringComparison.OrdinalIgnoreCase) >= 0)
                        throw new InvalidOperationException("Attempted injection in HTML summary result");
                }
            }
            return str;
        }
    }
}
