/*
 * Resolves one report expression to a boxed value, its value type and optional benchmark
 * colouring, then may store a derived value in the expression name table under a caller-given
 * name. Literals return their stored value. Bindings go through ReportUtilsDB.ResolveValue, which
 * uses a child resolver when the data source has a non-negative index in its parent. Formulas are
 * evaluated against the same name table. A benchmark is looked up only when benchmarkSetId is
 * above zero and is not FP.UnknownId. In every other case benchmarkInfo comes back null.
 */
namespace FenlaNor.AMS.ReportEngine
{
    using DalneTor.Core;
    using FenlaNor.AMS.Expressions;
    using FenlaNor.AMS.Metadata;
    using FenlaNor.AMS.Reporting;
    using System;

    /// <summary>
    /// Provides DB operations for ReportExpression.
    /// This class and methods are marked as public for testing.
    /// </summary>
    public static class ReportExpressionDB
    {
        /// <summary>
        /// nameMode is passed by value, so the literal branches can set it to None without
        /// affecting the caller. For a binding or formula, the caller's mode decides what gets
        /// written under name.
        /// </summary>
        public static ReportResolverValueType ResolveValue(ReportExpression expression, IReportResolver resolver, IExpressionFunctions externalFunctions, ReportExpressionNameTable nameTable, string name, ReportExpressionNameTableMode nameMode, out object value, int benchmarkSetId, out ReportBenchmarkInfo benchmarkInfo)
        {
            ReportResolverValueType returnType;
            // This stays null except on the Formula path. The name-table step uses a non-null
            // value as the signal to store the evaluated ExpressionValue as it is, instead of
            // rebuilding one from value.
            ExpressionValue expressionValue = null;

            // Any type not listed here reaches the default and throws InvalidOperationException,
            // including ControlReference and DataGridCellReference, which ReportExpressionHelper
            // accepts.
            switch (expression.Type)
            {
                case ReportExpressionType.LiteralString:
                value = expression.LiteralStringValue;
                benchmarkInfo = null;
                // Resetting the mode means a literal is never written to the name table, even when
                // the caller asked for ResolvedValue or a benchmark mode.
                nameMode = ReportExpressionNameTableMode.None;
                returnType = ReportResolverValueType.String;
                break;

                case ReportExpressionType.LiteralDouble:
                value = expression.LiteralDoubleValue;
                // For example, a set id of 0, a negative id or FP.UnknownId skips the lookup and
                // leaves benchmarkInfo null.
                if (benchmarkSetId > 0 && benchmarkSetId != FP.UnknownId)
                {
                    Benchmark benchmark = resolver.GetBestBenchmarkBySetId(benchmarkSetId, null);
                    benchmarkInfo = ReportResolver.GetBenchmarkColors(expression.LiteralDoubleValue, benchmark);
                }
                else
                {
                    benchmarkInfo = null;
                }
                nameMode = ReportExpressionNameTableMode.None;
                returnType = ReportResolverValueType.Double;
                break;

                case ReportExpressionType.LiteralInt32:
                value = expression.LiteralInt32Value;
                if (benchmarkSetId > 0 && benchmarkSetId != FP.UnknownId)
                {
                    Benchmark benchmark = resolver.GetBestBenchmarkBySetId(benchmarkSetId, null);
                    benchmarkInfo = ReportResolver.GetBenchmarkColors(expression.LiteralInt32Value, benchmark);
                }
                else
                {
                    benchmarkInfo = null;
                }
                nameMode = ReportExpressionNameTableMode.None;
                returnType = ReportResolverValueType.Int32;
                break;

                case ReportExpressionType.LiteralDateTime:
                value = expression.LiteralDateTimeValue;
                benchmarkInfo = null;
                nameMode = ReportExpressionNameTableMode.None;
                returnType = ReportResolverValueType.DateTime;
                break;

                case ReportExpressionType.Binding:
                // The binding leaves nameMode as the caller passed it. If the data source points
                // at a child resolver that the base resolver cannot supply, the result is None
                // with a null value and null benchmarkInfo.
                returnType = ReportUtilsDB.ResolveValue(expression.BindingDisplayField, expression.BindingDataField, resolver, expression.DataSource, out value, benchmarkSetId, out benchmarkInfo);
                break;

                case ReportExpressionType.Formula:

                // Exceptions thrown while resolving the nested expression will be handled, instead we will return null which is what we return when we do not know the value at all.
                expressionValue = ExpressionValue.Null;
                // GetFormulaExpression is inside the try as well, so failures while building the
                // formula are caught along with failures during evaluation. Either way
                // expressionValue stays ExpressionValue.Null and the type falls to None below.
                try
                {
                    expressionValue = expression.GetFormulaExpression(externalFunctions).Evaluate(nameTable);
                }
                catch (Exception)
                {
                }

                // Check the evaluated type, and treat it as the return type.
                switch (expressionValue.Type)
                {
                    case ExpressionValueType.Double:
                    value = expressionValue.AsNullableDouble().Value;
                    returnType = ReportResolverValueType.Double;
                    break;
                    case ExpressionValueType.String:
                    value = expressionValue.AsString();
                    returnType = ReportResolverValueType.String;
                    break;
                    case ExpressionValueType.DateTime:
                    // A null nullable date boxes to null, so a DateTime result can come back with
                    // a null value.
                    value = expressionValue.AsNullableDate();
                    returnType = ReportResolverValueType.DateTime;
                    break;
                    // Formulas never report Int32 here. Any other evaluated type, including the
                    // Null left by a caught exception, returns None with a null value.
                    default:
                    value = null;
                    returnType = ReportResolverValueType.None;
                    break;
                }

                // For the formula, the benchmark will be based on a double, if any. Otherwise, benchmark is not resolved.
                benchmarkInfo = null;
                // The benchmark is keyed off AsNullableDouble of the evaluated result, whatever
                // its declared type. When that has no value, benchmarkInfo stays null.
                if (benchmarkSetId > 0 && benchmarkSetId != FP.UnknownId)
                {
                    double? value2 = expressionValue.AsNullableDouble();
                    if (value2.HasValue)
                    {
                        Benchmark benchmark = resolver.GetBestBenchmarkBySetId(benchmarkSetId, null);
                        benchmarkInfo = ReportResolver.GetBenchmarkColors(value2.Value, benchmark);
                    }
                }
                break;

                default:
                throw new InvalidOperationException("Unexpected expression type = " + expression.Type);
            }

            // Handle the name table separately, for easy exit in certain code paths instead of trying to complete the method.
            // Note that nameTable for the layout comes from the query engine, so we can only use operations relevant to that.
            if (nameMode != ReportExpressionNameTableMode.None && !string.IsNullOrEmpty(name))
            {
                // Leaving this null means nothing is written. ExpressionValue.Null instead writes
                // an explicit null under the name.
                ExpressionValue nameValue;
                switch (nameMode)
                {
                    case ReportExpressionNameTableMode.ResolvedValue:
                    // Only formulas set expressionValue, so the else branch serves bindings, since
                    // the literal branches already set the mode to None. It rebuilds a typed value
                    // by unboxing value according to returnType.
                    if (expressionValue != null)
                    {
                        nameValue = expressionValue;
                    }
                    else
                    {
                        switch (returnType)
                        {
                            case ReportResolverValueType.Int32:
                            nameValue = ExpressionValue.Create((int)value);
                            break;

                            case ReportResolverValueType.Double:
                            nameValue = ExpressionValue.Create((double)value);
                            break;

                            case ReportResolverValueType.String:
                            nameValue = ExpressionValue.Create((string)value);
                            break;

                            case ReportResolverValueType.DateTime:
                            nameValue = ExpressionValue.Create((DateTime)value);
                            break;

                            default:
                            nameValue = ExpressionValue.Null;
                            break;
                        }
                    }
                    break;

                    case ReportExpressionNameTableMode.BenchmarkDescription:
                    if (benchmarkInfo != null)
                    {
                        // A missing description is stored as an empty string, so the name still
                        // holds a string when a benchmark exists.
                        string benchmarkDescription = benchmarkInfo.Description; if (benchmarkDescription == null) benchmarkDescription = string.Empty;
                        nameValue = ExpressionValue.Create(benchmarkDescription);
                    }
                    else
                    {
                        nameValue = ExpressionValue.Null;
                    }
                    break;

                    // The ARGB colour is stored as an integer. Both a missing benchmark and a
                    // benchmark without this colour store Null.
                    case ReportExpressionNameTableMode.BenchmarkBackColorArgb:
                    if (benchmarkInfo != null)
                    {
                        int? benchmarkBackColorArgb = benchmarkInfo.BackgroundColorArgb;
                        if (benchmarkBackColorArgb.HasValue)
                        {
                            nameValue = ExpressionValue.Create(benchmarkBackColorArgb.Value);
                        }
                        else
                        {
                            nameValue = ExpressionValue.Null;
                        }
                    }
                    else
                    {
                        nameValue = ExpressionValue.Null;
                    }
                    break;

                    case ReportExpressionNameTableMode.BenchmarkForeColorArgb:
                    if (benchmarkInfo != null)
                    {
                        int? benchmarkForeColorArgb = benchmarkInfo.ForegroundColorArgb;
                        if (benchmarkForeColorArgb.HasValue)
                        {
                            nameValue = ExpressionValue.Create(benchmarkForeColorArgb.Value);
                        }
                        else
                        {
                            nameValue = ExpressionValue.Null;
                        }
                    }
                    else
                    {
                        nameValue = ExpressionValue.Null;
                    }
                    break;

                    // An unrecognised mode leaves nameValue null, so the name table is not
                    // touched.
                    default:
                    nameValue = null;
                    break;
                }

                if (nameValue != null)
                {
                    nameTable.SetValue(name, nameValue);
                }
            }

            // The return type describes the resolved value whether or not anything was written to
            // the name table.
            return returnType;
        }
    }
}
