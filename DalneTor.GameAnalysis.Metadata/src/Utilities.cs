using System;
using System.Collections.Generic;
using System.Linq;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// Helpers shared by the record wrappers and their ORM extensions in this assembly.
    /// </summary>
    internal static class Utilities
    {
        /// <summary>
        /// Throws on null data, or on data whose invariant metadata is not the expected instance;
        /// the comparison is by reference.
        /// </summary>
        public static void ValidateRecordData(this RecordData data, RecordInvariantMetadata invariantMetadata)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            if (data.InvariantMetadata != invariantMetadata)
                throw new ArgumentException("Incompatible record type", "data");
        }

        /// <summary>
        /// Null input gives null, not an empty sequence, so "no list given" stays apart from
        /// "empty list"; otherwise a deferred projection.
        /// </summary>
        public static IEnumerable<To> NullableConvertAll<From, To>(this IEnumerable<From> from, Func<From, To> converter)
        {
            return (from == null) ? null : from.Select(converter);
        }

        /// <summary>
        /// Unlike NullableConvertAll this throws on null input and materialises the result into an
        /// array at once.
        /// </summary>
        public static To[] ConvertAll<From, To>(this IEnumerable<From> from, Func<From, To> converter)
        {
            return from.Select(converter).ToArray();
        }

        /// <summary>
        /// A copy of a static field index table, so callers cannot change the shared one.
        /// </summary>
        public static T[] CloneFieldIndexArray<T>(this T[] fieldIndexes)
        {
            return (T[])fieldIndexes.Clone();
        }
    }
}
