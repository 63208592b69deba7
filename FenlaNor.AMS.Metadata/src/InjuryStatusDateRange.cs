/*
 * Marks one span of time, from DateStart to DateEnd, with an injury status and an optional prefix
 * code.
 */
using System;

namespace FenlaNor.AMS.Metadata
{
    public sealed class InjuryStatusDateRange
    {
        public readonly DateTime DateStart;
        public readonly DateTime DateEnd;
        public readonly InjuryStatus Status;
        public readonly int InjuryPrefixCode;

        /// <summary>
        /// Leaves InjuryPrefixCode at 0, because this overload takes no prefix code.
        /// </summary>
        public InjuryStatusDateRange(DateTime dateStart, DateTime dateEnd, InjuryStatus status)
        {
            DateStart = dateStart;
            DateEnd = dateEnd;
            Status = status;
        }

        /// <summary>
        /// Neither constructor checks that DateStart comes before DateEnd, so the values are stored
        /// as passed.
        /// </summary>
        public InjuryStatusDateRange(DateTime dateStart, DateTime dateEnd, InjuryStatus status, int injuryPrefixCode) 
        {
            DateStart = dateStart;
            DateEnd = dateEnd;
            Status = status;
            InjuryPrefixCode = injuryPrefixCode;
        }
    }
}
