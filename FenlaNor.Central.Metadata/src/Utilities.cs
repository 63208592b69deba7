/*
 * Helpers for the ORM wrappers: a record-type check and two projections, one lazy that keeps null
 * as null and one that builds an array.
 */
using DalneTor.Metadata;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenlaNor.Central.Metadata
{
    internal static class Utilities
    {
        /// <summary>
        /// Throws for a null record, or for one whose InvariantMetadata differs from the expected
        /// metadata.
        /// </summary>
        public static void ValidateRecordData(this RecordData data, RecordInvariantMetadata invariantMetadata)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            if (data.InvariantMetadata != invariantMetadata)
                throw new ArgumentException("Incompatible record type", "data");
        }

        /// <summary>
        /// A null source gives null, not an empty sequence; the converter runs only when the result
        /// is enumerated.
        /// </summary>
        public static IEnumerable<To> NullableConvertAll<From, To>(this IEnumerable<From> from, Func<From, To> converter)
        {
            if (from == null)
                return null;
            return from.Select(converter);
        }

        /// <summary>
        /// ToArray runs the converter on every element immediately; a null source makes Select
        /// throw ArgumentNullException.
        /// </summary>
        public static To[] ConvertAll<From, To>(this IEnumerable<From> from, Func<From, To> converter)
        {
            return from.Select(converter).ToArray();
        }
    }
}
