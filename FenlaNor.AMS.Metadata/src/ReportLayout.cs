/*
 * Wraps one RecordData built from ReportLayoutMetadata.Invariant and exposes each stored column as
 * a typed property that reads or writes a fixed slot number. An instance comes either from the
 * parameterless constructor, which builds fresh record data, or from existing data that is first
 * checked against the same invariant metadata. Create and Clone both pass through that checking
 * constructor. The class holds no state beside the record, so every get and set goes straight to
 * the RecordData, and the slot numbers are the only link between a property and its column.
 */
namespace FenlaNor.AMS.Metadata
{
	using DalneTor.Metadata;
	using DalneTor.Utilities;
	using System;
	using System.Data;

	public sealed class ReportLayout
	{
		/// <summary>
		/// The only state the object holds; every property reads and writes this record by slot
		/// number, and readonly keeps it from being swapped after construction.
		/// </summary>
		private readonly RecordData _data;

		/// <summary>
		/// Starts from a new record shaped by ReportLayoutMetadata.Invariant; each getter returns
		/// whatever initial value RecordData gives its slot until a setter runs.
		/// </summary>
		public ReportLayout()
		{
			_data = new RecordData(ReportLayoutMetadata.Invariant);
		}

		public ReportLayout(RecordData data)
		{
			// Validation comes before assignment, so if ValidateRecordData throws for data whose
			// shape differs from the invariant metadata, no half-built instance exists.
			Utilities.ValidateRecordData(data, ReportLayoutMetadata.Invariant);
			_data = data;
		}

		/// <summary>
		/// Forwards to the validating constructor and adds no checks of its own.
		/// </summary>
		public static ReportLayout Create(RecordData data)
		{
			return new ReportLayout(data);
		}

		/// <summary>
		/// Returns the backing record the properties use, for code that works on RecordData
		/// directly instead of through this typed view.
		/// </summary>
		public RecordData RecordData
		{
			get
			{
				return _data;
			}
		}

		public ReportLayout Clone()
		{
			// The cloned data goes through Create, so it is validated again against
			// ReportLayoutMetadata.Invariant before being wrapped.
			return Create(_data.Clone());
		}

		/// <summary>
		/// Each property maps to one fixed slot and uses the typed getter and setter for that
		/// column; the number must match the field order in ReportLayoutMetadata, since this class
		/// has no other mapping from name to column.
		/// </summary>
		public Int32 ReportLayoutId
		{
			get
			{
				return checked(_data.GetInt32(0));
			}

			set
			{
				_data.SetInt32(0, value);
			}
		}

		public Int32 Area
		{
			get
			{
				return checked(_data.GetInt32(1));
			}

			set
			{
				_data.SetInt32(1, value);
			}
		}

		/// <summary>
		/// GetString returns whatever RecordData holds for slot 2; this class adds no trimming or
		/// empty check.
		/// </summary>
		public String Name
		{
			get
			{
				return _data.GetString(2);
			}

			set
			{
				_data.SetString(2, value);
			}
		}

		public Int32 Creator
		{
			get
			{
				return checked(_data.GetInt32(3));
			}

			set
			{
				_data.SetInt32(3, value);
			}
		}

		public DateTime DateCreated
		{
			get
			{
				return _data.GetDateTime(4);
			}

			set
			{
				_data.SetDateTime(4, value);
			}
		}

		public Int32 ModifiedBy
		{
			get
			{
				return checked(_data.GetInt32(5));
			}

			set
			{
				_data.SetInt32(5, value);
			}
		}

		/// <summary>
		/// No UTC conversion happens in this class: the DateTime goes to SetDateTime and comes back
		/// from GetDateTime without any adjustment made here.
		/// </summary>
		public DateTime DateModifiedUtc
		{
			get
			{
				return _data.GetDateTime(6);
			}

			set
			{
				_data.SetDateTime(6, value);
			}
		}

		public Boolean IsActive
		{
			get
			{
				return _data.GetBoolean(7);
			}

			set
			{
				_data.SetBoolean(7, value);
			}
		}

		public Int32 RegionId
		{
			get
			{
				return checked(_data.GetInt32(8));
			}

			set
			{
				_data.SetInt32(8, value);
			}
		}

		/// <summary>
		/// Kept in its own slot, not derived from Definition below: setting Definition leaves this
		/// flag unchanged, so callers keep the two in step.
		/// </summary>
		public Boolean HasDefinition
		{
			get
			{
				return _data.GetBoolean(9);
			}

			set
			{
				_data.SetBoolean(9, value);
			}
		}

		public String Definition
		{
			get
			{
				return _data.GetString(10);
			}

			set
			{
				_data.SetString(10, value);
			}
		}

		public Boolean IsFeatured
		{
			get
			{
				return _data.GetBoolean(11);
			}

			set
			{
				_data.SetBoolean(11, value);
			}
		}

