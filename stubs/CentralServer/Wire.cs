// Stand-in for the central server: the request and response shapes, as the app's clients write and read
// them (001 AMSApp.DataAccess / AMSApp.WebServices, 027 FenlaNor.AMS.App). Those parts are not referenced
// here, so the shapes are declared again with the same member names.
using System;
using System.Collections.Generic;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;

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
}
