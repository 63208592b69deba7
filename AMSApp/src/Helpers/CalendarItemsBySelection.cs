/*
 * Holds the four kinds of calendar data gathered for one selection as plain settable lists: person
 * sessions, schedule items, assessments and assessment field persons.
 */
using System.Collections.Generic;
using FenlaNor.AMS.AMSData.DataAccess;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;

namespace AMSApp.Helpers
{
    public class CalendarItemsBySelection
    {
        public IList<SCPersonSession> PersonSessions { get; set; }
        public IList<PersonScheduleItem> PersonScheduleItems { get; set; }
        public IList<Assessment> Assessments { get; set; }
        public IList<AssessmentFieldPerson> AssessmentFieldPersons { get; set; }

        /// <summary>
        /// Every list starts empty rather than null, so callers can add to it or enumerate it at
        /// once.
        /// </summary>
        public CalendarItemsBySelection()
        {
            PersonSessions = new List<SCPersonSession>();
            PersonScheduleItems = new List<PersonScheduleItem>();
            Assessments = new List<Assessment>();
            AssessmentFieldPersons = new List<AssessmentFieldPerson>();
        }

        /// <summary>
        /// The given lists are stored as they are, with no null check, so a null argument leaves
        /// that property null.
        /// </summary>
        public CalendarItemsBySelection(IList<SCPersonSession> personSessions, IList<PersonScheduleItem> scheduleItems,
                                    IList<Assessment> assessments, IList<AssessmentFieldPerson> assessmentFieldPersons)
        {
            PersonSessions = personSessions;
            PersonScheduleItems = scheduleItems;
            Assessments = assessments;
            AssessmentFieldPersons = assessmentFieldPersons;
        }
    }
}