		public String PdfOpenPassword
		{
			get
			{
				return _data.GetString(12);
			}

			set
			{
				_data.SetString(12, value);
			}
		}

		public Boolean EnableGridReporting
		{
			get
			{
				return _data.GetBoolean(13);
			}

			set
			{
				_data.SetBoolean(13, value);
			}
		}

		public Boolean EnableChartReporting
		{
			get
			{
				return _data.GetBoolean(14);
			}

			set
			{
				_data.SetBoolean(14, value);
			}
		}

		public Boolean EnablePivotGridReporting
		{
			get
			{
				return _data.GetBoolean(15);
			}

			set
			{
				_data.SetBoolean(15, value);
			}
		}

		/// <summary>
		/// Reads slot 17 while EnableWebPageReporting below uses 16, and later properties jump
		/// around too (LoadFlags at 59, IsCalendarReport at 51), so go by the number in each
		/// accessor rather than by property order.
		/// </summary>
		public Boolean EnableReportReporting
		{
			get
			{
				return _data.GetBoolean(17);
			}

			set
			{
				_data.SetBoolean(17, value);
			}
		}

		public Boolean EnableWebPageReporting
		{
			get
			{
				return _data.GetBoolean(16);
			}

			set
			{
				_data.SetBoolean(16, value);
			}
		}

		/// <summary>
		/// HideDateStart and DefaultDateStartOffset use separate slots 18 and 19; hiding the start
		/// date neither clears nor changes the stored offset.
		/// </summary>
		public Boolean HideDateStart
		{
			get
			{
				return _data.GetBoolean(18);
			}

			set
			{
				_data.SetBoolean(18, value);
			}
		}

		public Int32 DefaultDateStartOffset
		{
			get
			{
				return checked(_data.GetInt32(19));
			}

			set
			{
				_data.SetInt32(19, value);
			}
		}

		public Boolean HideDateEnd
		{
			get
			{
				return _data.GetBoolean(20);
			}

			set
			{
				_data.SetBoolean(20, value);
			}
		}

		public Int32 DefaultDateEndOffset
		{
			get
			{
				return checked(_data.GetInt32(21));
			}

			set
			{
				_data.SetInt32(21, value);
			}
		}

		/// <summary>
		/// DefaultDateRange lives in slot 22 beside the two offsets; this class does not relate the
		/// range to the start and end offsets.
		/// </summary>
		public Int32 DefaultDateRange
		{
			get
			{
				return checked(_data.GetInt32(22));
			}

			set
			{
				_data.SetInt32(22, value);
			}
		}

		public String Description
		{
			get
			{
				return _data.GetString(24);
			}

			set
			{
				_data.SetString(24, value);
			}
		}

		public ReportLayoutLoadFlags LoadFlags
		{
			get
			{
				// The stored Int32 is cast to ReportLayoutLoadFlags without a range check, so any
				// integer, including one with no named member, comes back unchanged.
				return (ReportLayoutLoadFlags)_data.GetInt32(59);
			}

			set
			{
				// Stores the enum's integer value, the exact inverse of the getter's cast.
				_data.SetInt32(59, ((Int32)value));
			}
		}

		public Boolean AllowCaching
		{
			get
			{
				return _data.GetBoolean(25);
			}

			set
			{
				_data.SetBoolean(25, value);
			}
		}

		public Boolean IsAdministrationReport
		{
			get
			{
				return _data.GetBoolean(26);
			}

			set
			{
				_data.SetBoolean(26, value);
			}
		}

		public Boolean IsAssessmentReport
		{
			get
			{
				return _data.GetBoolean(27);
			}

			set
			{
				_data.SetBoolean(27, value);
			}
		}

		public Boolean IsMedicalReport
		{
			get
			{
				return _data.GetBoolean(28);
			}

			set
			{
				_data.SetBoolean(28, value);
			}
		}

		public Boolean IsStrengthAndConditioningReport
		{
			get
			{
				return _data.GetBoolean(29);
			}

			set
			{
				_data.SetBoolean(29, value);
			}
		}

		public Boolean IsCalendarReport
		{
			get
			{
				return _data.GetBoolean(51);
			}

			set
			{
				_data.SetBoolean(51, value);
			}
		}

		public Boolean IsMobileAppReport
		{
			get
			{
				return _data.GetBoolean(41);
			}

			set
			{
				_data.SetBoolean(41, value);
			}
		}

		public Boolean IsCampReport
		{
			get
			{
				return _data.GetBoolean(30);
			}

			set
			{
				_data.SetBoolean(30, value);
			}
		}

		public Boolean IsScholarshipsReport
		{
			get
			{
				return _data.GetBoolean(31);
			}

			set
			{
				_data.SetBoolean(31, value);
			}
		}

