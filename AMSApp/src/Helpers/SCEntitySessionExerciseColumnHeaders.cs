using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.SC;
using System;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Default headers for the cells in the strength and conditioning session screen
    /// </summary>
    public class SCEntitySessionExerciseColumnHeaders
    {
        /// <summary>
        /// The exercise heading getters cast this to IMenuAMSStrings. The strings object passed in
        /// must implement that interface too, or those getters throw.
        /// </summary>
        private IAMSStrings _amsStrings;

        /// <summary>
        /// Supplies the weight unit heading and the site options behind the custom title.
        /// LoadUnitText reads it without a null check.
        /// </summary>
        private SiteParametersContext _store;

        /// <summary>
        /// Session data to get sport specific headers
        /// </summary>
        public SCPersonSession PersonSession { get; set; }

        /// <summary>
        /// Initializes the header classes with the needed dependencies
        /// </summary>
        /// <param name="amsStrings"></param>
        public SCEntitySessionExerciseColumnHeaders(IAMSStrings amsStrings, SCPersonSession personSession, SiteParametersContext store)
        {
            _store = store;
            _amsStrings = amsStrings;
            // Settable after construction. CustomColumnTitle reads it on every get, so replacing
            // the session changes the heading.
            PersonSession = personSession;
        }
        /// <summary>
        /// Date
        /// </summary>

        public string SessionDateText => _amsStrings.Date;

        /// <summary>
        /// Gets the correct custom title based on sport/site options
        /// </summary>
        public string CustomColumnTitle
        {
            get
            {
                // With no session, the custom column heading is empty rather than computed.
                string title = string.Empty;
                if (PersonSession != null)
                {
                    // The custom column shows the intensity field; its title is looked up
                    // with its own sort key.
                    title = SCHelper.GetExerciseTitle(PersonSession, CommonSC.SessionColumnSortKey.CustomColumn,
                        false, _amsStrings, _store);
                }

                return title;
            }
        }


        /// <summary>
        /// Load header text, like 'Load'
        /// </summary>
        public string LoadText => _amsStrings.Load;

        /// <summary>
        /// Load unit of measurement text. 'lb' or 'kg'
        /// </summary>
        public string LoadUnitText => _store.WeightUnitText;

        /// <summary>
        /// Actual load header text like 'Actual Load'
        /// </summary>
        public string ActualLoadText => "Actual " + _amsStrings.Load;

        /// <summary>
        /// Reps header text, like 'Reps'
        /// </summary>
        public string RepsText => _amsStrings.Reps;



        /// <summary>
        /// Actual Reps header text like 'Actual Reps'
        /// </summary>
        public string ActualRepsText => "Actual " + _amsStrings.Reps;

        /// <summary>
        /// Loading header text like %1RM"
        /// </summary>
        public string LoadingText => "%1RM";

        /// <summary>
        /// Sets header text like 'Sets'
        /// </summary>
        public string SetsText => _amsStrings.Sets;

        /// <summary>
        /// Actual sets header text like 'Actual Sets'
        /// </summary>
        public string ActualSetsText => "Actual " + _amsStrings.Sets;

        /// <summary>
        /// Link header text like 'Link'
        /// </summary>
        public string LinkText => _amsStrings.Link;

        /// <summary>
        /// Description header text like 'Description'
        /// </summary>
        public string DescriptionText => _amsStrings.Description;

        /// <summary>
        /// Recovery header text like 'Recover Time'
        /// </summary>
        public string RecoveryTimeText => _amsStrings.RecoveryTime;

        /// <summary>
        /// Time header text like 'Time'
        /// </summary>
        public string TimeText => _amsStrings.Time;

        /// <summary>
        /// String for measure of distance. This does not have an enum value
        /// </summary>
        public string DistanceUnitText => "m";

        /// <summary>
        /// Distance header text like 'Distance'
        /// </summary>
        public string DistanceText => _amsStrings.Distance;

        /// <summary>
        /// Tempo header text like 'Tempo'
        /// </summary>
        public string TempoText => _amsStrings.Tempo;


        /// <summary>
        /// Description, detail,like 'Tempo'
        /// </summary>
        public string DetailText => _amsStrings.Details;

        /// <summary>
        /// Exercise header text like 'Exercise'
        /// </summary>
        public string ExerciseText => _amsStrings.Exercise;

        /// <summary>
        /// Super set header like '#'
        /// </summary>
        public string SuperSetText => "#";

        /// <summary>
        /// Link to Exercise header text. This will depend on localization
        /// </summary>
        public string ExerciseLinkText => _amsStrings.Exercise + " " + _amsStrings.Link;


    }
}
