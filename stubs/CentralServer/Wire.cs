// Stand-in for the central server: the request and response shapes, as the app's clients write and read
// them (001 AMSApp.DataAccess / AMSApp.WebServices, 027 FenlaNor.AMS.App). Those parts are not referenced
// here, so the shapes are declared again with the same member names.
using System;
using System.Collections.Generic;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.ReportEngine;
using FenlaNor.AMS.Reporting;

namespace CentralServer
{
    public class AuditParams { public string Text { get; set; } }

    public class ResetParams
    {
        public string Username { get; set; }
        public string EmailAddress { get; set; }
    }

    public class AppInfo
    {
        public bool DoUpdate { get; set; }
        public string Message { get; set; } = string.Empty;
        public string Url { get; set; } = string.Empty;
    }

    public class ExternalUserContext
    {
        public int User { get; set; }
        public string UserName { get; set; }
        public int Role { get; set; }
        public string RoleName { get; set; }
        public int Region { get; set; }
        public string RegionName { get; set; }
        public int RoleMembership { get; set; }
        public int RoleMembershipStartDateYear { get; set; }
        public int RoleMembershipStartDateMonth { get; set; }
        public int RoleMembershipStartDateDay { get; set; }
        public int RoleMembershipEndDateYear { get; set; }
        public int RoleMembershipEndDateMonth { get; set; }
        public int RoleMembershipEndDateDay { get; set; }
    }

    public class GetSiteSupportsExternalProvidersResponse
    {
        public bool ExternalProvidersSupported { get; set; }
        public string SignInText { get; set; } = string.Empty;
    }

    public sealed class ExternalSignInParameters
    {
        public string TenantName { get; set; }
        public string TenantId { get; set; }
        public string ClientId { get; set; }
        public string PolicySignUpIn { get; set; }
        public string Scope { get; set; }
        public string Authority { get; set; }
        public bool IsADB2C { get; set; }
    }

    public sealed class ExternalIdentityProviderData
    {
        public string Name { get; set; }
        public string IconUrl { get; set; }
        public int BackgroundColorArgb { get; set; }
        public int ForegroundColorArgb { get; set; }
        public ExternalSignInParameters SignInParameters { get; set; }
    }

    public class GetRolemembershipTokenResponse
    {
        public int Status { get; set; }
        public string ErrorText { get; set; }
        public string AuthenticationToken { get; set; }
    }

    public sealed class UpdatePasswordRequest
    {
        public string NewClearPassword { get; set; }
        public string NewPasswordHash { get; set; }
        public string Username { get; set; }
        public string PasswordHash { get; set; }
        public string PasswordHashOld { get; set; }
        public int ClientTimestamp { get; set; }
    }

    public class UpdatePasswordResponse
    {
        public IList<string> Errors { get; set; } = new List<string>();
    }

    public class ReportErrorParams { public string ErrorText { get; set; } }

    /// <summary>FenlaNor.AMS.App.DataForUserParams: whose data, and from which app and device.</summary>
    public abstract class DataForUserParams
    {
        public int UserId { get; set; }
        public int CacheId { get; set; }
        public int RoleMembershipId { get; set; }
        public string PasswordHash { get; set; }
        public string PasswordHashOld { get; set; }
        public string AppVersion { get; set; }
        public OfflineApplicationType AppType { get; set; }
        public string Device { get; set; }
        public string OSVersion { get; set; }
    }

    /// <summary>FenlaNor.AMS.App.GetDataForUserParams: which tables, with conditions, row limits and order.</summary>
    public class GetDataForUserParams : DataForUserParams
    {
        public string Condition { get; set; }
        public string[] TableNames { get; set; }
        public string[] TableConditions { get; set; }
        public int[] TableTopN { get; set; }
        public OrderByField[][] TableOrderBy { get; set; }
    }

    /// <summary>FenlaNor.AMS.App.SetDataForUserParams: the changed rows as the XML database DbAccess writes.</summary>
    public class SetDataForUserParams : DataForUserParams
    {
        public string Data { get; set; }
    }

    public class SetFileUploadCompletedParams { public int StoredFileId { get; set; } }

    public class DownloadFileResponse { public byte[] Bytes { get; set; } }

    public class SiteParamsEx
    {
        public int ParamId { get; set; }
        public int RegionId { get; set; }
        public int RoleId { get; set; }
        public string StringValue { get; set; }
        public bool BooleanValue { get; set; }
        public int IntegerValue { get; set; }
        public string HtmlColor { get; set; }
        public double FloatValue { get; set; }
        public string ParamName { get; set; }
        public int ParameterType { get; set; }
        public string RegionName { get; set; }
        public string RoleName { get; set; }
        public bool IsColor { get; set; }
    }

