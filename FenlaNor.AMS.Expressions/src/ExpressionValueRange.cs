/*
 * Represents an interval of ExpressionValues with inclusive or exclusive ends, where an end whose
 * Type is None has no bound on that side. Intersect and Union combine two intervals. Both rely on
 * IsEmpty and on ExpressionValue.CompareTo, so intervals built from mixed value types follow the
 * cross-type ordering of the value classes. Intersect returns null when the result is empty. Union
 * returns null when the two intervals do not overlap, because a single interval could not
 * represent the result.
 */
using System;

namespace FenlaNor.AMS.Expressions
{
    /// <summary>
    /// Minimum and Maximum must be ExpressionValue instances, not null references, because every
    /// method reads their Type. To leave an end unbounded, use ExpressionValue.Null.
    /// </summary>
    public sealed class ExpressionValueRange
    {
        public ExpressionValueRange( ExpressionValue minimum, bool minimumIsInclusive, ExpressionValue maximum, bool maximumIsInclusive )
        {
            this.Minimum = minimum;
            this.MinimumIsInclusive = minimumIsInclusive;
            this.Maximum = maximum;
            this.MaximumIsInclusive = maximumIsInclusive;
        }
        public ExpressionValue Minimum { get; }
        public bool MinimumIsInclusive { get; }
        public ExpressionValue Maximum { get; }
        public bool MaximumIsInclusive { get; }
        /// <summary>
        /// Takes the larger minimum and the smaller maximum. An unbounded end yields to the bounded
        /// one. For example, [1,5) intersected with (3,8] gives (3,5).
        /// </summary>
        internal static ExpressionValueRange Intersect( ExpressionValueRange value1, ExpressionValueRange value2 )
        {
            ExpressionValue minimum;
            bool minimumIsInclusive;
            if ( value1.Minimum.Type == ExpressionValueType.None )
            {
                minimum = value2.Minimum;
                minimumIsInclusive = value2.MinimumIsInclusive;
            }
            else if ( value2.Minimum.Type == ExpressionValueType.None )
            {
                minimum = value1.Minimum;
                minimumIsInclusive = value1.MinimumIsInclusive;
            }
            else
            {
                // When both minimums are equal, the lower end is inclusive only if both inputs
                // include it. The same rule applies to the upper end further down.
                int r = value1.Minimum.CompareTo( value2.Minimum );
                if ( r < 0 )
                {
                    minimum = value2.Minimum;
                    minimumIsInclusive = value2.MinimumIsInclusive;
                }
                else if ( r > 0 )
                {
                    minimum = value1.Minimum;
                    minimumIsInclusive = value1.MinimumIsInclusive;
                }
                else
                {
                    minimum = value1.Minimum;
                    minimumIsInclusive = ( value1.MinimumIsInclusive && value2.MinimumIsInclusive );
                }
            }
            ExpressionValue maximum;
            bool maximumIsInclusive;
            // If both maximums are unbounded, value2's is taken, and it is also unbounded.
            if ( value1.Maximum.Type == ExpressionValueType.None )
            {
                maximum = value2.Maximum;
                maximumIsInclusive = value2.MaximumIsInclusive;
            }
            else if ( value2.Maximum.Type == ExpressionValueType.None )
            {
                maximum = value1.Maximum;
                maximumIsInclusive = value1.MaximumIsInclusive;
            }
            else
            {
                int r = value1.Maximum.CompareTo( value2.Maximum );
                if ( r < 0 )
                {
                    maximum = value1.Maximum;
                    maximumIsInclusive = value1.MaximumIsInclusive;
                }
                else if ( r > 0 )
                {
                    maximum = value2.Maximum;
                    maximumIsInclusive = value2.MaximumIsInclusive;
                }
                else
                {
                    maximum = value1.Maximum;
                    maximumIsInclusive = ( value1.MaximumIsInclusive && value2.MaximumIsInclusive );
                }
            }
            ExpressionValueRange result = new ExpressionValueRange( minimum, minimumIsInclusive, maximum, maximumIsInclusive );
            // IsEmpty counts a range with no bounds on either side as empty, so intersecting two
            // such ranges also returns null.
            if ( result.IsEmpty() )
            {
                return null;
            }
            return result;
        }
        /// <summary>
        /// Returns null unless the ranges share at least one point. For example, [1,3] and [3,5]
        /// give [1,5], while [1,3] and (3,5] return null because their intersection (3,3] is empty.
        /// </summary>
        internal static ExpressionValueRange Union( ExpressionValueRange value1, ExpressionValueRange value2 )
        {
            if ( ExpressionValueRange.Intersect( value1, value2) == null )
            {
                return null;
            }
            ExpressionValue minimum;
            bool minimumIsInclusive;
            // An unbounded end takes priority here, the reverse of Intersect, because the union
            // extends to the wider side. Otherwise the smaller minimum and the larger maximum are
            // taken.
            if ( value1.Minimum.Type == ExpressionValueType.None )
            {
                minimum = value1.Minimum;
                minimumIsInclusive = value1.MinimumIsInclusive;
            }
            else if ( value2.Minimum.Type == ExpressionValueType.None )
            {
                minimum = value2.Minimum;
                minimumIsInclusive = value2.MinimumIsInclusive;
            }
            else
            {
                int r = value1.Minimum.CompareTo( value2.Minimum );
                if ( r < 0 )
                {
                    minimum = value1.Minimum;
                    minimumIsInclusive = value1.MinimumIsInclusive;
                }
                else if ( r > 0 )
                {
                    minimum = value2.Minimum;
                    minimumIsInclusive = value2.MinimumIsInclusive;
                }
                else
                {
                    minimum = value1.Minimum;
                    // When both ends are equal, the union includes that end if either input
                    // includes it.
                    minimumIsInclusive = ( value1.MinimumIsInclusive || value2.MinimumIsInclusive );
                }
            }
            ExpressionValue maximum;
            bool maximumIsInclusive;
            if ( value1.Maximum.Type == ExpressionValueType.None )
            {
                maximum = value1.Maximum;
                maximumIsInclusive = value1.MaximumIsInclusive;
            }
            else if ( value2.Maximum.Type == ExpressionValueType.None )
            {
                maximum = value2.Maximum;
                maximumIsInclusive = value2.MaximumIsInclusive;
            }
            else
            {
                int r = value1.Maximum.CompareTo( value2.Maximum );
                if ( r < 0 )
                {
                    maximum = value2.Maximum;
                    maximumIsInclusive = value2.MaximumIsInclusive;
                }
                else if ( r > 0 )
                {
                    maximum = value1.Maximum;
                    maximumIsInclusive = value1.MaximumIsInclusive;
                }
                else
                {
                    maximum = value1.Maximum;
                    maximumIsInclusive = ( value1.MaximumIsInclusive || value2.MaximumIsInclusive );
                }
            }
            return new ExpressionValueRange( minimum, minimumIsInclusive, maximum, maximumIsInclusive );
        }
        /// <summary>
        /// A range is empty when both ends are unbounded, or when the minimum is above the maximum.
        /// When the two ends are equal, the range is empty unless both are inclusive, so [2,2] is
        /// not empty and [2,2) is.
        /// </summary>
        internal bool IsEmpty()
        {
            if ( this.Minimum.Type == ExpressionValueType.None )
            {
                if ( this.Maximum.Type == ExpressionValueType.None )
                {
                    return true;
                }
                return false;
            }
            else if ( this.Maximum.Type == ExpressionValueType.None )
            {
                return false;
            }
            int r = this.Minimum.CompareTo( this.Maximum );
            if ( r < 0 )
            {
                return false;
            }
            else if ( r > 0 )
            {
                return true;
            }
            return ( !this.MinimumIsInclusive || !this.MaximumIsInclusive );
        }
    }
}
