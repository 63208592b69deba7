/*
 * Defines the helper types nested in CommonSC. An adapter reads exercise field values from a
 * session element's record data. Result classes carry what assigning entities to sessions
 * produced. Private holders keep one-rep-max values, and enums list loading types and session
 * column sort keys. Schedule sort items wrap either a person session or a schedule item, flagged
 * by IsSession. Their comparer orders them by date, then by name ignoring case.
 */
using System;
using System.Collections.Generic;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.SC
{
    /// <summary>
    /// Common helper classes for Session Coach
    /// </summary>
    public static partial class CommonSC
    {
        public sealed partial class SCSessionElementExerciseField : IExerciseField
        {
            /// <summary>
            /// Keeps the element whose record data GetDouble reads; nothing here checks it for
            /// null, so a null element only fails once GetDouble is called.
            /// </summary>
            public SCSessionElementExerciseField(SCSessionElement value)
            {
                this._element = value;
            }
            public double GetDouble(SCExerciseFieldType fieldType)
            {
                // Maps the field type to a column index through
                // CommonSC.GetSessionElementFieldIndex, then casts it to int to index the
                // element's record data.
                var index = CommonSC.GetSessionElementFieldIndex(fieldType);
                return _element.RecordData.GetDouble((int)index);
            }
        }

        /// <summary>
        /// Result of assigning a batch: the batch itself plus one AssignEntityToSCSessionResult per
        /// entity in Data, which starts as an empty list so callers can add to it directly.
        /// </summary>
        public sealed class AssignEntitiesToSCSessionResult
        {
            public SCPersonSessionBatch Batch
            {
                get;
                set;
            }
            public List<AssignEntityToSCSessionResult> Data
            {
                get;
                set;
            } = new List<AssignEntityToSCSessionResult>();
        }

        /// <summary>
        /// Per-entity result: the person session created or found, plus its exercises and field
        /// values; all three lists start empty rather than null.
        /// </summary>
        public sealed class AssignEntityToSCSessionResult
        {
            public SCPersonSession PersonSession
            {
                get;
                set;
            }
            public List<SCEntitySessionExercise> Exercises
            {
                get;
                set;
            } = new List<SCEntitySessionExercise>();
              // fields that are part of each Exercise, such as Weigt => 50
            public List<SCEntitySessionExerciseField> Fields
            {
                get;
                set;
            } = new List<SCEntitySessionExerciseField>();
            // fields that are not part of the Exercise, such at the Custom Field => 150
            public List<SCEntitySessionField> EntitySessionFields
            {
                get;
                set;
            } = new List<SCEntitySessionField>();
        }

        /// <summary>
        /// Value and RoundingAmount start at 0.0, and LoadingType starts at 0, which matches none
        /// of the named LoadingType members because they begin at 1.
        /// </summary>
        private sealed class OneRMContainer
        {
            public double Value = 0.0;
            public double RoundingAmount = 0.0;
            public LoadingType LoadingType;
        }
        /// <summary>
        /// Two lookups of OneRMContainer values, one keyed by string and one keyed by integer
        /// exercise id; both start as empty dictionaries.
        /// </summary>
        private sealed class OneRMPersonalDictionary
        {
            public Dictionary<String, OneRMContainer> FreeTextDictionary
            {
                get;
                set;
            } = new Dictionary<string, CommonSC.OneRMContainer>();
            public Dictionary<Int32, OneRMContainer> ExerciseIdDictionary
            {
                get;
                set;
            } = new Dictionary<Int32, CommonSC.OneRMContainer>();
        }

        public interface IExerciseField
        {
            double GetDouble(SCExerciseFieldType fieldType);
        }

        public enum LoadingType
        {
            OneRM = 1,
            CondByTime = 2,
            CondByDistance = 3
        }

        /// <summary>
        /// ActualSets, ActualReps and ActualWeight are the keys ExerciseHelper.ActualKeys lists and
        /// ExerciseHelper.GetActualText handles.
        /// </summary>
        public enum SessionColumnSortKey
        {
            SuperSets = 1,
            Exercise = 2,
            Sets = 3,
            Reps = 4,
            Weight = 5,
            Distance = 6,
            Time = 7,
            CustomColumn = 8,
            Tempo = 9,
            RecoveryTime = 10,
            Url = 11,
            ActualSets = 12,
            ActualReps = 13,
            ActualWeight = 14,
            Loading = 15,
            ExerciseLibraryLink = 16,
            Description = 17
        }

        /// <summary>
        /// The constructor chosen decides which of ThePersonSession or ThePersonScheduleItem is set
        /// and sets IsSession to match; the other reference stays null. TheDateTime is stored, but
        /// the comparer reads dates from the wrapped objects instead.
        /// </summary>
        public sealed class SortItemScheduleSession
        {
            public DateTime TheDateTime
            {
                get;
                set;
            }

            public SCPersonSession ThePersonSession
            {
                get;
                set;
            }

            public PersonScheduleItem ThePersonScheduleItem
            {
                get;
                set;
            }

            public Boolean IsSession
            {
                get;
                set;
            }

            public SortItemScheduleSession(DateTime theDateTime, SCPersonSession scPersonSession)
            {
                this.TheDateTime = theDateTime;
                this.ThePersonSession = scPersonSession;
                this.IsSession = true;
            }

            public SortItemScheduleSession(DateTime theDateTime, PersonScheduleItem personScheduleItem)
            {
                this.TheDateTime = theDateTime;
                this.ThePersonScheduleItem = personScheduleItem;
                this.IsSession = false;
            }
        }
        public sealed class SortItemScheduleSessionComparerByDateStart : System.Collections.Generic.IComparer<SortItemScheduleSession>
        {
            /// <summary>
            /// Created on first read of Instance; the private constructor leaves Instance as the
            /// only way to get an object.
            /// </summary>
            static SortItemScheduleSessionComparerByDateStart _instance = null;
            private SortItemScheduleSessionComparerByDateStart() { }
            public static SortItemScheduleSessionComparerByDateStart Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        _instance = new CommonSC.SortItemScheduleSessionComparerByDateStart();
                    }
                    return _instance;
                }
            }
            /// <summary>
            /// Forwards to the static Compare, so the same logic works through IComparer and as a
            /// method group passed where a Comparison delegate is expected.
            /// </summary>
            int IComparer<SortItemScheduleSession>.Compare(SortItemScheduleSession item1, SortItemScheduleSession item2)
            {
                return Compare(item1, item2);
            }
            public static int Compare(SortItemScheduleSession item1, SortItemScheduleSession item2)
            {
                // Sessions are dated by DateSession and schedule items by DateStart; the ternary
                // relies on IsSession matching the reference the constructor set.
                DateTime d1 = item1.IsSession == true ? item1.ThePersonSession.DateSession : item1.ThePersonScheduleItem.DateStart;
                DateTime d2 = item2.IsSession == true ? item2.ThePersonSession.DateSession : item2.ThePersonScheduleItem.DateStart;
                if (d1 == d2)
                {
                    /* Alphabetical when the dates are equal */
                    String name1 = ""; String name2 = "";
                    if (item1.IsSession == true)
                    {
                        name1 = item1.ThePersonSession.Name;
                    }
                    else
                    {
                        name1 = item1.ThePersonScheduleItem.Name;
                    }
                    if (item2.IsSession == true)
                    {
                        name2 = item2.ThePersonSession.Name;
                    }
                    else
                    {
                        name2 = item2.ThePersonScheduleItem.Name;
                    }
                    // Ties on the date fall back to names, ignoring case: "Bench" against "arms"
                    // returns a positive value, so "arms" sorts first; equal dates and equal names
                    // return 0.
                    return String.Compare(name1, name2, StringComparison.OrdinalIgnoreCase);
                }
                return DateTime.Compare(d1, d2);
            }
        }
    }

}
