/*
 * Decides, for one session exercise, which columns and set slots the session screen shows. Each
 * column has an ExerciseHas… property that checks only the exercise's column settings, and a Has…
 * property that combines those settings with the values in Fields, read through CommonSC and the
 * helper classes. When the exercise is null or has no column settings, the decision falls back to
 * the stored data, and for load and reps also to the SCType defaults. Every result is recomputed
 * on each read.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using AMSApp.ViewModels;
using System.Linq;
using DalneTor.Core;
using FenlaNor.AMS.SC;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.App;

namespace AMSApp.Helpers
{
    /// <summary>
    /// This class will be used to determine whether or not an exercise has a particular property, which will also determine which field is visible or hidden.
    /// </summary>
    public class SCEntitySessionExerciseHasProperty : INotifyPropertyChanged
    {
        public SiteParametersContext _store;
        private SCEntitySessionExercise _sessionExercise;
        private SCExercise _exercise;
        private SCType _scType;

        public void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            // Copying the delegate to a local first means a subscriber that unsubscribes between
            // the null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if ( handler != null )
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Collection of Fields from SCEntitySessionExercise to evaluate if any of the fields contain a value for that property
        /// </summary>
        public Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> Fields { get; set; }

        /// <summary>
        /// The arguments are only stored and are read later by the properties, so store and
        /// sessionExercise must be non-null before HasLinkToExercise or the fallback branches are
        /// read. Fields holds the caller's dictionary by reference, so later edits to it appear on
        /// the next read.
        /// </summary>
        public SCEntitySessionExerciseHasProperty(SiteParametersContext store, Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> fields, SCEntitySessionExercise sessionExercise, SCExercise exercise, SCType scType)
        {
            _scType = scType;
            _exercise = exercise;
            _sessionExercise = sessionExercise;
            _store = store;
            Fields = fields;
        }

        /// <summary>
        /// Needs both the site's exercise-library permission and a real exercise id; an id equal to
        /// FP.UnknownId means there is nothing to link to.
        /// </summary>
        public bool HasLinkToExercise => _store.AssetId_App_CanViewExerciseLibrary && _sessionExercise.ExerciseId != FP.UnknownId;

        /// <summary>
        /// Every ExerciseHas… property follows this pattern: a null exercise, or one without column
        /// settings, counts as showing the column. Short-circuiting keeps ShowExerciseDetails from
        /// being read on a null exercise.
        /// </summary>
        public bool ExerciseHasDetail => !(_exercise?.HasColumnSettings ?? false) || _exercise.ShowExerciseDetails;
       
        public bool HasDetail
        {
            get
            {
                if (_exercise?.HasColumnSettings ?? false)
                {
                    return _exercise.ShowExerciseDetails;
                }
                else
                {
                    // Without column settings, the detail column depends only on whether the
                    // session exercise has a name.
                    return !string.IsNullOrEmpty( _sessionExercise.Name );
                }
            }

        }

        public bool ExerciseHasSets => !(_exercise?.HasColumnSettings ?? false) || _exercise.ShowSets;

        public bool HasSets
        {
            get
            {
                if (_exercise?.HasColumnSettings ?? false)
                {
                    return _exercise.ShowSets;
                }
                else
                {
                    // Without column settings, the sets column shows when the planned set count in
                    // Fields is above zero.
                    return CommonSC.GetSets(Fields) > 0;
                }
            }
        }

        public bool HasActualSets => CommonSC.GetActualSets(Fields) > 0;

        /// <summary>
        /// Recorded actual sets take priority over planned ones. For example, 3 actual sets and 5
        /// planned give true for slots 1 to 3 and false for slots 4 and 5. With no actual sets, a
        /// slot needs the sets column shown and a planned count that reaches it, and the other four
        /// slot properties work the same way.
        /// </summary>
        public bool HasSet1OrActualSet1
        {
            get
            {
                if (!HasActualSets)
                {
                    // Under column settings with ShowSets, HasSets is true even with zero planned
                    // sets, but HasSet1 is then false, so the slot stays hidden.
                    if (!HasSets)
                        return false;
                    return HasSet1;
                }

                return HasActualSet1;
            }
        }


        public bool HasSet2OrActualSet2
        {
            get
            {
                if (!HasActualSets)
                {
                    if (!HasSets)
                        return false;
                    return HasSet2;
                }

                return HasActualSet2;
            }
        }

        public bool HasSet3OrActualSet3
        {
            get
            {
                if (!HasActualSets)
                {
                    if (!HasSets)
                        return false;
                    return HasSet3;
                }

                return HasActualSet3;
            }
        }


        public bool HasSet4OrActualSet4
        {
            get
            {
                if (!HasActualSets)
                {
                    if (!HasSets)
                        return false;

                    return HasSet4;
                }

                return HasActualSet4;
            }
        }


        public bool HasSet5OrActualSet5
        {
            get
            {
                if (!HasActualSets)
                {
                    if (!HasSets)
                        return false;
                    return HasSet5;
                }

                return HasActualSet5;
            }
        }


        /// <summary>
        /// Each HasActualSetN is true when the actual set count is at least N, so a count of 2
        /// makes slots 1 and 2 true. The HasSetN properties below apply the same threshold to
        /// planned sets.
        /// </summary>
        public bool HasActualSet1 => CommonSC.GetActualSets(Fields) >= 1;

        public bool HasActualSet2 => CommonSC.GetActualSets(Fields) >= 2;

        public bool HasActualSet3 => CommonSC.GetActualSets(Fields) >= 3;

        public bool HasActualSet4 => CommonSC.GetActualSets(Fields) >= 4;

        public bool HasActualSet5 => CommonSC.GetActualSets(Fields) >= 5;

        public bool ExerciseHasSuperSet => !(_exercise?.HasColumnSettings ?? false) || _exercise.ShowSuperSet;

        public bool HasSuperSet
        {
            get
            {
                if (_exercise?.HasColumnSettings ?? false)
                {
                    return _exercise.ShowSuperSet;
                }
                else
                {
                    // Without column settings, the super-set column shows only when Fields carries
                    // super-set text.
                    return !string.IsNullOrEmpty(CommonSC.GetSuperSetText(Fields));
                }
            }
        }

        public bool HasSet1 => CommonSC.GetSets(Fields) >= 1;


        public bool HasSet2 => CommonSC.GetSets(Fields) >= 2;


        public bool HasSet3 => CommonSC.GetSets(Fields) >= 3;


        public bool HasSet4 => CommonSC.GetSets(Fields) >= 4;


        public bool HasSet5 => CommonSC.GetSets(Fields) >= 5;

        public bool ExerciseHasTempo => !(_exercise?.HasColumnSettings ?? false) || _exercise.ShowTempo;

        public bool HasTempo
        {
            get
            {
                if (_exercise?.HasColumnSettings ?? false)
                {
                    // Under column settings, tempo needs both the ShowTempo flag and tempo text,
                    // so the flag alone does not show an empty column.
                    return _exercise.ShowTempo && !string.IsNullOrEmpty(CommonSC.GetTempo(Fields));
                }
                else
                {
                    return !string.IsNullOrEmpty(CommonSC.GetTempo(Fields));
                }
            }
        }

        /// <summary>
        /// This is true if any of the five set slots has a loading above zero; the || chain stops
        /// at the first positive slot.
        /// </summary>
        public bool HasLoading => (SCEntitySessionExerciseViewModel.GetLoading(SetNumber.One, Fields) > 0) ||
                                  (SCEntitySessionExerciseViewModel.GetLoading(SetNumber.Two, Fields) > 0) ||
                                  (SCEntitySessionExerciseViewModel.GetLoading(SetNumber.Three, Fields) > 0) ||
                                  (SCEntitySessionExerciseViewModel.GetLoading(SetNumber.Four, Fields) > 0) ||
                                  (SCEntitySessionExerciseViewModel.GetLoading(SetNumber.Five, Fields) > 0);

        public bool ExerciseHasLoad => !(_exercise?.HasColumnSettings ?? false) || _exercise.ShowLoad;

        public bool HasLoad
        {
            get
            {
                // Load shows when either source says so. One source is the column flag, or without
                // settings the SCType default weight column. The other is non-empty text built
                // from the first set's load value and text, so data in set 1 shows the column even
                // when ShowLoad is false.
                bool r = false;
                if (_exercise?.HasColumnSettings ?? false)
                {
                    r |= _exercise.ShowLoad;
                }
                else
                {
                    r |= _scType?.AddDefaultWeightColumn ?? false;
                }


                r |= !string.IsNullOrEmpty(ExerciseHelper.GetLoadText(CommonSC.GetLoad1(Fields),
                    CommonSC.GetLoad1Text(Fields)));

                return r;
            }
        }

        public bool ExerciseHasReps => !(_exercise?.HasColumnSettings ?? false) || _exercise.ShowReps;

        public bool HasReps
        {
            get
            {
                // Reps follow the same rule as HasLoad, using the SCType default reps column and
                // the first set's reps value and text.
                bool r = false;
                if (_exercise?.HasColumnSettings ?? false)
                {
                    r |= _exercise.ShowReps;
                }
                else
                {
                    r |= _scType?.AddDefaultRepsColumn ?? false;
                }

                r |= !string.IsNullOrEmpty(ExerciseHelper.GetRepsTextHelper(CommonSC.GetReps1(Fields),
                    CommonSC.GetReps1Text(Fields)));

                return r;
            }
        }


        public bool ExerciseHasDistance => !(_exercise?.HasColumnSettings ?? false) || _exercise.ShowDistance;

        /// <summary>
        /// Distance ignores column settings and checks only whether the first set's distance
        /// formats to non-empty text; HasTime below does the same for time.
        /// </summary>
        public bool HasDistance => !string.IsNullOrEmpty(SCHelper.GetDistanceText(CommonSC.GetDistance1(Fields),
            CommonSC.GetDistance1Text(Fields)));


        public bool ExerciseHasTime => !(_exercise?.HasColumnSettings ?? false) || _exercise.ShowTime;

        public bool HasTime => !string.IsNullOrEmpty(SCHelper.GetTimeText(CommonSC.GetTime1(Fields),
            CommonSC.GetTime1Text(Fields)));

        public bool ExerciseHasIntensity => !(_exercise?.HasColumnSettings ?? false) || _exercise.ShowCustomColumn;

        public bool HasIntensity
        {
            get
            {
                if (_exercise?.HasColumnSettings ?? false)
                {
                    // Under column settings, intensity follows the ShowCustomColumn flag alone,
                    // even when no intensity value is stored.
                    return _exercise.ShowCustomColumn;
                }
                else
                {
                    return !string.IsNullOrEmpty(CommonSC.GetIntensity(Fields));
                }
            }
        }

        public bool ExerciseHasRecoveryTime => !(_exercise?.HasColumnSettings ?? false) || _exercise.ShowRecoveryTime;

        public bool HasRecoveryTime
        {
            get
            {
                if (_exercise?.HasColumnSettings ?? false)
                {
                    // Under column settings, recovery time needs both the flag and non-empty
                    // formatted time; without settings only the formatted time counts. HasLink and
                    // HasDescription below follow the same both-required rule.
                    return _exercise.ShowRecoveryTime && !string.IsNullOrEmpty(SCHelper.GetTimeText(CommonSC.GetRecoveryTime(Fields),
                               CommonSC.GetRecoveryTimeText(Fields)));
                }
                else
                {
                    return !string.IsNullOrEmpty(SCHelper.GetTimeText(CommonSC.GetRecoveryTime(Fields),
                        CommonSC.GetRecoveryTimeText(Fields)));
                }

            }
        }




        public bool ExerciseHasLink => !(_exercise?.HasColumnSettings ?? false) || _exercise.ShowUrl;

        public bool HasLink
        {
            get
            {
                if (_exercise?.HasColumnSettings ?? false)
                {
                    return _exercise.ShowUrl && !string.IsNullOrEmpty(CommonSC.GetUrl(Fields));
                }
                else
                {
                    return !string.IsNullOrEmpty(CommonSC.GetUrl(Fields));
                }

            }
        }

        public bool ExerciseHasDescription => !(_exercise?.HasColumnSettings ?? false) || _exercise.ShowDescription;

        public bool HasDescription
        {
            get
            {
                if (_exercise?.HasColumnSettings ?? false)
                {
                    return _exercise.ShowDescription && !string.IsNullOrEmpty(CommonSC.GetDescription(Fields));
                }
                else
                {
                    return !string.IsNullOrEmpty(CommonSC.GetDescription(Fields));
                }
            }
        }
    }
}
