/*
 * Wraps one RecordData record that describes a layout and exposes each of its fields as a typed
 * property bound to a fixed slot number. The constructors either build a fresh record from
 * LayoutMetadata.Invariant or check a supplied record against that schema before keeping it.
 * Nothing is cached in the wrapper: every get and set goes straight to the held record. Static
 * helpers group LayoutType values into fixed families, map consultation layout types to and from
 * ConsultationMedicalType, and build show-mode lists from a site or from a layout's own flags.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DalneTor.Metadata;
using FenlaNor.AMS.Core;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// A full description of the metadata for an AMS Layout.
	/// </summary>
	public sealed class Layout
	{
		/// <summary>
		/// The single backing record behind every property. It is readonly, so it is assigned only
		/// by a constructor and is never replaced afterwards, though setters keep changing its
		/// contents.
		/// </summary>
		private readonly RecordData _data;

		/// <summary>
		/// Builds the record directly from LayoutMetadata.Invariant, so no validation step is
		/// needed here, unlike the overload below.
		/// </summary>
		public Layout()
		{
			_data = new RecordData( LayoutMetadata.Invariant );
		}

		/// <summary>
		/// The supplied record goes through Utilities.ValidateRecordData against the same schema
		/// before it is stored, so the field is set only after that check has returned. The passed
		/// record itself is kept, not a clone of it.
		/// </summary>
		public Layout( RecordData data )
		{
			Utilities.ValidateRecordData( data, LayoutMetadata.Invariant );
			_data = data;
		}

		/// <summary>
		/// Factory that just calls the validating constructor; Clone goes through it, so a cloned
		/// record is checked the same way as one passed in by a caller.
		/// </summary>
		public static Layout Create( RecordData data )
		{
			return new Layout( data );
		}

		/// <summary>
		/// Gives out the same record the properties read and write, so values set through it appear
		/// in this Layout's properties.
		/// </summary>
		public RecordData RecordData { get { return _data; } }

		/// <summary>
		/// Clones the record first and then wraps the result, so the new Layout holds the output of
		/// _data.Clone() rather than this instance's _data.
		/// </summary>
		public Layout Clone()
		{
			return Create( _data.Clone() );
		}

		#region Properties

		/// <summary>
		/// Each property reads and writes one slot whose number is fixed in code; the getter and
		/// setter of a property always use the same slot and the same typed accessor. The slot
		/// number, not the order of properties in this class, picks the field, and several
		/// properties below are out of slot order.
		/// </summary>
		public int LayoutId
		{
			get { return _data.GetInt32( 0 ); }
			set { _data.SetInt32( 0, value ); }
		}

		public string Name
		{
			get { return _data.GetString( 1 ); }
			set { _data.SetString( 1, value ); }
		}

		public DateTime DateCreatedUtc
		{
			get { return _data.GetDateTime( 2 ); }
			set { _data.SetDateTime( 2, value ); }
		}

		public int Creator
		{
			get { return _data.GetInt32( 3 ); }
			set { _data.SetInt32( 3, value ); }
		}

		public DateTime DateModifiedUtc
		{
			get { return _data.GetDateTime( 4 ); }
			set { _data.SetDateTime( 4, value ); }
		}

		public int ModifierId
		{
			get { return _data.GetInt32( 5 ); }
			set { _data.SetInt32( 5, value ); }
		}

		public int LayoutHeight
		{
			get { return _data.GetInt32( 6 ); }
			set { _data.SetInt32( 6, value ); }
		}

		public int LayoutWidth
		{
			get { return _data.GetInt32( 7 ); }
			set { _data.SetInt32( 7, value ); }
		}

		public int LayoutBackColor
		{
			get { return _data.GetInt32( 8 ); }
			set { _data.SetInt32( 8, value ); }
		}

		public int VividBackColor
		{
			get { return _data.GetInt32( 9 ); }
			set { _data.SetInt32( 9, value ); }
		}

		public int VividForeColor
		{
			get { return _data.GetInt32( 10 ); }
			set { _data.SetInt32( 10, value ); }
		}

		public int PaleBackColor
		{
			get { return _data.GetInt32( 11 ); }
			set { _data.SetInt32( 11, value ); }
		}

		public int PaleForeColor
		{
			get { return _data.GetInt32( 12 ); }
			set { _data.SetInt32( 12, value ); }
		}

		public bool IsActive
		{
			get { return _data.GetBoolean( 13 ); }
			set { _data.SetBoolean( 13, value ); }
		}

		/// <summary>
		/// Stored as a plain int. Inside this class the simple name LayoutType in an expression
		/// resolves to this property, which is why the static helpers below write
		/// Metadata.LayoutType to reach the enum.
		/// </summary>
		public int LayoutType
		{
			get { return _data.GetInt32( 14 ); }
			set { _data.SetInt32( 14, value ); }
		}

		public int RegionId
		{
			get { return _data.GetInt32( 15 ); }
			set { _data.SetInt32( 15, value ); }
		}

		public int Area
		{
			get { return _data.GetInt32( 16 ); }
			set { _data.SetInt32( 16, value ); }
		}

		public bool AllowGridViewEntry
		{
			get { return _data.GetBoolean( 17 ); }
			set { _data.SetBoolean( 17, value ); }
		}

		/// <summary>
		/// This and AllowPastDateDays use slots 24 and 25, while the properties that follow use 18
		/// to 23.
		/// </summary>
		public int AllowFutureDateDays
		{
			get { return _data.GetInt32( 24 ); }
			set { _data.SetInt32( 24, value ); }
		}

		public int AllowPastDateDays
		{
			get { return _data.GetInt32( 25 ); }
			set { _data.SetInt32( 25, value ); }
		}

		public int DraftInitialToleranceDays
		{
			get { return _data.GetInt32( 18 ); }
			set { _data.SetInt32( 18, value ); }
		}

		public int DraftResendEveryDays
		{
			get { return _data.GetInt32( 19 ); }
			set { _data.SetInt32( 19, value ); }
		}

		public bool AllowNotification
		{
			get { return _data.GetBoolean( 20 ); }
			set { _data.SetBoolean( 20, value ); }
		}

		public int NotificationReportId
		{
			get { return _data.GetInt32( 21 ); }
			set { _data.SetInt32( 21, value ); }
		}

		public DateTime NotificationEarliestCutoffDate
		{
			get { return _data.GetDateTime( 22 ); }
			set { _data.SetDateTime( 22, value ); }
		}

		public int SiteId
		{
			get { return _data.GetInt32( 23 ); }
			set { _data.SetInt32( 23, value ); }
		}

		public bool FieldIdsAreLocked
		{
			get { return _data.GetBoolean( 26 ); }
			set { _data.SetBoolean( 26, value ); }
		}

		public int MaximumAssessmentsPerDay
		{
			get { return _data.GetInt32( 27 ); }
			set { _data.SetInt32( 27, value ); }
		}

		public bool AllowDrafts
		{
			get { return _data.GetBoolean( 28 ); }
			set { _data.SetBoolean( 28, value ); }
		}

		public int SummaryLayoutFieldId
		{
			get { return _data.GetInt32( 29 ); }
			set { _data.SetInt32( 29, value ); }
		}

		public int SortOrder
		{
			get { return _data.GetInt32( 30 ); }
			set { _data.SetInt32( 30, value ); }
		}

		public string HtmlSummaryFormula
		{
			get { return _data.GetString( 31 ); }
			set { _data.SetString( 31, value ); }
		}

		public bool DesignIsLocked
		{
			get { return _data.GetBoolean( 32 ); }
			set { _data.SetBoolean( 32, value ); }
		}

		public bool IsVisibleOnProfile
		{
			get { return _data.GetBoolean( 33 ); }
			set { _data.SetBoolean( 33, value ); }
		}

		/// <summary>
		/// Slot 44, and the next property uses 55; neither follows the slot 33 used just above.
		/// </summary>
		public bool IsVisibleOnMedical
		{
			get { return _data.GetBoolean( 44 ); }
			set { _data.SetBoolean( 44, value ); }
		}

		public bool IsVisibleOnAssessmentsMenu
		{
			get { return _data.GetBoolean( 55 ); }
			set { _data.SetBoolean( 55, value ); }
		}

		public int ParentLayoutId
		{
			get { return _data.GetInt32( 34 ); }
			set { _data.SetInt32( 34, value ); }
		}

		public bool RespectMembershipStartDates
		{
			get { return _data.GetBoolean( 35 ); }
			set { _data.SetBoolean( 35, value ); }
		}

		public int Image
		{
			get { return _data.GetInt32( 36 ); }
			set { _data.SetInt32( 36, value ); }
		}

		public int TimelineReportId
		{
			get { return _data.GetInt32( 37 ); }
			set { _data.SetInt32( 37, value ); }
		}

		public int BackgroundImage
		{
			get { return _data.GetInt32( 38 ); }
			set { _data.SetInt32( 38, value ); }
		}

		public string ShortName
		{
			get { return _data.GetString( 39 ); }
			set { _data.SetString( 39, value ); }
		}

		/// <summary>
		/// An int slot of its own; GetShowModesForLayout does not read it and uses the IsFor flags
		/// instead.
		/// </summary>
		public int DefaultShowMode
		{
			get { return _data.GetInt32( 40 ); }
			set { _data.SetInt32( 40, value ); }
		}

		public bool AllowCopy
		{
			get { return _data.GetBoolean( 41 ); }
			set { _data.SetBoolean( 41, value ); }
		}

		public int AthleteDefault
		{
			get { return _data.GetInt32( 42 ); }
			set { _data.SetInt32( 42, value ); }
		}

		public bool IsWeekly
		{
			get { return _data.GetBoolean( 43 ); }
			set { _data.SetBoolean( 43, value ); }
		}

		public bool IsForAthletes
		{
			get { return _data.GetBoolean( 45 ); }
			set { _data.SetBoolean( 45, value ); }
		}

		public bool IsForStaff
		{
			get { return _data.GetBoolean( 46 ); }
			set { _data.SetBoolean( 46, value ); }
		}

		public bool IsForAthletesAndStaff
		{
			get { return _data.GetBoolean( 47 ); }
			set { _data.SetBoolean( 47, value ); }
		}

		public bool IsForOpponents
		{
			get { return _data.GetBoolean( 48 ); }
			set { _data.SetBoolean( 48, value ); }
		}

		public bool IsForAthletesAndOpponents
		{
			get { return _data.GetBoolean( 49 ); }
			set { _data.SetBoolean( 49, value ); }
		}

		public bool CurrentGroupMembersOnlyDefault
		{
			get { return _data.GetBoolean( 50 ); }
			set { _data.SetBoolean( 50, value ); }
		}

		public bool IncludeUsersInNoGroupsDefault
		{
			get { return _data.GetBoolean( 51 ); }
			set { _data.SetBoolean( 51, value ); }
		}

		public int IconImage
		{
			get { return _data.GetInt32( 52 ); }
			set { _data.SetInt32( 52, value ); }
		}

		public int AppSummaryReportId
		{
			get { return _data.GetInt32( 53 ); }
			set { _data.SetInt32( 53, value ); }
		}

		public string NewText
		{
			get { return _data.GetString( 54 ); }
			set { _data.SetString( 54, value ); }
		}

		public bool RespectMembershipEndDates
		{
			get { return _data.GetBoolean( 56 ); }
			set { _data.SetBoolean( 56, value ); }
		}

		public bool IsVisibleInOppositionAnaylsis
		{
			get { return _data.GetBoolean( 57 ); }
			set { _data.SetBoolean( 57, value ); }
		}

		public bool IgnoreAppSyncTimeRanges
		{
			get { return _data.GetBoolean( 58 ); }
			set { _data.SetBoolean( 58, value ); }
		}

		public bool SupportsTime
		{
			get { return _data.GetBoolean( 59 ); }
			set { _data.SetBoolean( 59, value ); }
		}

		public int DownloadLatestN
		{
			get { return _data.GetInt32( 60 ); }
			set { _data.SetInt32( 60, value ); }
		}

		public bool IsFeaturedOnMedicalProfile
		{
			get { return _data.GetBoolean( 61 ); }
			set { _data.SetBoolean( 61, value ); }
		}

		public bool IsFeaturedOnMedicalProfileLatest
		{
			get { return _data.GetBoolean( 62 ); }
			set { _data.SetBoolean( 62, value ); }
		}

		public string WidthFormula
		{
			get { return _data.GetString( 63 ); }
			set { _data.SetString( 63, value ); }
		}

		public string HeightFormula
		{
			get { return _data.GetString( 64 ); }
			set { _data.SetString( 64, value ); }
		}

		public bool AllowedInPlanningCalendar
		{
			get { return _data.GetBoolean( 65 ); }
			set { _data.SetBoolean( 65, value ); }
		}

		public bool SupportsAutoSave
		{
			get { return _data.GetBoolean( 66 ); }
			set { _data.SetBoolean( 66, value ); }
		}

		/// <summary>
		/// Kept as an Int32 in slot 67 and cast both ways. An enum cast accepts any integer, so a
		/// stored number with no named LayoutEntryPage member still comes back as that value.
		/// </summary>
		public LayoutEntryPage LayoutEntryPage
		{
			get { return (LayoutEntryPage)_data.GetInt32( 67 ); }
			set { _data.SetInt32( 67, (int)value ); }
		}

		public int NavBarBackgroundColor
		{
			get { return _data.GetInt32( 68 ); }
			set { _data.SetInt32( 68, value ); }
		}

		public int NavBarTextColor
		{
			get { return _data.GetInt32( 69 ); }
			set { _data.SetInt32( 69, value ); }
		}

		/// <summary>
		/// Uses slot 74, set between the 69 and 70 of its neighbours; slots 72, 73 and 75 also sit
		/// out of order further down.
		/// </summary>
		public int TabBarImage
		{
			get { return _data.GetInt32( 74 ); }
			set { _data.SetInt32( 74, value ); }
		}

		public int DownloadPDFReportId
		{
			get { return _data.GetInt32( 70 ); }
			set { _data.SetInt32( 70, value ); }
		}

		public int DownloadExcelReportId
		{
			get { return _data.GetInt32( 71 ); }
			set { _data.SetInt32( 71, value ); }
		}

		public int ViewModeReportId
		{
			get { return _data.GetInt32( 75 ); }
			set { _data.SetInt32( 75, value ); }
		}

		public bool ShowJumpToReport
		{
			get { return _data.GetBoolean( 72 ); }
			set { _data.SetBoolean( 72, value ); }
		}

		/// <summary>
		/// Stored as an Int32 in slot 73 with the same cast in each direction as LayoutEntryPage.
		/// </summary>
		public Aspect Aspect
		{
			get { return (Aspect)_data.GetInt32( 73 ); }
			set { _data.SetInt32( 73, (int)value ); }
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Always returns the three athlete and staff modes, in the order Athletes, Staff,
		/// BothAthletesAndStaff. A null store throws when its property is read.
		/// </summary>
		public static IList<AssessmentDefaultShowMode> GetAllShowModesForSite( SiteParametersContext store )
		{
			var list = new List<AssessmentDefaultShowMode>()
			{
				AssessmentDefaultShowMode.Athletes,
				AssessmentDefaultShowMode.Staff,
				AssessmentDefaultShowMode.BothAthletesAndStaff
			};

			// The two opponent modes are appended after the base three, so the first three
			// positions are the same for every site. For example, a site without opposition
			// analysis gets 3 entries and one with it gets 5.
			if ( store.SiteSupportsOppositionAnalysis )
			{
				list.Add( AssessmentDefaultShowMode.Opponents );
				list.Add( AssessmentDefaultShowMode.BothAthletesAndOpponents );
			}

			return list;
		}

		/// <summary>
		/// Fourteen types in seven Initial and Followup pairs, each pair matching one
		/// ConsultationMedicalType case below. A new array is built on every call; since it is a
		/// fixed-size array, calling Add or Remove through IList throws NotSupportedException.
		/// </summary>
		public static IList<LayoutType> GetConsultationLayoutTypes()
		{
			return new LayoutType[] 
			{ 
				Metadata.LayoutType.DoctorConsultationInitial, 
				Metadata.LayoutType.DoctorConsultationFollowup,
                Metadata.LayoutType.PhysioConsultationInitial,
                Metadata.LayoutType.PhysioConsultationFollowup,
				Metadata.LayoutType.PsychConsultationInitial,
				Metadata.LayoutType.PsychConsultationFollowup,
				Metadata.LayoutType.MassageTherapyConsultationInitial,
				Metadata.LayoutType.MassageTherapyConsultationFollowup,
				Metadata.LayoutType.NutritionInitial,
				Metadata.LayoutType.NutritionFollowup,
				Metadata.LayoutType.PhysioInterventionInitial,
				Metadata.LayoutType.PhysioInterventionFollowup,
				Metadata.LayoutType.SAndCConsultationInitial,
				Metadata.LayoutType.SAndCConsultationFollowup
			};
		}

		/// <summary>
		/// The same fourteen consultation types plus MedicalEvent_Injury and InjuryStatusUpdate,
		/// sixteen in all. The consultation entries are written out again rather than taken from
		/// GetConsultationLayoutTypes, so a new consultation type has to be added to both lists.
		/// </summary>
		public static IList<LayoutType> GetMedicalLayoutTypes()
		{
			return new LayoutType[] 
			{ 
				Metadata.LayoutType.DoctorConsultationInitial, 
				Metadata.LayoutType.DoctorConsultationFollowup,
                Metadata.LayoutType.PhysioConsultationInitial,
                Metadata.LayoutType.PhysioConsultationFollowup,
                Metadata.LayoutType.PsychConsultationInitial,
				Metadata.LayoutType.PsychConsultationFollowup,
				Metadata.LayoutType.MassageTherapyConsultationInitial,
				Metadata.LayoutType.MassageTherapyConsultationFollowup,
				Metadata.LayoutType.NutritionInitial,
				Metadata.LayoutType.NutritionFollowup,
				Metadata.LayoutType.PhysioInterventionInitial,
				Metadata.LayoutType.PhysioInterventionFollowup,
				Metadata.LayoutType.SAndCConsultationInitial,
                Metadata.LayoutType.SAndCConsultationFollowup,
                Metadata.LayoutType.MedicalEvent_Injury,
				Metadata.LayoutType.InjuryStatusUpdate
			};
		}

		/// <summary>
		/// The eight report section types, returned as a new fixed-size array on each call.
		/// </summary>
		public static IList<LayoutType> GetReportLayoutTypes()
		{
			return new LayoutType[]
			{
				Metadata.LayoutType.ReportDetail,
				Metadata.LayoutType.ReportPageHeader,
				Metadata.LayoutType.ReportPageFooter,
				Metadata.LayoutType.ReportGroupHeader,
				Metadata.LayoutType.ReportGroupFooter,
				Metadata.LayoutType.ReportReportHeader,
				Metadata.LayoutType.ReportReportFooter,
				Metadata.LayoutType.ReportEmptyDataSource
			};
		}

		/// <summary>
		/// A one-element array holding only ProfileTab.
		/// </summary>
		public static IList<LayoutType> GetPersonLayoutTypes()
		{
			return new LayoutType[]
			{
				Metadata.LayoutType.ProfileTab
			};
		}

		/// <summary>
		/// A one-element array holding only Assessment.
		/// </summary>
		public static IList<LayoutType> GetAssessmentLayoutTypes()
		{
			return new LayoutType[]
			{
				Metadata.LayoutType.Assessment
			};
		}

		/// <summary>
		/// Only MedicalEvent_Injury, which also appears in GetMedicalLayoutTypes but not in the
		/// consultation list.
		/// </summary>
		public static IList<LayoutType> GetInjuryLayoutTypes()
		{
			return new LayoutType[]
			{
				Metadata.LayoutType.MedicalEvent_Injury
			};
		}

		/// <summary>
		/// Each flag is checked on its own, so any mix of modes can come back, and a layout with no
		/// flags set gives an empty list. The order is Athletes, Staff, Opponents,
		/// BothAthletesAndStaff, BothAthletesAndOpponents, which is not the order used by
		/// GetAllShowModesForSite. Example: IsForAthletes and IsForAthletesAndStaff set gives
		/// [Athletes, BothAthletesAndStaff].
		/// </summary>
		public static IList<AssessmentDefaultShowMode> GetShowModesForLayout( Layout layout )
		{
			var result = new List<AssessmentDefaultShowMode>();
			if ( layout.IsForAthletes )
				result.Add( AssessmentDefaultShowMode.Athletes );
			if ( layout.IsForStaff )
				result.Add( AssessmentDefaultShowMode.Staff );
			if ( layout.IsForOpponents )
				result.Add( AssessmentDefaultShowMode.Opponents );
			if ( layout.IsForAthletesAndStaff )
				result.Add( AssessmentDefaultShowMode.BothAthletesAndStaff );
			if ( layout.IsForAthletesAndOpponents )
				result.Add( AssessmentDefaultShowMode.BothAthletesAndOpponents );
			return result;
		}

		/// <summary>
		/// Paired case labels fall through to a shared return, so the Initial and Followup types of
		/// a discipline map to the same value. Every type not listed, including
		/// MedicalEvent_Injury, InjuryStatusUpdate and all report types, reaches default and gives
		/// Unknown.
		/// </summary>
		public static ConsultationMedicalType GetConsultationMedicalTypeFromLayoutType( LayoutType layoutType )
		{
			switch ( layoutType )
			{
				case Metadata.LayoutType.DoctorConsultationInitial:
				case Metadata.LayoutType.DoctorConsultationFollowup:
					return ConsultationMedicalType.Doctor;
				case Metadata.LayoutType.PhysioConsultationInitial:
                case Metadata.LayoutType.PhysioConsultationFollowup:
                    return ConsultationMedicalType.Physio;
				case Metadata.LayoutType.PsychConsultationInitial:
				case Metadata.LayoutType.PsychConsultationFollowup:
					return ConsultationMedicalType.Psychologist;
				case Metadata.LayoutType.MassageTherapyConsultationInitial:
				case Metadata.LayoutType.MassageTherapyConsultationFollowup:
					return ConsultationMedicalType.MassageTherapy;
				case Metadata.LayoutType.NutritionInitial:
				case Metadata.LayoutType.NutritionFollowup:
					return ConsultationMedicalType.Nutritionist;
				case Metadata.LayoutType.PhysioInterventionInitial:
				case Metadata.LayoutType.PhysioInterventionFollowup:
					return ConsultationMedicalType.PhysioIntervention;
				case Metadata.LayoutType.SAndCConsultationInitial:
				case Metadata.LayoutType.SAndCConsultationFollowup:
					return ConsultationMedicalType.SAndC;
				// InjuryStatusUpdate also lands here, although the reverse method maps
				// StatusUpdate to it, so a round trip from StatusUpdate does not come back to
				// StatusUpdate.
				default:
					return ConsultationMedicalType.Unknown;
			}
		}

		/// <summary>
		/// Reverse of the mapping above. Each discipline yields the Followup type first and then
		/// the Initial type, the opposite of the order in GetConsultationLayoutTypes; for example,
		/// Doctor gives [DoctorConsultationFollowup, DoctorConsultationInitial].
		/// </summary>
		public static IList<LayoutType> GetLayoutTypesFromConsultationMedicalType( ConsultationMedicalType value )
		{
			var result = new List<LayoutType>();
			switch ( value )
			{
				case ConsultationMedicalType.Doctor:
					result.Add( Metadata.LayoutType.DoctorConsultationFollowup );
					result.Add( Metadata.LayoutType.DoctorConsultationInitial );
					break;
				case ConsultationMedicalType.Physio:
					result.Add( Metadata.LayoutType.PhysioConsultationFollowup );
					result.Add( Metadata.LayoutType.PhysioConsultationInitial );
					break;
				case ConsultationMedicalType.Psychologist:
					result.Add( Metadata.LayoutType.PsychConsultationFollowup );
					result.Add( Metadata.LayoutType.PsychConsultationInitial );
					break;
				case ConsultationMedicalType.MassageTherapy:
					result.Add( Metadata.LayoutType.MassageTherapyConsultationFollowup );
					result.Add( Metadata.LayoutType.MassageTherapyConsultationInitial );
					break;
				case ConsultationMedicalType.Nutritionist:
					result.Add( Metadata.LayoutType.NutritionFollowup );
					result.Add( Metadata.LayoutType.NutritionInitial );
					break;
				case ConsultationMedicalType.PhysioIntervention:
					result.Add( Metadata.LayoutType.PhysioInterventionFollowup );
					result.Add( Metadata.LayoutType.PhysioInterventionInitial );
					break;
				case ConsultationMedicalType.SAndC:
					result.Add( Metadata.LayoutType.SAndCConsultationFollowup );
					result.Add( Metadata.LayoutType.SAndCConsultationInitial );
					break;
				// The only case that returns a single type, and it is not one of the consultation
				// types.
				case ConsultationMedicalType.StatusUpdate:
					result.Add( Metadata.LayoutType.InjuryStatusUpdate );
					break;
			}
			// Unknown, or any value without a case, skips the switch without adding anything, so
			// the caller gets an empty list rather than null.
			return result;
		}

		#endregion
	}
}
