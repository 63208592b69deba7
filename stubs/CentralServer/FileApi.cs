// Stand-in for the central server: stored files and site parameters, as StoredFileServiceClient (001
// ReportLayoutServiceClient.cs) calls them. A file's row is tblStoredFile; its bytes, where the store
// holds them, are in srvFileContent. Site parameters are tblSiteParams rows over the defaults of
// FenlaNor.AMS.Metadata.SiteParameters.
using System;
using System.Linq;
using DalneTor.Data;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.AspNetCore.Server.Kestrel.Core;

namespace CentralServer
{
    public static class FileApi
    {
        public static void Map(IEndpointRouteBuilder app, Store store)
        {
            app.MapGet("/api/StoredFile/DownloadFile", (HttpRequest request, int fileId) =>
                store.Use(db =>
                {
                    IResult denied = SyncApi.Authorize(db, request, null, out _);
                    if (denied != null)
                        return denied;
                    RecordData content = Store.One(db, Store.FileContent, ("FileId", fileId));
                    return content == null ? Results.NotFound() : Results.Json(new DownloadFileResponse { Bytes = content.GetBinary(1) }, Program.Json);
                }));

            // The site's streaming server: a stored video's bytes as the phone's player and download service fetch them
            // (VideoPaths' addresses where the site names no streaming server), with no tokens.
            app.MapGet("/api/StoredFile/Stream", (int fileId) =>
                store.Use(db =>
                {
                    RecordData content = Store.One(db, Store.FileContent, ("FileId", fileId));
                    return content == null ? Results.NotFound() : Results.File(content.GetBinary(1), "application/octet-stream");
                }));

            // The device's background uploader posts a stored file's bytes here (the body), after its record has synced.
            app.MapPost("/api/StoredFile/UploadFile", async (HttpRequest request, int fileId) =>
            {
                var bytes = new System.IO.MemoryStream();
                await request.Body.CopyToAsync(bytes);
                return store.Use(db =>
                {
                    IResult denied = SyncApi.Authorize(db, request, null, out _);
                    if (denied != null)
                        return denied;
                    if (Store.One(db, StoredFileMetadata.Invariant, ("fldFile", fileId)) == null)
                        return Results.NotFound();
                    var content = new RecordData(Store.FileContent);
                    content.SetInt32(0, fileId);
                    content.SetBinary(1, bytes.ToArray());
                    RecordDataDB.InsertOrUpdate(content, db);
                    return Results.Ok(fileId);
                });
            });

            app.MapPost("/api/StoredFile/SetFileUploadCompleted", (HttpRequest request, SetFileUploadCompletedParams body) =>
                store.Use(db =>
                {
                    IResult denied = SyncApi.Authorize(db, request, null, out _);
                    if (denied != null)
                        return denied;
                    RecordData file = Store.One(db, StoredFileMetadata.Invariant, ("fldFile", body.StoredFileId));
                    if (file == null)
                        return Results.NotFound();
                    file.SetValue(Store.FieldIndex(StoredFileMetadata.Invariant, "fldDateUploadedUTC"), DateTime.UtcNow);
                    RecordDataDB.Update(file, db);
                    return Results.Ok(body.StoredFileId);
                }));

            app.MapGet("/api/StoredFile/GetMaxRequestLengthBytes", (HttpRequest request, string filename) =>
            {
                // The largest request body this server takes (Kestrel's limit).
                long? limit = request.HttpContext.RequestServices.GetRequiredService<IOptions<KestrelServerOptions>>().Value.Limits.MaxRequestBodySize;
                return Results.Json(limit ?? long.MaxValue, Program.Json);
            });

            app.MapGet("/api/SiteParam/GetSiteParam", (HttpRequest request, int siteParam) =>
                store.Use(db =>
                {
                    IResult denied = SyncApi.Authorize(db, request, null, out _);
                    if (denied != null)
                        return denied;
                    RecordData membership = AuthApi.FindToken(db, AuthApi.RoleMembershipTokenValue(request), AuthApi.RoleMembershipToken);
                    RecordData member = Store.One(db, RoleMemberMetadata.Invariant, ("fldId", membership.GetInt32(4)));
                    return GetSiteParam(db, siteParam, member);
                }));
        }

        /// <summary>
        /// The stored value for the user's region and role, else for the region, else for the whole
        /// site; else the parameter's default.
        /// </summary>
        private static IResult GetSiteParam(DBDatabase db, int paramId, RecordData member)
        {
            Parameter parameter = SiteParameters.Parameters.FirstOrDefault(p => p.Key == paramId);
            if (parameter == null)
                return Results.NotFound();
            int regionId = member == null ? 0 : member.GetInt32((int)RoleMemberFieldIndex.fldRegion);
            int roleId = member == null ? 0 : member.GetInt32((int)RoleMemberFieldIndex.fldRole);
            RecordData[] rows = Store.Where(db, SiteParamsMetadata.Invariant, ("fldParamId", paramId));
            RecordData row = rows.FirstOrDefault(r => r.GetInt32(1) == regionId && r.GetInt32(2) == roleId)
                ?? rows.FirstOrDefault(r => r.GetInt32(1) == regionId && r.GetInt32(2) == 0)
                ?? rows.FirstOrDefault(r => r.GetInt32(1) == 0 && r.GetInt32(2) == 0);

            var result = new SiteParamsEx { ParamId = paramId, ParamName = parameter.Name, ParameterType = (int)parameter.Type };
            if (row != null)
            {
                result.RegionId = row.GetInt32(1);
                result.RoleId = row.GetInt32(2);
                result.StringValue = row.GetString(3);
                result.IntegerValue = row.GetInt32(4);
                result.FloatValue = row.GetDouble(5);
                result.BooleanValue = parameter.Type == ParameterType.Boolean && row.GetInt32(4) != 0;
            }
            else
            {
                object value = parameter.DefaultValue;
                result.StringValue = parameter.Type == ParameterType.String ? (string)value : string.Empty;
                result.IntegerValue = parameter.Type == ParameterType.Int32 ? (int)value : parameter.Type == ParameterType.Boolean && (bool)value ? 1 : 0;
                result.FloatValue = parameter.Type == ParameterType.Double ? (double)value : 0;
                result.BooleanValue = parameter.Type == ParameterType.Boolean && (bool)value;
            }
            RecordData region = Store.One(db, RegionMetadata.Invariant, ("fldRegion", result.RegionId));
            RecordData role = Store.One(db, RoleMetadata.Invariant, ("fldRole", result.RoleId));
            result.RegionName = region?.GetString((int)RegionFieldIndex.fldText) ?? string.Empty;
            result.RoleName = role?.GetString((int)RoleFieldIndex.fldName) ?? string.Empty;
            return Results.Json(result, Program.Json);
        }
    }
}
