/*
 * Holds the parameters handed along a report link. BreakdownParameters keeps the condition
 * formulas and the must-exist mode for one breakdown, and ReportLinkParams keys those objects by
 * ReportBreakdownType next to its ids, dates, filters and display settings. The ReportLinkParams
 * constructor sets the id and date properties to the FP sentinels, the strings to empty and the
 * collections to new empty instances. Callers then set whatever the link needs through the public
 * setters.
 */
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Reporting;
using System;
using System.Collections.Generic;

using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;

using DateTime = System.DateTime;
using DalneTor.Core;

namespace FenlaNor.AMS.ReportEngine {
	/// <summary>
	/// Per-breakdown condition formulas. They default to empty strings, never null.
	/// </summary>
	public class BreakdownParameters {
		public string ConditionFormula { get; set; } = string.Empty;
		public string RowConditionFormula { get; set; } = string.Empty;
		/// <summary>
		/// No initializer, so this holds the enum's zero value until it is set.
		/// </summary>
		public MustExistForParentMode MustExistForParent { get; set; }
	}

	/// <summary>
	/// Parameters passed along a report link. Id fields start at 28 and dates at FP.UnknownDate.
	/// Most arrays, such as PersonIds and MatchIds, start null, but GroupIds starts empty, so
	/// callers must null-check the others.
	/// </summary>
	public sealed class ReportLinkParams {
		/// <summary>
		/// Properties the constructor leaves alone keep language defaults: CallNumber, TrxId,
		/// ClubId and ShowMode stay 0 rather than FP.UnknownId, and Title and TooltipValue stay
		/// null.
		/// </summary>
		public ReportLinkParams() {
			StoredFileId = FP.UnknownId;
			ConsultationId = FP.UnknownId;
			FromDate = FP.UnknownDate;
			ToDate = FP.UnknownDate;
			LayoutId = FP.UnknownId;
			PersonId = FP.UnknownId;
			FilterPromptKeys = new List<string>();
			// Starts empty, so code reading a key that no filter was added for must check it
			// exists first.
			Filters = new Dictionary<string, List<int>>();
			ConversationLayoutId = FP.UnknownId;
			// Starts empty, so the indexer throws KeyNotFoundException for a breakdown type that
			// was never added; TryGetValue avoids this.
			BreakdownParameters = new Dictionary<ReportBreakdownType, BreakdownParameters>();
			MedicalEventId = FP.UnknownId;
			GroupId = FP.UnknownId;
			FieldId = FP.UnknownId;
			ReportLayoutId = FP.UnknownId;
			ExerciseLinkId = FP.UnknownId;
			Url = string.Empty;
			PhoneNumber = string.Empty;
			EmailAddress = string.Empty;
			IncludeSubGroups = false;
			// Member filtering defaults to current members including sub-group members, while
			// sub-groups themselves are excluded unless IncludeSubGroups is set.
			CurrentGroupMembersOnly = true;
			IncludeSubGroupMembers = true;
			SortByControlName = string.Empty;
			SourceReportCanvasType = ReportCanvasType.None_;
			SourceReportCanvasName = string.Empty;
			SourceReportControlName = string.Empty;
			PersonSessionId = FP.UnknownId;
			GroupIds = new int[0];
		}

		public string Title { get; set; }
		public int[] TeamBattingIds { get; set; }
		public int[] DayIds { get; set; }
		public int[] SessionIds { get; set; }
		public int[] InningIds { get; set; }
		public int[] MatchInningIds { get; set; }
		public int[] OverIds { get; set; }
		public int[] BallIds { get; set; }
		public int[] AssessmentIdsForRowCondition { get; set; }
		public int[] AssessmentIds { get; set; }
		public int[] PersonIdsForRowCondition { get; set; }
		public int[] MatchIds { get; set; }
		public int[] PlayerIds { get; set; }
		public DateTime[] UtcTimestamps { get; set; }
		public int CallNumber { get; set; }
		public int TrxId { get; set; }
		public int ClubId { get; set; }
		/// <summary>
		/// Not set in the constructor, so it starts at DateTime.MinValue rather than FP.UnknownDate
		/// like FromDate and ToDate.
		/// </summary>
		public DateTime TestDate { get; set; }
		public DateTime ToDate { get; set; }
		public int[] PersonIds { get; set; }
		public int[] SeriesIds { get; set; }
		public int[] GroupIds { get; set; }
		public int ShowMode { get; set; }
		public ConsultationMedicalType MedicalType { get; set; }
		public bool HasLink { get; set; }
		public string TooltipValue { get; set; }
		public DisplayMode DisplayMode { get; set; }
		public ReportItemLinkMode LinkMode { get; set; }
		/// <summary>
		/// Starts at -1, a value outside the named members unless the enum defines one.
		/// </summary>
		public ReportItemEditMode EditMode { get; set; } = unchecked((ReportItemEditMode)(-1));
		public bool SortByControlNameAscending { get; set; }
		public Dictionary<ReportBreakdownType, BreakdownParameters> BreakdownParameters { get; set; }
		public Dictionary<string, List<int>> Filters { get; set; }
		public List<string> FilterPromptKeys { get; set; }
		/// <summary>
		/// The property initializer runs before the constructor body, so a new instance always
		/// starts with an empty, non-null dictionary here.
		/// </summary>
		public Dictionary<string, ReportExpression> EnvironmentData { get; set; } = new Dictionary<string, ReportExpression>();
		public int[] ConversationThreadIds { get; set; }
		public ReportCanvasType SourceReportCanvasType { get; set; }
		public int PersonId { get; set; }
		public int GroupId { get; set; }
		public int LayoutId { get; set; }
		public bool CurrentGroupMembersOnly { get; set; }
		public int ConsultationId { get; set; }
		public int MedicalEventId { get; set; }
		public int PersonSessionId { get; set; }
		public int StoredFileId { get; set; }
		public bool IncludeSubGroups { get; set; }
		public string PhoneNumber { get; set; }
		public string EmailAddress { get; set; }
		public bool IncludeSubGroupMembers { get; set; }
		public string Url { get; set; }
		public string SortByControlName { get; set; }
		public int FieldId { get; set; }
		public string SourceReportCanvasName { get; set; }
		public string SourceReportControlName { get; set; }
		public int ConversationLayoutId { get; set; }
		public int ExerciseLinkId { get; set; }
		public int ReportLayoutId { get; set; }
		public DateTime FromDate { get; set; }
	}
}
