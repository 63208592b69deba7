namespace FenlaNor.AMS.ReportEngine
{
    using System;

    /// <summary>
    /// Describes a person together with a date range in which they satisfy some condition.
    /// </summary>
    internal sealed class ReportPersonDateRange
    {
        /// <summary>
        /// Instances are immutable; the inclusive end date means a range for a single day has
        /// DateStart equal to DateEnd.
        /// </summary>
        private readonly int _personId;
        private readonly DateTime _dateStart;
        private readonly DateTime _dateEnd;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportPersonDateRange"/> class.
        /// </summary>
        /// <param name="personId">The id of the person involved.</param>
        /// <param name="dateStart">The start date of the presence of the person.</param>
        /// <param name="dateEnd">The end date of the presence of the person (inclusive).</param>
        public ReportPersonDateRange(int personId, DateTime dateStart, DateTime dateEnd)
        {
            // No check is made that dateStart precedes dateEnd, so callers must supply an ordered
            // range.
            _personId = personId;
            _dateStart = dateStart;
            _dateEnd = dateEnd;
        }

        /// <summary>
        /// Gets the id of the person involved in the date range.
        /// </summary>
        public int PersonId
        {
            get
            {
                return _personId;
            }
        }

        /// <summary>
        /// Gets the start date of the presence of the person.
        /// </summary>
        public DateTime DateStart
        {
            get
            {
                return _dateStart;
            }
        }

        /// <summary>
        /// Gets the end date of the presence of the person (inclusive).
        /// </summary>
        public DateTime DateEnd
        {
            get
            {
                return _dateEnd;
            }
        }
    }
}