		public Boolean IsMatchCenterReport
		{
			get
			{
				return _data.GetBoolean(58);
			}

			set
			{
				_data.SetBoolean(58, value);
			}
		}

		public Boolean IsProgramLibraryReport
		{
			get
			{
				return _data.GetBoolean(61);
			}

			set
			{
				_data.SetBoolean(61, value);
			}
		}

		public Boolean IsHomePageAdministrationReport
		{
			get
			{
				return _data.GetBoolean(32);
			}

			set
			{
				_data.SetBoolean(32, value);
			}
		}

		public Boolean IsHomePageAssessmentReport
		{
			get
			{
				return _data.GetBoolean(33);
			}

			set
			{
				_data.SetBoolean(33, value);
			}
		}

		public Boolean IsHomePageMedicalReport
		{
			get
			{
				return _data.GetBoolean(34);
			}

			set
			{
				_data.SetBoolean(34, value);
			}
		}

		public Boolean AllowCurrentGroupMemberRestriction
		{
			get
			{
				return _data.GetBoolean(35);
			}

			set
			{
				_data.SetBoolean(35, value);
			}
		}

		public Boolean DefaultCurrentGroupMemberSetting
		{
			get
			{
				return _data.GetBoolean(36);
			}

			set
			{
				_data.SetBoolean(36, value);
			}
		}

		public Boolean DefaultIncludeSubGroupMembers
		{
			get
			{
				return _data.GetBoolean(78);
			}

			set
			{
				_data.SetBoolean(78, value);
			}
		}

		public Boolean DefaultIncludeSubGroups
		{
			get
			{
				return _data.GetBoolean(79);
			}

			set
			{
				_data.SetBoolean(79, value);
			}
		}

		public Int32 DefaultShowMode
		{
			get
			{
				return checked(_data.GetInt32(37));
			}

			set
			{
				_data.SetInt32(37, value);
			}
		}

		/// <summary>
		/// Only stored and returned here; nothing in this class increments the count or sets
		/// LastRunUtc when a report runs.
		/// </summary>
		public Int32 RunCount
		{
			get
			{
				return checked(_data.GetInt32(38));
			}

			set
			{
				_data.SetInt32(38, value);
			}
		}

		public DateTime LastRunUtc
		{
			get
			{
				return _data.GetDateTime(39);
			}

			set
			{
				_data.SetDateTime(39, value);
			}
		}

		public DateTime StatsLastUpdatedUtc
		{
			get
			{
				return _data.GetDateTime(40);
			}

			set
			{
				_data.SetDateTime(40, value);
			}
		}

		/// <summary>
		/// The FixedLocationsOn flags sit in scattered slots (42, 43, 60, 69, 67) and are
		/// independent booleans with no shared mask.
		/// </summary>
		public Boolean FixedLocationsOnProfile
		{
			get
			{
				return _data.GetBoolean(42);
			}

			set
			{
				_data.SetBoolean(42, value);
			}
		}

		public Boolean FixedLocationsOnMedicalDashboard
		{
			get
			{
				return _data.GetBoolean(43);
			}

			set
			{
				_data.SetBoolean(43, value);
			}
		}

		public Boolean FixedLocationsOnOppositionAnalysis
		{
			get
			{
				return _data.GetBoolean(60);
			}

			set
			{
				_data.SetBoolean(60, value);
			}
		}

		public Boolean FixedLocationsOnGroups
		{
			get
			{
				return _data.GetBoolean(69);
			}

			set
			{
				_data.SetBoolean(69, value);
			}
		}

		public Boolean IncludeOpponents
		{
			get
			{
				return _data.GetBoolean(44);
			}

			set
			{
				_data.SetBoolean(44, value);
			}
		}

		public Boolean IncludeAthletes
		{
			get
			{
				return _data.GetBoolean(46);
			}

			set
			{
				_data.SetBoolean(46, value);
			}
		}

		public Boolean IncludeStaff
		{
			get
			{
				return _data.GetBoolean(49);
			}

			set
			{
				_data.SetBoolean(49, value);
			}
		}

		/// <summary>
		/// A slot of its own (47), not computed from IncludeAthletes and IncludeStaff; each of
		/// these inclusion flags is set independently.
		/// </summary>
		public Boolean IncludeAthletesAndStaff
		{
			get
			{
				return _data.GetBoolean(47);
			}

			set
			{
				_data.SetBoolean(47, value);
			}
		}

		public Boolean IncludeAthletesAndOpponents
		{
			get
			{
				return _data.GetBoolean(48);
			}

			set
			{
				_data.SetBoolean(48, value);
			}
		}

		public Int32 Image
		{
			get
			{
				return checked(_data.GetInt32(45));
			}

			set
			{
				_data.SetInt32(45, value);
			}
		}

