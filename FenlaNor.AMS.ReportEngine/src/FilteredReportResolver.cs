namespace FenlaNor.AMS.ReportEngine
{
    using FenlaNor.AMS.Metadata;
    using FenlaNor.AMS.Reporting;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A helper class that allows an <see cref="IReportResolver"/> object to be filtered so that only some
    /// item indexes are exposed. It also always adds two extra read-only data items containing
    /// the index (starting at zero for the first item) and the number of items.
    /// </summary>
    public sealed class FilteredReportResolver : IReportResolver
    {
        private readonly IReportResolver _resolver;
        private readonly IList<int> _itemIndexes;

        /// <summary>
        /// Creates a new <see cref="FilteredReportResolver"/> object that is filtered to only those
        /// item indexes for which the specified test delegate returns true when the underlying
        /// resolver's item index is set to that index.
        /// </summary>
        /// <param name="resolver">The resolver on which to base the new one.</param>
        /// <param name="testItem">The delegate which tests whether a particular item should be included.</param>
        /// <returns>A new resolver object.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="resolver"/> or <paramref name="testItem"/> is null.</exception>
        public static FilteredReportResolver Create(IReportResolver resolver, Func<bool> testItem)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }

            if (testItem == null)
            {
                throw new ArgumentNullException("testItem");
            }

            // Each kept entry is an index into the underlying resolver, stored in ascending order
            // because the loop runs from zero upward.
            List<int> includedIndexes = new List<int>();
            int numItems = resolver.ItemCount;

            if (numItems > 0)
            {
                // The underlying resolver's position is saved because the scan below moves it, and
                // callers may depend on where it was left.
                int oldItemIndex = resolver.ItemIndex;

                for (int i = 0; i < numItems; ++i)
                {
                    // testItem takes no arguments, so it must read the current row through the
                    // resolver whose index is set here.
                    resolver.ItemIndex = i;

                    if (testItem())
                    {
                        includedIndexes.Add(i);
                    }
                }

                // Restored after the scan so building the filter leaves no visible side effect on
                // the resolver's position.
                resolver.ItemIndex = oldItemIndex;
            }

            // if the count of included items equals the resolver's number of items, just forget about the filter.
            if (includedIndexes.Count == numItems)
            {
                includedIndexes = null;
            }

            return new FilteredReportResolver(resolver, includedIndexes);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FilteredReportResolver"/> class.
        /// </summary>
        /// <param name="resolver">The underlying resolver object.</param>
        /// <param name="itemIndexes">The set of item indexes to expose, or null to include all indexes.</param>
        /// <exception cref="ArgumentNullException"><paramref name="resolver"/> is null.</exception>
        public FilteredReportResolver(IReportResolver resolver, IList<int> itemIndexes)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }

            _resolver = resolver;
            _itemIndexes = itemIndexes;
        }

        /// <summary>
        /// Gets the number of items to expose.
        /// </summary>
        public int ItemCount
        {
            get
            {
                // With a filter, the count is the number of kept indexes; for example keeping
                // underlying rows 0, 2 and 5 of 6 gives 3.
                return _itemIndexes == null ? _resolver.ItemCount : _itemIndexes.Count;
            }
        }

        /// <summary>
        /// Gets or sets the current item index (from zero to the <see cref="ItemCount"/> - 1).
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">The index to set was outside the valid range.</exception>
        /// <exception cref="InvalidOperationException">The underlying resolver has changed its item index
        /// behind this class's back to an invalid index.</exception>
        public int ItemIndex
        {
            get
            {
                int actualIndex = _resolver.ItemIndex;
                int retVal;

                if (_itemIndexes == null)
                {
                    retVal = actualIndex;
                }
                else
                {
                    // IndexOf is a linear search that maps an underlying index back to its
                    // filtered position; for kept rows 0, 2 and 5, underlying row 5 maps to 2.
                    retVal = _itemIndexes.IndexOf(_resolver.ItemIndex);

                    // A negative result means the underlying resolver was moved to a row the
                    // filter excluded.
                    if (retVal < 0)
                    {
                        string message = "Unexpected resolver item index = " + retVal;
                        throw new InvalidOperationException(message);
                    }
                }

                return retVal;
            }

            set
            {
                int actualIndex;

                if (_itemIndexes == null)
                {
                    // Without a filter, the value goes straight to the underlying resolver, which
                    // applies its own range rules.
                    actualIndex = value;
                }
                else
                {
                    if (value < 0 || value >= _itemIndexes.Count)
                    {
                        throw new ArgumentOutOfRangeException("value", "Invalid index = " + value);
                    }

                    // The filtered position is turned into the underlying index; for kept rows 0,
                    // 2 and 5, position 1 selects underlying row 2.
                    actualIndex = _itemIndexes[value];
                }

                _resolver.ItemIndex = actualIndex;
            }
        }

        /// <summary>
        /// Gets flags that represent the state of the resolver.
        /// </summary>
        public ReportResolverItemFlags Flags
        {
            get
            {
                return _resolver.Flags;
            }
        }

        /// <summary>
        /// Gets the value of a data item for the current item index.
        /// </summary>
        /// <param name="displayKey">The display key of the data item to resolve.</param>
        /// <param name="dataKey">The data key of the data item to resolve (for legacy data items), or null for new data items.</param>
        /// <param name="value">The value to return.</param>
        /// <param name="benchmarkSetId">The id of the benchmark set to use, or <see cref="BenchmarkSet.NoBenchmarking"/> for no benchmarking.</param>
        /// <param name="overrideAggregateFunction">The aggregate function to use instead of the built-in one for this data item, or null.</param>
        /// <param name="overrideAggregateOffset">The aggregate offset to use instead of the built-in one for this data item, or 0.</param>
        /// <param name="benchmarkInfo">Information about any benchmark that was used.</param>
        /// <returns>The type of the value returned.</returns>
        public ReportResolverValueType ResolveValue(string displayKey, string dataKey, out object value, int benchmarkSetId, out ReportBenchmarkInfo benchmarkInfo, ReportAggregateFunction overrideAggregateFunction, int overrideAggregateOffset)
        {
            int retVal;

            // These two keys are answered by this wrapper so they reflect the filtered rows, not
            // the underlying resolver; the match is case-sensitive.
            if (string.Equals(displayKey, "Environment.CurrentRowIndex", StringComparison.Ordinal))
            {
                retVal = ItemIndex;
            }
            else if (string.Equals(displayKey, "Environment.RowCount", StringComparison.Ordinal))
            {
                retVal = ItemCount;
            }
            else
            {
                // Every other key is passed through unchanged, including its out parameters.
                return _resolver.ResolveValue(displayKey, dataKey, out value, benchmarkSetId, out benchmarkInfo, overrideAggregateFunction, overrideAggregateOffset);
            }

            // The synthetic row values carry no benchmark, but the out parameter must still be
            // assigned before returning.
            benchmarkInfo = null;
            value = retVal;
            return ReportResolverValueType.Int32;
        }

        /// <summary>
        /// Gets the number of child resolvers available, representing related items on the other side of a pivot link.
        /// </summary>
        public int ChildResolverCount
        {
            get
            {
                return _resolver.ChildResolverCount;
            }
        }

        /// <summary>
        /// Gets the specified child resolver object, representing related items on the other side of a pivot link.
        /// </summary>
        /// <param name="childDataSourceIndex">The index of the child data source (from zero to <see cref="ChildResolverCount"/> - 1).</param>
        /// <returns>The child resolver.</returns>
        public IReportResolver GetChildResolver(int childDataSourceIndex)
        {
            return _resolver.GetChildResolver(childDataSourceIndex);
        }

        /// <summary>
        /// Gets the best available benchmark for a given benchmark set.
        /// </summary>
        /// <param name="benchmarkSetId">The id of the benchmark set for which to get the benchmark, or NoBenchmarking for no benchmarking.</param>
        /// <param name="asAtDateDefault">The date as at which the benchmark should be valid, or null for the report's current date or data item's primary date.</param>
        /// <returns>The benchmark to use, or null if none is found or benchmarking is not allowed.</returns>
        public Benchmark GetBestBenchmarkBySetId(int benchmarkSetId, DateTime? asAtDateDefault)
        {
            return _resolver.GetBestBenchmarkBySetId(benchmarkSetId, asAtDateDefault);
        }

        /// <summary>
        /// Gets a set of stored file ids referenced by the resolver, for use when performance-tuning queries.
        /// </summary>
        /// <returns>An array of unique stored file ids.</returns>
        public int[] GetReferencedStoredFileIds()
        {
            return _resolver.GetReferencedStoredFileIds();
        }
    }
}
