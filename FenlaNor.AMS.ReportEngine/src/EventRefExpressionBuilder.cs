namespace FenlaNor.AMS.ReportEngine
{
    using FenlaNor.AMS.Reporting;
    using DalneTor.GameAnalysis.EventRef;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// A helper class that generates a condition (based on the expressions language)
    /// that substantially corresponds to a condition specified within an EventRef.
    /// </summary>
    internal sealed class EventRefExpressionBuilder : IEventRefConditionBuilder<string>
    {
        private readonly ReportBreakdownType _breakdownType;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventRefExpressionBuilder"/> class.
        /// </summary>
        /// <param name="breakdownType">The type of report breakdown for which we are building expressions.</param>
        public EventRefExpressionBuilder(ReportBreakdownType breakdownType)
        {
            // Only these two breakdowns have field names in GetFieldName, so any other type is
            // rejected here rather than at the first field lookup.
            switch (breakdownType)
            {
                case ReportBreakdownType.Trx:
                case ReportBreakdownType.ConversationThread:
                {
                    _breakdownType = breakdownType;
                    break;
                }

                default:
                {
                    var message = string.Format("Unsupported {0} = {1}", "breakdownType", breakdownType);
                    throw new ArgumentOutOfRangeException("breakdownType", message);
                }
            }
        }

        /// <summary>
        /// Builds a condition that represents the boolean AND of the child conditions.
        /// </summary>
        /// <param name="children">The child conditions.</param>
        /// <returns>A condition representing the boolean AND of the child conditions.</returns>
        public string BuildAnd(IList<string> children)
        {
            return BuildFunction("AND", children);
        }

        /// <summary>
        /// Builds a condition that represents the boolean OR of the child conditions.
        /// </summary>
        /// <param name="children">The child conditions.</param>
        /// <returns>A condition representing the boolean OR of the child conditions.</returns>
        public string BuildOr(IList<string> children)
        {
            return BuildFunction("OR", children);
        }

        /// <summary>
        /// Each child is put in parentheses so that its own operators cannot bind to the
        /// neighbouring terms; for children "a" and "b=1" with AND this gives "(a) AND (b=1)". An
        /// empty list gives an empty string.
        /// </summary>
        private static string BuildFunction(string operatorName, IList<string> children)
        {
            StringBuilder builder = new StringBuilder();
            string separator = string.Empty;
            // The first child gets an empty separator and every later one gets the operator, so
            // there is no leading or trailing operator.
            string realSeparator = " " + operatorName + " ";

            foreach (string child in children)
            {
                builder.Append(separator).Append('(').Append(child).Append(')');
                separator = realSeparator;
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns a condition that represents the boolean NOT of the child condition.
        /// </summary>
        /// <param name="child">The child condition.</param>
        /// <returns>A condition representing the boolean NOT of the child condition.</returns>
        public string BuildNot(string child)
        {
            // The child is wrapped in parentheses so that NOT applies to the whole child
            // condition.
            return "NOT (" + child + ")";
        }

        /// <summary>
        /// Builds a condition that tests whether a condition field equals any of the specified values.
        /// </summary>
        /// <param name="field">The name of the condition field to test.</param>
        /// <param name="values">The values that the field may be equal to.</param>
        /// <returns>A condition that represents <paramref name="field"/> being equal to any of <paramref name="values"/>.</returns>
        public string BuildFieldIn(EventRefConditionField field, ICollection<int> values)
        {
            var sb = new StringBuilder();

            // The field name is resolved before any value is written, so an unsupported field
            // throws even when the value list is empty.
            AppendNameIn<int>(
                sb,
                this.GetFieldName(field),
                values,
                (b, v) => AppendFormattedValue(b, v));

            return sb.ToString();
        }

        /// <summary>
        /// Builds a condition that tests whether a condition field equals any of the specified values.
        /// </summary>
        /// <param name="field">The name of the condition field to test.</param>
        /// <param name="values">The values that the field may be equal to.</param>
        /// <returns>A condition that represents <paramref name="field"/> being equal to any of <paramref name="values"/>.</returns>
        public string BuildFieldIn(EventRefConditionField field, ICollection<string> values)
        {
            var sb = new StringBuilder();

            AppendNameIn<string>(
                sb,
                this.GetFieldName(field),
                values,
                (b, v) => AppendFormattedValue(b, v));

            return sb.ToString();
        }

        /// <summary>
        /// Produces one equality per value joined with OR, without outer parentheses; for field
        /// Trx.Long1 and values 3 and 7 this gives "Trx.Long1=3 OR Trx.Long1=7". An empty
        /// collection appends nothing.
        /// </summary>
        private static void AppendNameIn<T>(
            StringBuilder buffer,
            string itemName,
            ICollection<T> values,
            Action<StringBuilder, T> appendFormattedValue)
        {
            string separator = string.Empty;

            foreach (var value in values)
            {
                buffer
                    .Append(separator)
                    .Append(itemName)
                    .Append('=');

                appendFormattedValue(buffer, value);

                // Because the result has no parentheses, callers that combine it with other terms
                // rely on BuildAnd or BuildOr to wrap it.
                separator = " OR ";
            }
        }

        /// <summary>
        /// The value is quoted and each inner double quote is doubled, so a value of say "a"b"
        /// becomes "a""b" inside the quotes; a null value throws.
        /// </summary>
        private static void AppendFormattedValue(StringBuilder buffer, string value)
        {
            buffer
                .Append('"')
                .Append(value.Replace("\"", "\"\""))
                .Append('"');
        }

        private static void AppendFormattedValue(StringBuilder buffer, int value)
        {
            // Invariant culture keeps the number free of culture-specific characters; for example
            // -5 is written as "-5" regardless of the site's culture.
            buffer.Append(value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Builds a condition that limits the low bound of a condition field.
        /// </summary>
        /// <param name="field">The name of the condition field to test.</param>
        /// <param name="value">The value that the field must be greater than or equal to.</param>
        /// <returns>A condition that represents <paramref name="field"/> greater than or equal to <paramref name="value"/>.</returns>
        public string BuildFieldLo(EventRefConditionField field, int value)
        {
            StringBuilder builder = new StringBuilder();

            builder
                .Append(this.GetFieldName(field))
                .Append(">=");

            AppendFormattedValue(builder, value);

            return builder.ToString();
        }

        /// <summary>
        /// Builds a condition that limits the high bound of a condition field.
        /// </summary>
        /// <param name="field">The name of the condition field to test.</param>
        /// <param name="value">The value that the field must be less than or equal to.</param>
        /// <returns>A condition that represents <paramref name="field"/> less than or equal to <paramref name="value"/>.</returns>
        public string BuildFieldHi(EventRefConditionField field, int value)
        {
            StringBuilder builder = new StringBuilder();

            builder
                .Append(this.GetFieldName(field))
                .Append("<=");

            AppendFormattedValue(builder, value);

            return builder.ToString();
        }

        /// <summary>
        /// Builds a condition that checks if any bit is set in a condition field if it is restricted to the bits of the given mask.
        /// </summary>
        /// <param name="field">The name of the condition field to test.</param>
        /// <param name="value">The mask value that the field must be masked by.</param>
        /// <returns>A condition that represents any of the bits in <paramref name="field"/> being set if it is restricted to <paramref name="value"/>.</returns>
        public string BuildFieldHasAnyBitSetInMask(EventRefConditionField field, int value)
        {
            // The result is the bitwise AND itself, not a comparison, so the expression language
            // is relied on to treat a nonzero result as true; for example field value 6 with mask
            // 4 gives 4.
            StringBuilder builder = new StringBuilder();

            builder
                .Append("BITAND(")
                .Append(this.GetFieldName(field))
                .Append(',');

            AppendFormattedValue(builder, value);

            builder.Append(')');

            return builder.ToString();
        }

        /// <summary>
        /// Maps a condition field to the report field name for the current breakdown; EventType and
        /// the nine attribute fields exist for both breakdowns, while FreeReasonId exists only for
        /// Transactions.
        /// </summary>
        private string GetFieldName(EventRefConditionField field)
        {
            switch (field)
            {
                case EventRefConditionField.StatTypeCode:
                {
                    switch (_breakdownType)
                    {
                        case ReportBreakdownType.Trx:
                        {
                            return "Trx.TrxType";
                        }

                        case ReportBreakdownType.ConversationThread:
                        {
                            return "ConversationThread.TrxType";
                        }
                    }

                    // Breaking out of a case leads to the exception at the end of the method, so
                    // an unmapped combination never yields a name.
                    break;
                }

                case EventRefConditionField.FreeReason:
                {
                    if (_breakdownType == ReportBreakdownType.Trx)
                    {
                        return "Trx.FreeReason";
                    }

                    break;
                }
                case EventRefConditionField.Long1:
                {
                    switch (_breakdownType)
                    {
                        case ReportBreakdownType.Trx:
                        {
                            return "Trx.Long1";
                        }

                        case ReportBreakdownType.ConversationThread:
                        {
                            return "ConversationThread.Long1";
                        }
                    }

                    break;
                }

                case EventRefConditionField.Long2:
                {
                    switch (_breakdownType)
                    {
                        case ReportBreakdownType.Trx:
                        {
                            return "Trx.Long2";
                        }

                        case ReportBreakdownType.ConversationThread:
                        {
                            return "ConversationThread.Long2";
                        }
                    }

                    break;
                }

                case EventRefConditionField.Long3:
                {
                    switch (_breakdownType)
                    {
                        case ReportBreakdownType.Trx:
                        {
                            return "Trx.Long3";
                        }

                        case ReportBreakdownType.ConversationThread:
                        {
                            return "ConversationThread.Long3";
                        }
                    }

                    break;
                }

                case EventRefConditionField.Long4:
                {
                    switch (_breakdownType)
                    {
                        case ReportBreakdownType.Trx:
                        {
                            return "Trx.Long4";
                        }

                        case ReportBreakdownType.ConversationThread:
                        {
                            return "ConversationThread.Long4";
                        }
                    }

                    break;
                }

                case EventRefConditionField.Long5:
                {
                    switch (_breakdownType)
                    {
                        case ReportBreakdownType.Trx:
                        {
                            return "Trx.Long5";
                        }

                        case ReportBreakdownType.ConversationThread:
                        {
                            return "ConversationThread.Long5";
                        }
                    }

                    break;
                }

                case EventRefConditionField.Long6:
                {
                    switch (_breakdownType)
                    {
                        case ReportBreakdownType.Trx:
                        {
                            return "Trx.Long6";
                        }

                        case ReportBreakdownType.ConversationThread:
                        {
                            return "ConversationThread.Long6";
                        }
                    }

                    break;
                }

                case EventRefConditionField.Long7:
                {
                    switch (_breakdownType)
                    {
                        case ReportBreakdownType.Trx:
                        {
                            return "Trx.Long7";
                        }

                        case ReportBreakdownType.ConversationThread:
                        {
                            return "ConversationThread.Long7";
                        }
                    }

                    break;
                }

                case EventRefConditionField.Long8:
                {
                    switch (_breakdownType)
                    {
                        case ReportBreakdownType.Trx:
                        {
                            return "Trx.Long8";
                        }

                        case ReportBreakdownType.ConversationThread:
                        {
                            return "ConversationThread.Long8";
                        }
                    }

                    break;
                }

                case EventRefConditionField.Long9:
                {
                    switch (_breakdownType)
                    {
                        case ReportBreakdownType.Trx:
                        {
                            return "Trx.Long9";
                        }

                        case ReportBreakdownType.ConversationThread:
                        {
                            return "ConversationThread.Long9";
                        }
                    }

                    break;
                }
            }

            // Reached for any field not handled above, or a field with no name for this breakdown,
            // such as FreeReasonId for conversation threads.
            var message = string.Format("Unsupported {0} = {1} for breakdown = {2}", "field", field, _breakdownType);
            throw new ArgumentOutOfRangeException("field", message);
        }
    }
}
