namespace FenlaNor.AMS.ReportEngine
{
    using FenlaNor.AMS.Metadata;
    using FenlaNor.AMS.Reporting;

    /// <summary>
    /// Provides static helper methods for working with reports.
    /// This class and methods are marked as public for testing.
    /// </summary>
    public static class ReportUtilsDB
    {
        /// <summary>
        /// Resolves (aggregates according to breakdown settings) a raw data value from the backing data table.
        /// </summary>
        /// <param name="displayKey">The display key.</param>
        /// <param name="dataKey">The data key.</param>
        /// <param name="baseReportResolver">The base report resolver.</param>
        /// <param name="childReportDataSource">The data source for the specific child resolver to use, or null to resolve at the current level..</param>
        /// <param name="value">The resolved value.</param>
        /// <param name="benchmarkSetId">The benchmark set ID.</param>
        /// <param name="benchmarkInfo">The benchmark info.</param>
        /// <returns>
        /// The type of resolved value.
        /// </returns>
        public static ReportResolverValueType ResolveValue(string displayKey, string dataKey, IReportResolver baseReportResolver, ReportDataSource childReportDataSource, out object value, int benchmarkSetId, out ReportBenchmarkInfo benchmarkInfo)
        {
            // Inherit with offset 0 applies no aggregate override.
            return ResolveValue(displayKey, dataKey, baseReportResolver, childReportDataSource, out value, benchmarkSetId, out benchmarkInfo, ReportAggregateFunction.None_, 0);
        }

        /// <summary>
        /// Resolves (aggregates according to breakdown settings) a raw data value from the backing data table.
        /// </summary>
        /// <param name="displayKey">The display key.</param>
        /// <param name="dataKey">The data key.</param>
        /// <param name="baseReportResolver">The base report resolver.</param>
        /// <param name="childReportDataSource">The data source for the specific child resolver to use, or null to resolve at the current level..</param>
        /// <param name="value">The resolved value.</param>
        /// <param name="benchmarkInfo">The benchmark info.</param>
        /// <param name="benchmarkSetId"></param>
        /// <param name="overrideAggregateFunction"></param>
        /// <param name="overrideAggregateOffset"></param>
        /// <returns>
        /// The type of resolved value.
        /// </returns>
        public static ReportResolverValueType ResolveValue(string displayKey, string dataKey, IReportResolver baseReportResolver, ReportDataSource childReportDataSource, out object value, int benchmarkSetId, out ReportBenchmarkInfo benchmarkInfo, ReportAggregateFunction overrideAggregateFunction, int overrideAggregateOffset)
        {
            // Get the child resolver for the specified data source.
            IReportResolver resolver;
            // A null data source, or a negative IndexInParent, resolves at the current level.
            if (childReportDataSource == null || childReportDataSource.IndexInParent < 0)
            {
                resolver = baseReportResolver;
            }
            else
            {
                resolver = baseReportResolver.GetChildResolver(childReportDataSource.IndexInParent);
                // If no child resolver exists at that index, the result is type None with null
                // value and benchmark info, not an exception.
                if (resolver == null)
                {
                    value = null;
                    benchmarkInfo = null;
                    return ReportResolverValueType.None;
                }
            }
            return resolver.ResolveValue(displayKey, dataKey, out value, benchmarkSetId, out benchmarkInfo, overrideAggregateFunction, overrideAggregateOffset);
        }

    }
}
