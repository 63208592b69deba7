/*
 * Converts report link parameters between the internal ReportLinkParams and this flatter external
 * class, in both directions. The two static converters copy every shared property one by one. Only
 * two members are reshaped on the way: the breakdown dictionary has its enum keys switched to and
 * from their integer values written as strings, and each environment entry is converted with
 * ReportExpressionExternal's static methods. Arrays, lists and the Filters dictionary are passed
 * across as they stand and are not copied by these methods. A null source dictionary stays null on
 * the other side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Globalization;
using DalneTor.Core;
using DalneTor.Utilities;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Expressions;
using DalneTor.GameAnalysis.EventRef;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.Metadata;

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>
	/// The DefaultValue attributes on these properties do not assign anything themselves. The
	/// starting values come from the constructor and the EditMode and EnvironmentData initializers.
	/// </summary>
	public class ReportLinkParamsExternal
	{
		#region Public Properties
		//=========================

		[DefaultValue(ReportItemEditMode.None )]
		public ReportItemEditMode EditMode { get; set; } = ReportItemEditMode.None;

		#region Source Items
		//===================

		[DefaultValue (FP.UnknownId)]
		public int StoredFileId { get; set; }

		[DefaultValue (FP.UnknownId)]
		public int ConsultationId { get; set; }

        public int[] AssessmentIdsForRowCondition { get; set; }

        public int[] AssessmentIds { get; set; }

        [DefaultValue(typeof(DateTime), "1901-01-01")]
        public DateTime FromDate { get; set; }

        public int[] PersonIdsForRowCondition { get; set; }

        public int[] MatchIds { get; set; }

        [DefaultValue(FP.UnknownId)]
        public int LayoutId { get; set; }

		[DefaultValue (FP.UnknownId)]
		public int PersonId { get; set; }

		[DefaultValue (FP.UnknownId)]
		public int GroupId { get; set; }

		[DefaultValue (true)]
		public bool CurrentGroupMembersOnly { get; set; }

		public int CallNumber { get; set; }

		public int TrxId { get; set; }

		public int ClubId { get; set; }

		[DefaultValue (FP.UnknownId)]
		public int MedicalEventId { get; set; }

		[DefaultValue (FP.UnknownId)]
		public int PersonSessionId { get; set; }

		public DateTime TestDate { get; set; }

		public DateTime ToDate { get; set; }

		public int[] PersonIds { get; set; }

		public int[] SeriesIds { get; set; }

		public int[] GroupIds { get; set; }

		public int ShowMode { get; set; }

	    public ConsultationMedicalType MedicalType { get; set; }
		#endregion



		/// <summary>
		/// Keys are the integer value of a ReportBreakdownType written as invariant-culture digits,
		/// so an enum key with value 3 is stored as "3". ToInternal parses these keys back to the
		/// enum.
		/// </summary>
		public Dictionary<string, BreakdownParameters> BreakdownParameters { get; set; }

		/// <summary>
		/// Starts as an empty dictionary, but both converters can replace it with null when the
		/// source has none. Code reading it should therefore check for null.
		/// </summary>
		public Dictionary<string, ReportExpressionExternal> EnvironmentData { get; set; }= new Dictionary<string, ReportExpressionExternal>();

		[DefaultValue (FP.UnknownId)]
		public int FieldId { get; set; }

		[DefaultValue (false)]
		public bool IncludeSubGroups { get; set; }

		[DefaultValue ("")]
		public string PhoneNumber { get; set; }

		[DefaultValue ("")]
		public string EmailAddress { get; set; }

		[DefaultValue (true)]
		public bool IncludeSubGroupMembers { get; set; }

		[DefaultValue ("")]
		public string Url { get; set; }

		public bool HasLink { get; set; }

		public string TooltipValue { get; set; }

		public DisplayMode DisplayMode { get; set; }

		public List<string> FilterPromptKeys { get; set; }

		/// <summary>
		/// Each key maps to a list of integer ids. The converters pass the same list instances
		/// across, so a change to one side's lists shows on the other.
		/// </summary>
		public Dictionary<string, List<int>> Filters { get; set; }

		public ReportItemLinkMode LinkMode { get; set; }

		public int[] ConversationThreadIds { get; set; }

		[DefaultValue (FP.UnknownId)]
		public int ConversationLayoutId { get; set; }

		[DefaultValue ("")]
		public string SortByControlName { get; set; }

		public bool SortByControlNameAscending { get; set; }


		/// <summary>
		/// The canvas on which the link was called from
		/// </summary>
		[DefaultValue (ReportCanvasType.None_ )]
		public ReportCanvasType SourceReportCanvasType { get; set; }

		[DefaultValue ("")]
		public string SourceReportCanvasName { get; set; }

		[DefaultValue ("")]
		public string SourceReportControlName { get; set; }

		[DefaultValue (FP.UnknownId)]
		public int ExerciseLinkId { get; set; }

		[DefaultValue (FP.UnknownId)]
		public int ReportLayoutId { get; set; }
		#region Default Pack Report
		//==========================

		public int[] TeamBattingIds { get; set; }

		public int[] DayIds { get; set; }

		public int[] SessionIds { get; set; }

		public int[] InningIds { get; set; }

		public int[] MatchInningIds { get; set; }

		public int[] OverIds { get; set; }

		public int[] BallIds { get; set; }

		public int[] PlayerIds { get; set; }

		public DateTime[] UtcTimestamps { get; set; }
		#endregion



		#region Excercise Item Analysis Report
		//=========================================
		public string Title { get; set; }

		#endregion

		#endregion



		#region Public Constructors
		//==========================

		public ReportLinkParamsExternal ()
		{
			// These assignments run before any object-initializer values. In the converters, every
			// value set here is overwritten by the source's value, including nulls.
			StoredFileId = FP.UnknownId;
			ConsultationId = FP.UnknownId;
            // The starting value comes from FP.UnknownDate, not from the DefaultValue attribute
            // string on the property. TestDate gets no assignment and stays at default(DateTime).
            FromDate = FP.UnknownDate;
			ToDate = FP.UnknownDate;
			LayoutId = FP.UnknownId;
			PersonId = FP.UnknownId;
			FilterPromptKeys = new List<string>();
            Filters = new Dictionary<string, List<int>>();
			ConversationLayoutId = FP.UnknownId;
			BreakdownParameters = new Dictionary<string, BreakdownParameters>();
			MedicalEventId = FP.UnknownId;
			GroupId = FP.UnknownId;
			FieldId = FP.UnknownId;
			ReportLayoutId = FP.UnknownId;
			ExerciseLinkId = FP.UnknownId;
			Url = string.Empty;
			PhoneNumber = string.Empty;
			EmailAddress = string.Empty;
			IncludeSubGroups = false;
			CurrentGroupMembersOnly = true;
			IncludeSubGroupMembers = true;
			SortByControlName = string.Empty;
			SourceReportCanvasType = ReportCanvasType.None_;
			SourceReportCanvasName = string.Empty;
			SourceReportControlName = string.Empty;
			PersonSessionId = FP.UnknownId;
			// GroupIds is the only array given an empty array here. Every other array property
			// starts as null. After a conversion, GroupIds is null again if the source's GroupIds
			// is null.
			GroupIds = new int[0];
		}
		#endregion
	
		/// <summary>
		/// Builds a new dictionary with one entry per input entry, keyed by the enum's integer
		/// value. For example, a key whose value is 2 with parameters P becomes "2" → P. Enum keys
		/// in a dictionary have distinct values, so no two entries collide. A null input throws
		/// when the loop starts. The BreakdownParameters values are shared, not cloned.
		/// </summary>
		public static Dictionary<string,BreakdownParameters> ToExternal (Dictionary<ReportBreakdownType, BreakdownParameters> value)
		{
			var result = new Dictionary<string,BreakdownParameters>();

			foreach (KeyValuePair<ReportBreakdownType, BreakdownParameters> item in value)
			{
				// InvariantCulture keeps the text free of culture-specific formatting, so the same
				// key always gives the same string.
				result [((int)item.Key).ToString (CultureInfo.InvariantCulture)] = item.Value;
			}

			return result;
		}

		/// <summary>
		/// Reverses ToExternal: "2" → P becomes (ReportBreakdownType)2 → P. A key that is not an
		/// integer throws FormatException, and one outside the int range throws OverflowException.
		/// The enum cast accepts any integer, even one with no named member, and such a value still
		/// becomes a key. A null input throws when the loop starts.
		/// </summary>
		public static Dictionary<ReportBreakdownType,BreakdownParameters> ToInternal (Dictionary<string, BreakdownParameters> value)
		{
			var result = new Dictionary<ReportBreakdownType,BreakdownParameters>();

			foreach (KeyValuePair<string, BreakdownParameters> item in value)
			{
				// Indexer assignment rather than Add means two strings that parse to the same
				// number keep the later entry instead of throwing. For example, "2" and "02" both
				// become key 2.
				result [(ReportBreakdownType)int.Parse(item.Key) ] = item.Value;
			}

			return result;
		}

		/// <summary>
		/// Creates the external form of a ReportLinkParams. A null argument throws
		/// NullReferenceException on the first property read. The object initializer runs after the
		/// constructor, so the result keeps none of the constructor's defaults wherever the source
		/// has a value, including nulls. Only BreakdownParameters and EnvironmentData are
		/// transformed. For EnvironmentData, the keys are kept and each value goes through
		/// ReportExpressionExternal.ToReportExpressionExternal.
		/// </summary>
		public static ReportLinkParamsExternal ToReportLinkParamsExternal (ReportLinkParams from)
		{
			return new ReportLinkParamsExternal{
				AssessmentIds = from.AssessmentIds,
				AssessmentIdsForRowCondition = from.AssessmentIdsForRowCondition,
				BreakdownParameters = from.BreakdownParameters == null
                                            ? null
                                            : ToExternal (from.BreakdownParameters),
				CallNumber = from.CallNumber,
				ClubId = from.ClubId,
				ConsultationId = from.ConsultationId,
				ConversationLayoutId = from.ConversationLayoutId,
				ConversationThreadIds = from.ConversationThreadIds,
				CurrentGroupMembersOnly = from.CurrentGroupMembersOnly,
				DisplayMode = from.DisplayMode,
				EmailAddress = from.EmailAddress,
				ExerciseLinkId = from.ExerciseLinkId,
				FieldId = from.FieldId,
				FilterPromptKeys = from.FilterPromptKeys,
				Filters = from.Filters,
				FromDate = from.FromDate,
				GroupId = from.GroupId,
				GroupIds = from.GroupIds,
				HasLink = from.HasLink,
				IncludeSubGroupMembers = from.IncludeSubGroupMembers,
				IncludeSubGroups = from.IncludeSubGroups,
				LayoutId = from.LayoutId,
				LinkMode = from.LinkMode,
				MatchIds = from.MatchIds,
				MedicalEventId = from.MedicalEventId,
				MedicalType = from.MedicalType,
				PersonId = from.PersonId,
				PersonIds = from.PersonIds,
				PersonIdsForRowCondition = from.PersonIdsForRowCondition,
				PersonSessionId = from.PersonSessionId,
				PhoneNumber = from.PhoneNumber,
				ReportLayoutId = from.ReportLayoutId,
				SeriesIds = from.SeriesIds,
				ShowMode = from.ShowMode,
				SortByControlName = from.SortByControlName,
				SortByControlNameAscending = from.SortByControlNameAscending,
				SourceReportCanvasName = from.SourceReportCanvasName,
				SourceReportCanvasType = from.SourceReportCanvasType,
				SourceReportControlName = from.SourceReportControlName,
				StoredFileId = from.StoredFileId,
				TestDate = from.TestDate,
				ToDate = from.ToDate,
				TooltipValue = from.TooltipValue,
				TrxId = from.TrxId,
				Url = from.Url, 
				EnvironmentData = from.EnvironmentData == null
                            ? null
                            : from.EnvironmentData.ToDictionary(x => x.Key, x => ReportExpressionExternal.ToReportExpressionExternal(x.Value)),
				TeamBattingIds = from.TeamBattingIds,
				DayIds = from.DayIds,
				SessionIds = from.SessionIds,
				InningIds = from.InningIds,
				MatchInningIds = from.MatchInningIds,
				OverIds = from.OverIds,
				BallIds = from.BallIds,
				PlayerIds = from.PlayerIds,
				UtcTimestamps = from.UtcTimestamps,
				Title = from.Title,
				EditMode = from.EditMode
			};
		}

        /// <summary>
        /// Mirror of ToReportLinkParamsExternal, with the same property list. Breakdown keys are
        /// parsed through ToInternal, so a malformed key throws here. Each environment value goes
        /// through ReportExpressionExternal.ToReportExpression. Converting one way and then back
        /// gives the same plain values and the same array and list instances. The breakdown
        /// dictionary and the environment dictionary are rebuilt as new dictionaries. A null
        /// argument throws NullReferenceException.
        /// </summary>
        public static ReportLinkParams ToReportLinkParams(ReportLinkParamsExternal from)
        {
            return new ReportLinkParams
            {
                AssessmentIds = from.AssessmentIds,
                AssessmentIdsForRowCondition = from.AssessmentIdsForRowCondition,
                BreakdownParameters = from.BreakdownParameters == null
                                            ? null
                                            : ToInternal(from.BreakdownParameters),
                CallNumber = from.CallNumber,
                ClubId = from.ClubId,
                ConsultationId = from.ConsultationId,
                ConversationLayoutId = from.ConversationLayoutId,
                ConversationThreadIds = from.ConversationThreadIds,
                CurrentGroupMembersOnly = from.CurrentGroupMembersOnly,
                DisplayMode = from.DisplayMode,
                EmailAddress = from.EmailAddress,
                ExerciseLinkId = from.ExerciseLinkId,
                FieldId = from.FieldId,
                FilterPromptKeys = from.FilterPromptKeys,
                Filters = from.Filters,
                FromDate = from.FromDate,
                GroupId = from.GroupId,
                GroupIds = from.GroupIds,
                HasLink = from.HasLink,
                IncludeSubGroupMembers = from.IncludeSubGroupMembers,
                IncludeSubGroups = from.IncludeSubGroups,
                LayoutId = from.LayoutId,
                LinkMode = from.LinkMode,
                MatchIds = from.MatchIds,
                MedicalEventId = from.MedicalEventId,
                MedicalType = from.MedicalType,
                PersonId = from.PersonId,
                PersonIds = from.PersonIds,
                PersonIdsForRowCondition = from.PersonIdsForRowCondition,
                PersonSessionId = from.PersonSessionId,
                PhoneNumber = from.PhoneNumber,
                ReportLayoutId = from.ReportLayoutId,
                SeriesIds = from.SeriesIds,
                ShowMode = from.ShowMode,
                SortByControlName = from.SortByControlName,
                SortByControlNameAscending = from.SortByControlNameAscending,
                SourceReportCanvasName = from.SourceReportCanvasName,
                SourceReportCanvasType = from.SourceReportCanvasType,
                SourceReportControlName = from.SourceReportControlName,
                StoredFileId = from.StoredFileId,
                TestDate = from.TestDate,
                ToDate = from.ToDate,
                TooltipValue = from.TooltipValue,
                TrxId = from.TrxId,
                Url = from.Url,
                EnvironmentData = from.EnvironmentData == null
                            ? null
                            : from.EnvironmentData.ToDictionary(x => x.Key, x => ReportExpressionExternal.ToReportExpression(x.Value)),
                TeamBattingIds = from.TeamBattingIds,
                DayIds = from.DayIds,
                SessionIds = from.SessionIds,
                InningIds = from.InningIds,
                MatchInningIds = from.MatchInningIds,
                OverIds = from.OverIds,
                BallIds = from.BallIds,
                PlayerIds = from.PlayerIds,
                UtcTimestamps = from.UtcTimestamps,
                Title = from.Title,
                EditMode = from.EditMode
            };
        }
    }
}
