/*
 * Translates MedicalField values into the field indexes used for person sessions and their
 * batches, and tests whether a session spans whole days. Both lookups are plain switches that
 * return -1 cast to the enum when no case matches, so callers must check for that before using the
 * result as an index.
 */
using System;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.Layouts
{
    public class Common_EntitySessionLayout
    {
        public static bool IsEntitySessionField( MedicalField medicalField )
        {
	        return medicalField == MedicalField.EntitySessionInSession;
        }

	    public static bool IsAllDay( SCPersonSession scPersonSession )
	    {
		    return IsAllDay( scPersonSession.DateSession, scPersonSession.DateSessionEnd );
	    }

	    /// <summary>
	    /// Only hour and minute are checked, on both ends; seconds and the dates are ignored. For
	    /// example, 00:00 to 00:00 the next day is all-day, 00:00 to 00:30 is not, and a start of
	    /// 00:00:45 still counts.
	    /// </summary>
	    public static bool IsAllDay( DateTime start, DateTime end )
	    {
		    return ( start.Hour == 0 && start.Minute == 0 && end.Hour == 0 && end.Minute == 0 );
	    }

	    /// <summary>
	    /// Maps the five numbered staff fields onto the batch's person ID columns: Staff1 goes to
	    /// PersonID with no suffix, Staff2 goes to PersonID2, and so on up to Staff5.
	    /// </summary>
	    public static SCPersonSessionBatchFieldIndex GetEntitySessionBatchFieldIndex( MedicalField medicalField )
        {
            switch ( medicalField )
			{
				case MedicalField.Staff1:
					return SCPersonSessionBatchFieldIndex.PersonID;

				case MedicalField.Staff2:
					return SCPersonSessionBatchFieldIndex.PersonID2;

				case MedicalField.Staff3:
					return SCPersonSessionBatchFieldIndex.PersonID3;

				case MedicalField.Staff4:
					return SCPersonSessionBatchFieldIndex.PersonID4;

				case MedicalField.Staff5:
					return SCPersonSessionBatchFieldIndex.PersonID5;

				// Any other field, including every field handled by the per-session lookup below,
				// yields -1 cast to the enum.
				default:
					return (SCPersonSessionBatchFieldIndex) ( -1 );
			}
		}

	    /// <summary>
	    /// Several fields map to a ...Values index rather than a single value, and StaffIDs maps to
	    /// UserPersonIDs rather than to a staff-named index.
	    /// </summary>
	    public static SCPersonSessionFieldIndex GetEntitySessionFieldIndex( MedicalField medicalField )
	    {
		    switch ( medicalField )
		    {
			    case MedicalField.PersonIDs:
				    return SCPersonSessionFieldIndex.PersonIDs;

			    case MedicalField.StaffIDs:
				    return SCPersonSessionFieldIndex.UserPersonIDs;

			    case MedicalField.GenderStaffIDs:
					return SCPersonSessionFieldIndex.GenderIDsStaff;

			    case MedicalField.Sessions:
				    return SCPersonSessionFieldIndex.PersonSessions;

			    case MedicalField.CheckIn1:
				    return SCPersonSessionFieldIndex.CheckIn;

			    case MedicalField.CheckInStatus:
				    return SCPersonSessionFieldIndex.CheckInStatus;

		        case MedicalField.CheckInStatus1:
			        return SCPersonSessionFieldIndex.CheckInStatus1;

			    case MedicalField.ExportTagged1:
				    return SCPersonSessionFieldIndex.ExportTagged;

				case MedicalField.FirstStartTime:
					return SCPersonSessionFieldIndex.FirstSessionStart;

			    case MedicalField.Note:
				    return SCPersonSessionFieldIndex.PersonSessionNote;

				case MedicalField.Gender1:
					return SCPersonSessionFieldIndex.PersonSessionGenderValues;

				case MedicalField.GenderIds:
					return SCPersonSessionFieldIndex.GenderIDs;

			    case MedicalField.Goal:
				    return SCPersonSessionFieldIndex.PersonSessionGoalValues;

		        case MedicalField.IsCancelled:
			        return SCPersonSessionFieldIndex.PersonSessionCancelled;

		        case MedicalField.IsCharged:
			        return SCPersonSessionFieldIndex.PersonSessionCharged;

				case MedicalField.ElapsedTime:
					return SCPersonSessionFieldIndex.PersonSessionElapsedTime;

				case MedicalField.UnitValue:
					return SCPersonSessionFieldIndex.PersonSessionUnitValue;

			    case MedicalField.Duration:
				    return SCPersonSessionFieldIndex.PersonSessionDuration;

			    case MedicalField.LastEndTime:
				    return SCPersonSessionFieldIndex.LastSessionEnd;

			    case MedicalField.Location:
				    return SCPersonSessionFieldIndex.PersonSessionLocationNameValues;

			    case MedicalField.Mod1:
				    return SCPersonSessionFieldIndex.PersonSessionModCodeValues;

			    case MedicalField.Rate:
				    return SCPersonSessionFieldIndex.PersonSessionRateValues;

				case MedicalField.Refresh:
					return SCPersonSessionFieldIndex.Refresh;

				case MedicalField.Room:
				    return SCPersonSessionFieldIndex.PersisonSessionRoomNameValues;

				// This label comes from MedicalFieldServices and maps to ServiceTitle, while
				// MedicalField.ServiceTitle below maps to PersonSessionServiceTitleValues. The two
				// values must differ, or the switch has duplicate labels and will not compile.
				case MedicalFieldServices.ServiceTitle:
				    return SCPersonSessionFieldIndex.ServiceTitle;

				case MedicalField.ServiceTitle:
				    return SCPersonSessionFieldIndex.PersonSessionServiceTitleValues;

				case MedicalField.Time:
				    return SCPersonSessionFieldIndex.PersonSessionTimeValue;

			    case MedicalField.Travel:
				    return SCPersonSessionFieldIndex.PersonSessionTravelValues;

			    // Fields without a session column end here with -1 cast to the enum.
			    default:
				    return (SCPersonSessionFieldIndex) ( -1 );
		    }
	    }
    }
}
