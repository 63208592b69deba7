/*
 * Carries the data needed to show assessment options: the data access container, the chosen person
 * ids, the test date and the test id.
 */
using FenlaNor.AMS.App;
using System;
using System.Collections.Generic;

namespace AMSApp
{
    public class ShowAssessmentOptionsEventArgs : EventArgs
    {
        public DbAccessLayerContainer DALContainer { get; set; }
        public IList<int> PersonIds { get; set; }
        public DateTime TestDate { get; set; }
        public int TestId { get; set; }

        /// <summary>
        /// Stores the given references as they are, with no checks.
        /// </summary>
        public ShowAssessmentOptionsEventArgs(DbAccessLayerContainer dalContainer, IList<int> personIds, DateTime testDate, int testId)
        {
            DALContainer = dalContainer;
            PersonIds = personIds;
            TestDate = testDate;
            TestId = testId;
        }
    }
}
