/*
 * Event data pairing a list of person ids with a date.
 */
using System;
using System.Collections.Generic;

namespace AMSApp.ViewModels
{
    public class AssessmentOptionsChangedEventArgs : EventArgs
    {
        public IList<int> PersonIds { get; set; }
        public DateTime Date { get; set; }

        public AssessmentOptionsChangedEventArgs(IList<int> personIds, DateTime date)
        {
            // Keeps the caller's list reference, not a copy.
            this.PersonIds = personIds;
            this.Date = date;
        }
    }
}