		public Boolean AllowFullScreen
		{
			get
			{
				return _data.GetBoolean(50);
			}

			set
			{
				_data.SetBoolean(50, value);
			}
		}

		public Int32 IconImage
		{
			get
			{
				return checked(_data.GetInt32(52));
			}

			set
			{
				_data.SetInt32(52, value);
			}
		}

		public String ShortName
		{
			get
			{
				return _data.GetString(53);
			}

			set
			{
				_data.SetString(53, value);
			}
		}

		public Int32 WidthEstimate
		{
			get
			{
				return checked(_data.GetInt32(54));
			}

			set
			{
				_data.SetInt32(54, value);
			}
		}

		public Boolean AllowRefresh
		{
			get
			{
				return _data.GetBoolean(55);
			}

			set
			{
				_data.SetBoolean(55, value);
			}
		}

		public Boolean AllowPdf
		{
			get
			{
				return _data.GetBoolean(56);
			}

			set
			{
				_data.SetBoolean(56, value);
			}
		}

		public Boolean AllowExcel
		{
			get
			{
				return _data.GetBoolean(57);
			}

			set
			{
				_data.SetBoolean(57, value);
			}
		}

		public Int32 ProfileSortOrder
		{
			get
			{
				return checked(_data.GetInt32(62));
			}

			set
			{
				_data.SetInt32(62, value);
			}
		}

		public Int32 PreviewImage
		{
			get
			{
				return checked(_data.GetInt32(63));
			}

			set
			{
				_data.SetInt32(63, value);
			}
		}

		/// <summary>
		/// Held as a raw Int32; this class does no color parsing or conversion.
		/// </summary>
		public Int32 NavBarBackgroundColor
		{
			get
			{
				return checked(_data.GetInt32(64));
			}

			set
			{
				_data.SetInt32(64, value);
			}
		}

		public Int32 NavBarTextColor
		{
			get
			{
				return checked(_data.GetInt32(65));
			}

			set
			{
				_data.SetInt32(65, value);
			}
		}

		public Boolean SupportsZoom
		{
			get
			{
				return _data.GetBoolean(66);
			}

			set
			{
				_data.SetBoolean(66, value);
			}
		}

		public Boolean FixedLocationsOnInjuryTab
		{
			get
			{
				return _data.GetBoolean(67);
			}

			set
			{
				_data.SetBoolean(67, value);
			}
		}

		public Boolean AllowEmail
		{
			get
			{
				return _data.GetBoolean(68);
			}

			set
			{
				_data.SetBoolean(68, value);
			}
		}

		public Boolean AllowImage
		{
			get
			{
				return _data.GetBoolean(80);
			}

			set
			{
				_data.SetBoolean(80, value);
			}
		}

		/// <summary>
		/// Stored and returned as a single string; this class does not split or parse it into ids.
		/// </summary>
		public String IncludeBooleanPreferenceIds
		{
			get
			{
				return _data.GetString(70);
			}

			set
			{
				_data.SetString(70, value);
			}
		}

		public Boolean ExportToImageForEmail
		{
			get
			{
				return _data.GetBoolean(71);
			}

			set
			{
				_data.SetBoolean(71, value);
			}
		}

		/// <summary>
		/// Like the IsHomePage flags in slots 32 to 34, these three are separate booleans; the
		/// class allows any mix of them to be true at once.
		/// </summary>
		public Boolean IsScheduledTaskAdministrationReport
		{
			get
			{
				return _data.GetBoolean(72);
			}

			set
			{
				_data.SetBoolean(72, value);
			}
		}

		public Boolean IsScheduledTaskAssessmentReport
		{
			get
			{
				return _data.GetBoolean(73);
			}

			set
			{
				_data.SetBoolean(73, value);
			}
		}

		public Boolean IsScheduledTaskMedicalReport
		{
			get
			{
				return _data.GetBoolean(74);
			}

			set
			{
				_data.SetBoolean(74, value);
			}
		}

		public Boolean ShowPersonSelection
		{
			get
			{
				return _data.GetBoolean(75);
			}

			set
			{
				_data.SetBoolean(75, value);
			}
		}

		public Aspect Aspect
		{
			get
			{
				// Like LoadFlags, Aspect is kept as an Int32 in slot 76 and cast without
				// validation in both directions.
				return (Aspect)_data.GetInt32(76);
			}

			set
			{
				_data.SetInt32(76, ((Int32)value));
			}
		}

		/// <summary>
		/// New properties follow the same pattern: pick the slot that matches the column's position
		/// in ReportLayoutMetadata and the getter for its type.
		/// </summary>
		public Boolean AppRunFromAMS
		{
			get
			{
				return _data.GetBoolean(77);
			}

			set
			{
				_data.SetBoolean(77, value);
			}
		}
	}
}
