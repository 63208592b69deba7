/*
 * Holds fixed ARGB colour values for timeline entries and one test that sorts MedicalField values
 * into injury fields and all others. The test first matches a hand-written list of named members
 * in a switch. It then accepts two numeric blocks of event fields by comparing integer values
 * against each block's first member and its Max alias. Nothing here keeps state, so every call
 * depends only on its argument.
 */
using System;

using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.Core
{
/// <summary>
/// Summary description for common_medical
/// </summary>

    public static class common_medical
    {
        /// <summary>
        /// These are signed 32-bit ARGB values, the form Color.FromArgb(Int32) accepts. The injury
        /// and consultation entries share one value, as do the two assessment entries, so changing
        /// one of a pair alone makes them differ.
        /// </summary>
        public const Int32 TimelineSpacingColorARGB = -1052689;
        public const Int32 TimelineInjuryBackColorARGB = -8355840;
        public const Int32 TimelineConsultationBackColorARGB = -8355840;
        public const Int32 TimelineMedicalOtherBackColorARGB = -1015680;
        public const Int32 TimelineAssessmentsAllBackColorARGB = -47872;
        public const Int32 TimelineAssessmentsSubBackColorARGB = -47872;

        /// <summary>
        /// Returns true for a listed member or for any value from 1000 to 1014 or from 2000 to 2009
        /// inclusive, and false otherwise. Example: MedicalEventTextBox07 (1007) misses the switch,
        /// then passes 1000 &lt;= 1007 &lt;= 1014. MedicalEventBoolean0 (8000) and InjuryDate
        /// (7003) fail every test and return false.
        /// </summary>
        public static Boolean IsMedicalFieldAnInjuryField(FenlaNor.AMS.Core.MedicalField field)
        {
            Boolean retVal = false;

            switch (field)
            {
                case FenlaNor.AMS.Core.MedicalField.OnsetActivityDropDown:
                case FenlaNor.AMS.Core.MedicalField.InjuryMechanismDropDown:
                case FenlaNor.AMS.Core.MedicalField.InjurySurfaceDropDown:
                case FenlaNor.AMS.Core.MedicalField.OnsetLocationDropDown:

                case FenlaNor.AMS.Core.MedicalField.InjuryLaterality:
                case FenlaNor.AMS.Core.MedicalField.InjuryImmediateOutcome:
                case FenlaNor.AMS.Core.MedicalField.InjurySeason:
                case FenlaNor.AMS.Core.MedicalField.InjuryVenue:
                case FenlaNor.AMS.Core.MedicalField.InjuryMatch:
                case FenlaNor.AMS.Core.MedicalField.InjuryPresentation:
                case FenlaNor.AMS.Core.MedicalField.InjuryPosition:
                case FenlaNor.AMS.Core.MedicalField.InjuryTeamBatting:
                case FenlaNor.AMS.Core.MedicalField.InjuryInning:
                case FenlaNor.AMS.Core.MedicalField.InjuryBall:
                case FenlaNor.AMS.Core.MedicalField.InjuryOver:

                // Only the five numbered members are listed. InjuryRestrictionMax has the same
                // value as InjuryRestriction4, so it matches here as well, and listing it too
                // would be a duplicate case label.
                case FenlaNor.AMS.Core.MedicalField.InjuryRestriction0:
                case FenlaNor.AMS.Core.MedicalField.InjuryRestriction1:
                case FenlaNor.AMS.Core.MedicalField.InjuryRestriction2:
                case FenlaNor.AMS.Core.MedicalField.InjuryRestriction3:
                case FenlaNor.AMS.Core.MedicalField.InjuryRestriction4:

                case FenlaNor.AMS.Core.MedicalField.SurveyStatus0:
                case FenlaNor.AMS.Core.MedicalField.SurveyStatus1:
                case FenlaNor.AMS.Core.MedicalField.SurveyStatus2:
                case FenlaNor.AMS.Core.MedicalField.SurveyStatus3:
                case FenlaNor.AMS.Core.MedicalField.SurveyStatus4:

                case FenlaNor.AMS.Core.MedicalField.ExpectedMissedGames0:
                case FenlaNor.AMS.Core.MedicalField.ExpectedMissedGames1:
                case FenlaNor.AMS.Core.MedicalField.ExpectedMissedGames2:
                case FenlaNor.AMS.Core.MedicalField.ExpectedMissedGames3:
                case FenlaNor.AMS.Core.MedicalField.ExpectedMissedGames4:

                case FenlaNor.AMS.Core.MedicalField.OnsetInt32Value00:
                case FenlaNor.AMS.Core.MedicalField.OnsetInt32Value01:
                case FenlaNor.AMS.Core.MedicalField.OnsetInt32Value02:
                case FenlaNor.AMS.Core.MedicalField.OnsetInt32Value03:
                case FenlaNor.AMS.Core.MedicalField.OnsetInt32Value04:
                case FenlaNor.AMS.Core.MedicalField.OnsetInt32Value05:
                case FenlaNor.AMS.Core.MedicalField.OnsetInt32Value06:
                case FenlaNor.AMS.Core.MedicalField.OnsetInt32Value07:
                case FenlaNor.AMS.Core.MedicalField.OnsetInt32Value08:
                case FenlaNor.AMS.Core.MedicalField.OnsetInt32Value09:
                case FenlaNor.AMS.Core.MedicalField.OnsetInt32Value10:
                case FenlaNor.AMS.Core.MedicalField.OnsetInt32Value11:

                case FenlaNor.AMS.Core.MedicalField.InjuryMechanismTextbox:

                    retVal = true;
                    break;
            }

            // The range tests only ever set true, so a switch match is never undone. A member
            // added past a block's end, such as a MedicalEventTextBox15 at 1015, counts only if
            // that block's Max alias is moved to cover it.
            if (((Int32)field >= (Int32)FenlaNor.AMS.Core.MedicalField.MedicalEventTextBox00) && ((Int32)field <= (Int32)FenlaNor.AMS.Core.MedicalField.MedicalEventTextBoxMax))
            {
                retVal = true;
            }
            else if (((Int32)field >= (Int32)FenlaNor.AMS.Core.MedicalField.MedicalEventList00) && ((Int32)field <= (Int32)FenlaNor.AMS.Core.MedicalField.MedicalEventListMax))
            {
                retVal = true;
            }
            return retVal;
        }
    }
}