    /// <summary>ReportLayoutServiceClient.GetReportParams: which report, for which dates and selection.</summary>
    public class GetReportParams
    {
        public int ReportLayoutId { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public int[] PersonIds { get; set; }
        public int[] GroupIds { get; set; }
        public bool CurrentGroupMembersOnly { get; set; }
        public AssessmentDefaultShowMode ShowMode { get; set; }
        public int[] AssessmentIds { get; set; }
        public int[] RoleIds { get; set; }
        public IList<string> ExportFields1 { get; set; }
        public IList<string> ExportFields2 { get; set; }
        public int[] AssessmentIdsForRowCondition { get; set; }
        public int[] PersonIdsForRowCondition { get; set; }
        public int[] MatchIds { get; set; }
        public string[] SelectionKeys { get; set; }
        public int[][] SelectionItemIds { get; set; }
        public bool IncludeSubGroups { get; set; }
        public bool IncludeSubGroupMembers { get; set; }
        public string SortByControlName { get; set; }
        public bool SortByControlNameAscending { get; set; }
        public int[] ClubIds { get; set; }
        public Dictionary<ReportBreakdownType, BreakdownParameters> BreakdownConditions { get; set; }
        public Dictionary<string, ReportExpressionExternal> EnvironmentData { get; set; }
        public OfflineApplicationType OfflineApplicationType { get; set; }
    }

    /// <summary>ReportLayoutServiceClient.GetReportData: a report to export, and in which format.</summary>
    public class GetReportData
    {
        public GetReportParams Data { get; set; }
        public ExportSourceIds ExportSource { get; set; }
        public ReportExportFormat Format { get; set; }
    }

    /// <summary>ReportLayoutServiceClient.ResponseContainer: the rendered report and its background.</summary>
    public class ResponseContainer
    {
        public string BackgroundImageFilename { get; set; } = string.Empty;
        public string BackgroundImageUrl { get; set; } = string.Empty;
        public int BackgroundImageId { get; set; } = DalneTor.Core.FP.UnknownId;
        public int BackgroundColor { get; set; }
        public FenlaNor.AMS.ReportEngine.Rendering.Panel Panel { get; set; }
    }

    /// <summary>GameAnalysisServiceClient.GetPlaylistFromReportLayoutControlSourceValuesParams: the report control and its source rows.</summary>
    public class GetPlaylistFromReportLayoutControlSourceValuesParams
    {
        public int ReportLayoutId { get; set; }
        public ReportCanvasType CanvasType { get; set; }
        public string ControlName { get; set; }
        public string CanvasName { get; set; }
        public int[] MatchIds { get; set; }
        public int[] CallNumbers { get; set; }
        public int[] TeamBattingIds { get; set; }
        public int[] InningIds { get; set; }
        public int[] TrxIds { get; set; }
    }

    /// <summary>A playlist row whose video the app asks for (001 FileHelper.GetVideoRequestItems).</summary>
    public class VideoUrlRequestItem
    {
        public int MatchId { get; set; }
        public int PeriodId { get; set; }
        public string CameraAngle { get; set; }
        public string FileName { get; set; }
        public int TeamBattingId { get; set; }
        public int InningId { get; set; }
        public int TrxId { get; set; }
    }

    /// <summary>One streaming source of a video: its quality level and address.</summary>
    public class StreamingPath
    {
        public int VideoQualityLevelId { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
    }

    /// <summary>One camera angle of a row's video: its file, where the row starts in it, and its sources.</summary>
    public class VideoAngle
    {
        public string Angle { get; set; }
        public string FileName { get; set; }
        public double VideoOffsetSecs { get; set; }
        public StreamingPath[] StreamingPaths { get; set; }
    }

    /// <summary>The angles of each requested row, in request order.</summary>
    public class VideoUrlResponseItem
    {
        public List<List<VideoAngle>> Angles { get; set; } = new List<List<VideoAngle>>();
    }

    /// <summary>StoredFileServiceClient.StreamingInfoForStoredFile.</summary>
    public class StreamingInfoForStoredFile
    {
        public string FileName { get; set; } = string.Empty;
        public List<VideoAngle> Data { get; set; } = new List<VideoAngle>();
    }

    /// <summary>SCExerciseServiceClient.GetVideoUrlResponse: one address per video slot of the exercise.</summary>
    public class GetVideoUrlResponse
    {
        public string[] Urls { get; set; } = new string[0];
    }

    /// <summary>AppServiceClient.GetPersonExerciseValuesResponse.</summary>
    public class GetPersonExerciseValuesResponse
    {
        public string LastValue { get; set; } = string.Empty;
        public DateTime LastDate { get; set; } = DalneTor.Core.FP.UnknownDate;
        public string BestValue { get; set; } = string.Empty;
        public DateTime BestDate { get; set; } = DalneTor.Core.FP.UnknownDate;
        public string OneRMValue { get; set; } = string.Empty;
    }

    /// <summary>LegalAgreementServiceClient.ExecutePrivacyActionRequest.</summary>
    public class ExecutePrivacyActionRequest
    {
        public int LegalAgreementId { get; set; }
    }
}
