// Stand-in for the central server: reports, as ReportLayoutServiceClient (001) asks for them. A report is
// a tblReportLayout row whose Definition is 034's report definition XML; it is resolved through 034's
// engine (ReportResolver over StoreReportDataSource) for the signed-in role membership, with the
// selection the app sends, then either laid out as 034's rendering controls (AppService/GetReport, for
// the app's report view) or written out as a file (ReportLayout/GetReport, for export).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using DalneTor.Data;
using DalneTor.GameAnalysis;
using DalneTor.GameAnalysis.EventRef;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.DBStructures;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.ReportEngine;
using FenlaNor.AMS.ReportEngine.Rendering;
using FenlaNor.AMS.Reporting;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CentralServer
{
    public static class ReportApi
    {
        private const int BreakdownTypeCount = 48;

        public static void Map(IEndpointRouteBuilder app, Store store)
        {
            app.MapPost("/api/AppService/GetReport", (HttpRequest request, GetReportParams body) =>
                store.Use(db =>
                {
                    IResult denied = SignedIn(db, request, out UserContextRoleMember user);
                    if (denied != null)
                        return denied;
                    ReportLayout layout = FindLayout(db, body.ReportLayoutId);
                    if (layout == null)
                        return Results.NotFound();
                    ReportDefinition definition = ReportDefinition.GetReportDefinition(layout);
                    ReportResolver resolver = PrepareResolver(db, user, layout, definition, body, out SiteParametersContext site);
                    var urls = new StoreUrlResolver(db, SiteUrl(request));
                    var panel = new Panel();
                    ReportLoader.CreateContent(definition, resolver, panel, resolver.ItemCount, user, true, urls, new ReportStoredFileCache(), null, 0, Palettes(site));
                    var answer = new ResponseContainer { Panel = panel, BackgroundColor = definition.BackgroundColor };
                    StoredFile watermark = StoredFileOrm.FindAll(db.Orm).FirstOrDefault(f => f.StoredFileId == definition.WatermarkFileId);
                    if (watermark != null)
                    {
                        answer.BackgroundImageId = watermark.StoredFileId;
                        answer.BackgroundImageFilename = watermark.FileName;
                        answer.BackgroundImageUrl = urls.GetDownloadUrl(watermark.StoredFileId);
                    }
                    return Results.Text(JsonSerializer.Serialize(answer, RenderingJson), "application/json", Encoding.UTF8);
                }));

            app.MapPost("/api/ReportLayout/GetReport", (HttpRequest request, GetReportData body) =>
                store.Use(db =>
                {
                    IResult denied = SignedIn(db, request, out UserContextRoleMember user);
                    if (denied != null)
                        return denied;
                    ReportLayout layout = FindLayout(db, body.Data?.ReportLayoutId ?? 0);
                    if (layout == null)
                        return Results.NotFound();
                    if (body.Format != ReportExportFormat.Csv && body.Format != ReportExportFormat.Text && body.Format != ReportExportFormat.Html)
                        return Results.Problem("This server exports reports as Csv, Text or Html only.", statusCode: StatusCodes.Status400BadRequest);
                    ReportDefinition definition = ReportDefinition.GetReportDefinition(layout);
                    ReportResolver resolver = PrepareResolver(db, user, layout, definition, body.Data, out _);
                    return Export(definition, resolver, body.Data, body.Format, layout.Name);
                }));
        }

        #region Sign-in and store helpers

        /// <summary>The signed-in role membership (bearer and role-membership tokens), as the engine's user context.</summary>
        public static IResult SignedIn(DBDatabase db, HttpRequest request, out UserContextRoleMember user)
        {
            user = null;
            IResult denied = SyncApi.Authorize(db, request, null, out _);
            if (denied != null)
                return denied;
            RecordData token = AuthApi.FindToken(db, AuthApi.RoleMembershipTokenValue(request), AuthApi.RoleMembershipToken);
            RoleMember member = RoleMemberOrm.FindAll(db.Orm).FirstOrDefault(x => x.RoleMembershipId == token.GetInt32(4));
            if (member == null)
                return Results.StatusCode(StatusCodes.Status403Forbidden);
            user = UserContextRoleMember.FromRoleMember(member);
            return null;
        }

        public static string SiteUrl(HttpRequest request)
        {
            return request.Scheme + "://" + request.Host;
        }

        private static ReportLayout FindLayout(DBDatabase db, int reportLayoutId)
        {
            return ReportLayoutOrm.FindAll(db.Orm).FirstOrDefault(x => x.ReportLayoutId == reportLayoutId && x.IsActive);
        }

        /// <summary>The site parameters for a region and role: the store's tblSiteParams over the defaults, through the region tree.</summary>
        public static SiteParametersContext SiteParameters(IOrm orm, int regionId, int roleId)
        {
            RegionCache cache = RegionManager.GetCache(orm);
            Dictionary<int, int[]> ancestors = cache.GetAllRegions().ToDictionary(r => r.RegionId, r => cache.GetAncestorsInAscendingOrder(r.RegionId, true));
            var manager = new SiteParamManager();
            manager.LoadSiteParamsFromMetaData(SiteParamsOrm.FindAll(orm).OrderBy(x => x.ParamId).ThenBy(x => x.RegionId).ToList(), ancestors);
            return manager.GetStore(regionId, roleId);
        }

        /// <summary>The site's chart palettes (site parameter ChartPalettes: a JSON object of palette name to ARGB colours).</summary>
        private static Dictionary<string, int[]> Palettes(SiteParametersContext site)
        {
            string palettes = site.ChartPalettes;
            return string.IsNullOrWhiteSpace(palettes) ? new Dictionary<string, int[]>() : JsonSerializer.Deserialize<Dictionary<string, int[]>>(palettes);
        }

        #endregion

        #region Resolving

        /// <summary>
        /// The report's resolver for the user and the app's selection: the selected ids become key
        /// conditions of their breakdowns, the filter selection and breakdown parameters are merged in,
        /// and the environment carries the user, dates and selection.
        /// </summary>
        public static ReportResolver PrepareResolver(DBDatabase db, UserContextRoleMember user, ReportLayout layout, ReportDefinition definition, GetReportParams p, out SiteParametersContext site)
        {
            IOrm orm = db.Orm;
            RegionManager.LoadCacheFromDb(orm);
            GroupManager.LoadGroupsFromDb(orm);
            site = SiteParameters(orm, user.RegionId, user.RoleId);
            RegionCache regions = RegionManager.GetCache(orm);
            ProductNumber productNumber = regions.FindProductNumber(user.RegionId, false);

            var ids = new int[BreakdownTypeCount][];
            ids[(int)ReportBreakdownType.Person] = p.PersonIds;
            ids[(int)ReportBreakdownType.Group] = p.GroupIds;
            ids[(int)ReportBreakdownType.Assessment] = p.AssessmentIds;
            ids[(int)ReportBreakdownType.Match] = p.MatchIds;
            ids[(int)ReportBreakdownType.Club] = p.ClubIds;
            var rowIds = new int[BreakdownTypeCount][];
            rowIds[(int)ReportBreakdownType.Person] = p.PersonIdsForRowCondition;
            rowIds[(int)ReportBreakdownType.Assessment] = p.AssessmentIdsForRowCondition;
            string[] keys = p.SelectionKeys ?? new string[0];
            int[][] selectedIds = p.SelectionItemIds ?? new int[0][];

            Func<int, IEventRefLevel> eventRefLevels = null;
            if (!string.IsNullOrEmpty(site.EventRefXML))
            {
                regions.FindGameAnalysisCallType(user.RegionId, out string callType, out int callLevel, false);
                if (string.IsNullOrEmpty(callType))
                {
                    callType = null;
                    callLevel = 32;
                }
                var cache = new EventRefLevelCache(productNumber, callType, (CallLevel)callLevel, null, site.EventRefXML);
                eventRefLevels = levelId => cache.GetEventRefLevel(levelId, false);
            }

            var dataAccess = new AMSDataAccessDB(db, null);
            var gaDataAccess = new GADataAccessDB(db);
            Sport sport = SportOrm.FindAll(orm).FirstOrDefault() ?? new Sport();
            IList<ReportCustomFilter> filters = ReportFilters.GetFilters(dataAccess, gaDataAccess, definition.Id, definition, user, keys, selectedIds, productNumber, site, sport, site);

            ReportDataSource dataSource = definition.ResolveDataSource();
            ReportLoader.MergeSelectionIntoBreakdowns(ref dataSource.Breakdowns, ids, rowIds, ReportLoader.LoadFilterConditionsByBreakdownType(keys, selectedIds),
                p.BreakdownConditions ?? new Dictionary<ReportBreakdownType, BreakdownParameters>(), p.FromDate, p.ToDate, null, eventRefLevels);
            if (!string.IsNullOrEmpty(p.SortByControlName))
            {
                definition.SortByControlName = p.SortByControlName;
                definition.SortByControlAscending = p.SortByControlNameAscending;
            }

            var person = new Person();
            PersonOrm.Find(person, orm, user.PersonId, false);
            var role = new Role();
            RoleOrm.Find(role, orm, user.RoleId, false);
            var region = new Region();
            RegionOrm.Find(region, orm, user.RegionId, false);
            Dictionary<string, ReportExpression> environmentData = (p.EnvironmentData ?? new Dictionary<string, ReportExpressionExternal>())
                .ToDictionary(x => x.Key, x => ReportExpressionExternal.ToReportExpression(x.Value));
            var environment = new ReportEnvironment(p.FromDate, p.ToDate, DateTime.Now, person, role, region, p.RoleIds ?? new int[0], site, sport,
                p.GroupIds ?? new int[0], p.PersonIds ?? new int[0], filters.ToArray(), false, p.CurrentGroupMembersOnly, p.IncludeSubGroupMembers, p.IncludeSubGroups,
                string.Empty, null, eventRefLevels, p.OfflineApplicationType, p.ShowMode, new Dictionary<int, bool>(), environmentData);
            return ReportResolver.CreateForDataSource(new StoreReportDataSource(orm, user, p.IncludeSubGroupMembers), definition, dataSource, environment, layout.LoadFlags);
        }

        #endregion

        #region Export

        /// <summary>
        /// One row per report item. The columns are the export fields the app names; without any, the
        /// bound controls of the detail canvas, in their order.
        /// </summary>
        private static IResult Export(ReportDefinition definition, ReportResolver resolver, GetReportParams p, ReportExportFormat format, string title)
        {
            List<string> fields = (p.ExportFields1 ?? new string[0]).Concat(p.ExportFields2 ?? new string[0]).Where(f => !string.IsNullOrEmpty(f)).ToList();
            if (fields.Count == 0)
            {
                fields = ReportCanvasAdapter.GetAllControls(definition.GetCanvasByType(ReportCanvasType.Detail).Controls)
                    .Where(c => c.Expression != null && c.Expression.Type == ReportExpressionType.Binding)
                    .Select(c => c.Expression.BindingDisplayField).ToList();
            }
            var rows = new List<string[]>();
            for (int i = 0; i < resolver.ItemCount; i++)
            {
                resolver.ItemIndex = i;
                rows.Add(fields.Select(f =>
                {
                    resolver.ResolveValue(f, null, out object value, DalneTor.Core.FP.UnknownId, out _);
                    return value is DateTime d ? d.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
                }).ToArray());
            }

            var text = new StringBuilder();
            string fileName = string.Concat((title ?? "report").Split(Path.GetInvalidFileNameChars()));
            switch (format)
            {
                case ReportExportFormat.Csv:
                    foreach (IEnumerable<string> row in rows.Prepend(fields.ToArray()))
                        text.AppendLine(string.Join(",", row.Select(v => v.IndexOfAny(new[] { ',', '"', '\n', '\r' }) >= 0 ? "\"" + v.Replace("\"", "\"\"") + "\"" : v)));
                    return Results.File(Encoding.UTF8.GetBytes(text.ToString()), "text/csv", fileName + ".csv");
                case ReportExportFormat.Text:
                    foreach (IEnumerable<string> row in rows.Prepend(fields.ToArray()))
                        text.AppendLine(string.Join("\t", row.Select(v => v.Replace('\t', ' '))));
                    return Results.File(Encoding.UTF8.GetBytes(text.ToString()), "text/plain", fileName + ".txt");
                default:
                    text.Append("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>").Append(WebUtility.HtmlEncode(title)).Append("</title></head><body><table><thead><tr>");
                    foreach (string f in fields)
                        text.Append("<th>").Append(WebUtility.HtmlEncode(f)).Append("</th>");
                    text.Append("</tr></thead><tbody>");
                    foreach (string[] row in rows)
                        text.Append("<tr>").Append(string.Concat(row.Select(v => "<td>" + WebUtility.HtmlEncode(v) + "</td>"))).Append("</tr>");
                    text.Append("</tbody></table></body></html>");
                    return Results.File(Encoding.UTF8.GetBytes(text.ToString()), "text/html", fileName + ".html");
            }
        }

        #endregion

        #region Rendering JSON

        /// <summary>
        /// The app reads the rendered controls with System.Text.Json, picking each control's class by
        /// its numeric Type; each control is written as its own class so its members all go out.
        /// </summary>
        private static readonly JsonSerializerOptions RenderingJson = new JsonSerializerOptions { PropertyNamingPolicy = null, Converters = { new ControlByRuntimeType() } };

        private sealed class ControlByRuntimeType : JsonConverter<FenlaNor.AMS.ReportEngine.Rendering.Control>
        {
            public override bool CanConvert(Type typeToConvert) => typeToConvert == typeof(FenlaNor.AMS.ReportEngine.Rendering.Control);

            public override FenlaNor.AMS.ReportEngine.Rendering.Control Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                throw new NotSupportedException();
            }

            public override void Write(Utf8JsonWriter writer, FenlaNor.AMS.ReportEngine.Rendering.Control value, JsonSerializerOptions options)
            {
                JsonSerializer.Serialize(writer, value, value.GetType(), options);
            }
        }

        #endregion
    }

    /// <summary>
    /// Links and images of a report resolved against this server: files are downloaded through
    /// /api/StoredFile/DownloadFile, their bytes read from srvFileContent.
    /// </summary>
    public sealed class StoreUrlResolver : IUrlResolver
    {
        private readonly DBDatabase _db;
        private readonly string _siteUrl;

        public StoreUrlResolver(DBDatabase db, string siteUrl)
        {
            _db = db;
            _siteUrl = siteUrl;
        }

        /// <summary>A link that opens a stored file goes to its download; other links are followed by the app from their parameters.</summary>
        public string GetNavigateUrl(string name, ReportLinkParams linkParams)
        {
            return linkParams != null && linkParams.StoredFileId != DalneTor.Core.FP.UnknownId ? GetDownloadUrl(linkParams.StoredFileId) : null;
        }

        public string GetImageUrl(int storedFileId, bool fallbackToEmptyPortrait, int maxWidth, int maxHeight, int hintEntityId)
        {
            bool stored = Store.One(_db, Store.FileContent, ("FileId", storedFileId)) != null;
            return stored || !fallbackToEmptyPortrait ? GetDownloadUrl(storedFileId) : string.Empty;
        }

        public string GetDownloadUrl(int storedFileId)
        {
            return _siteUrl + "/api/StoredFile/DownloadFile?fileId=" + storedFileId.ToString(CultureInfo.InvariantCulture);
        }

        public Stream OpenStoredFileForReading(StoredFile storedFile)
        {
            RecordData content = Store.One(_db, Store.FileContent, ("FileId", storedFile.StoredFileId));
            return new MemoryStream(content == null ? new byte[0] : content.GetBinary(1), false);
        }

        /// <summary>The code a person re-registers with for a camp group: the group and person ids.</summary>
        public string GetCampRegistrationCode(int personId, int groupId)
        {
            return groupId.ToString(CultureInfo.InvariantCulture) + "-" + personId.ToString(CultureInfo.InvariantCulture);
        }
    }
}
