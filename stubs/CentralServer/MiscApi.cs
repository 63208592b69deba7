// Stand-in for the central server: the remaining calls of the app's clients. A person's history of an
// exercise (AppServiceClient.GetPersonExerciseValues) from the store's strength and conditioning
// sessions; an exercise's video addresses (SCExerciseServiceClient.GetVideoUrls) and a stored file's
// streaming sources (StoredFileServiceClient.GetStreamingVideoUrlsFromStoredFileId) through VideoPaths;
// a privacy request on a legal agreement (LegalAgreementServiceClient.ExecutePrivacyAction), whose
// notification mail is kept in the server's log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DalneTor.Data;
using DalneTor.Metadata;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.SC;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CentralServer
{
    public static class MiscApi
    {
        public static void Map(IEndpointRouteBuilder app, Store store)
        {
            app.MapGet("/api/AppService/GetPersonExerciseValues", (HttpRequest request, int entityId, DateTime dateSession, int createdById, int entityType, int exerciseId) =>
                store.Use(db =>
                {
                    IResult denied = SyncApi.Authorize(db, request, null, out _);
                    return denied ?? Results.Json(PersonExerciseValues(db.Orm, entityId, dateSession, entityType, exerciseId), Program.Json);
                }));

            app.MapGet("/api/SCExercise/GetVideoUrls", (HttpRequest request, int exerciseId) =>
                store.Use(db =>
                {
                    IResult denied = ReportApi.SignedIn(db, request, out UserContextRoleMember user);
                    if (denied != null)
                        return denied;
                    SCExercise exercise = SCExerciseOrm.FindAll(db.Orm).FirstOrDefault(x => x.ExerciseId == exerciseId);
                    if (exercise == null)
                        return Results.NotFound();
                    var videos = new VideoPaths(db, user, ReportApi.SiteUrl(request));
                    Dictionary<int, StoredFile> files = StoredFileOrm.FindAll(db.Orm).ToDictionary(x => x.StoredFileId);
                    var urls = new List<string>();
                    for (int i = 0; i < SCExercise.VideoCount; i++)
                    {
                        // One address per slot, so the app can pair them with the slots' video ids.
                        urls.Add(files.TryGetValue(exercise.GetVideoIdByIndex(i), out StoredFile file)
                            ? videos.For(file.FileName).Select(p => p.Url).FirstOrDefault() ?? new StoreUrlResolver(db, ReportApi.SiteUrl(request)).GetDownloadUrl(file.StoredFileId)
                            : string.Empty);
                    }
                    while (urls.Count > 0 && urls[urls.Count - 1].Length == 0)
                        urls.RemoveAt(urls.Count - 1);
                    return Results.Json(new GetVideoUrlResponse { Urls = urls.ToArray() }, Program.Json);
                }));

            app.MapGet("/api/StoredFile/GetStreamingInfoForStoredFile", (HttpRequest request, int storedFileId) =>
                store.Use(db =>
                {
                    IResult denied = ReportApi.SignedIn(db, request, out UserContextRoleMember user);
                    if (denied != null)
                        return denied;
                    StoredFile file = StoredFileOrm.FindAll(db.Orm).FirstOrDefault(x => x.StoredFileId == storedFileId);
                    if (file == null)
                        return Results.NotFound();
                    var videos = new VideoPaths(db, user, ReportApi.SiteUrl(request));
                    var info = new StreamingInfoForStoredFile { FileName = file.FileName };
                    info.Data.Add(new VideoAngle { Angle = PlaylistAngle, FileName = file.FileName, StreamingPaths = videos.For(file.FileName) });
                    return Results.Json(info, Program.Json);
                }));

            app.MapPost("/api/LegalAgreement/ExecutePrivacyAction", (HttpRequest request, ExecutePrivacyActionRequest body) =>
                store.Use(db =>
                {
                    IResult denied = ReportApi.SignedIn(db, request, out UserContextRoleMember user);
                    if (denied != null)
                        return denied;
                    RecordInvariantMetadata table = LegalAgreementMetadata.Invariant;
                    RecordData agreement = Store.One(db, table, ("fldLegalAgreementId", body.LegalAgreementId));
                    if (agreement == null)
                        return Results.NotFound();
                    if (!agreement.GetBoolean(Store.FieldIndex(table, "fldUseForPrivacy")))
                        return Results.Problem("The legal agreement takes no privacy requests.", statusCode: StatusCodes.Status400BadRequest);
                    var person = new Person();
                    PersonOrm.Find(person, db.Orm, user.PersonId, false);
                    string mail = "To: " + agreement.GetString(Store.FieldIndex(table, "fldPrivacyNotificationEmailToList"))
                        + "\nSubject: " + agreement.GetString(Store.FieldIndex(table, "fldPrivacyNotificationEmailSubject"))
                        + "\n\n" + agreement.GetString(Store.FieldIndex(table, "fldPrivacyNotificationEmailBody"))
                        + "\n\nRequested by " + person.FirstName + " " + person.LastName + " (person " + user.PersonId.ToString(CultureInfo.InvariantCulture)
                        + ", role membership " + user.RoleMembershipId.ToString(CultureInfo.InvariantCulture) + ") on agreement "
                        + body.LegalAgreementId.ToString(CultureInfo.InvariantCulture) + " at " + DateTime.UtcNow.ToString("u", CultureInfo.InvariantCulture);
                    store.AddLog("PrivacyRequest", mail);
                    return Results.Ok();
                }));
        }

        /// <summary>A stored file is one camera angle, the first.</summary>
        private const string PlaylistAngle = "A";

        /// <summary>
        /// The entity's earlier sessions with the exercise: the heaviest set (actual load, else the
        /// planned one) of the latest session and of all sessions, and the entity's 1RM for the
        /// exercise's 1RM kind (its latest recorded value, else the kind's default).
        /// </summary>
        private static GetPersonExerciseValuesResponse PersonExerciseValues(IOrm orm, int entityId, DateTime dateSession, int entityType, int exerciseId)
        {
            var response = new GetPersonExerciseValuesResponse();
            Dictionary<int, SCPersonSession> sessions = SCPersonSessionOrm.FindAll(orm)
                .Where(s => s.PersonId == entityId && s.EntityType == entityType && (dateSession == DalneTor.Core.FP.UnknownDate || s.DateSession < dateSession))
                .ToDictionary(s => s.PersonSessionId);
            ILookup<int, SCEntitySessionExerciseField> fields = SCEntitySessionExerciseFieldOrm.FindAll(orm).ToLookup(f => f.EntitySessionExerciseId);
            var sets = SCEntitySessionExerciseOrm.FindAll(orm)
                .Where(e => e.ExerciseId == exerciseId && sessions.ContainsKey(e.PersonSessionId))
                .Select(e =>
                {
                    Dictionary<SCExerciseFieldType, SCEntitySessionExerciseField> f = fields[e.EntitySessionExerciseId]
                        .GroupBy(x => (SCExerciseFieldType)x.EntitySessionId).ToDictionary(g => g.Key, g => g.First());
                    var best = Enumerable.Range(1, 5).Select(n =>
                    {
                        double actual = CommonSC.GetActualLoad(f, n);
                        return actual > 0 ? (Load: actual, Reps: CommonSC.GetActualReps(f, n)) : (Load: CommonSC.GetLoad(f, n), Reps: CommonSC.GetReps(f, n));
                    }).OrderByDescending(x => x.Load).ThenByDescending(x => x.Reps).First();
                    return (Date: sessions[e.PersonSessionId].DateSession, best.Load, best.Reps);
                })
                .Where(x => x.Load > 0)
                .ToList();
            string Text((DateTime Date, double Load, int Reps) set) => set.Load.ToString("0.##", CultureInfo.InvariantCulture) + (set.Reps > 0 ? " x " + set.Reps.ToString(CultureInfo.InvariantCulture) : string.Empty);
            if (sets.Count > 0)
            {
                var last = sets.OrderByDescending(x => x.Date).ThenByDescending(x => x.Load).First();
                var best = sets.OrderByDescending(x => x.Load).ThenByDescending(x => x.Reps).ThenByDescending(x => x.Date).First();
                response.LastValue = Text(last);
                response.LastDate = last.Date;
                response.BestValue = Text(best);
                response.BestDate = best.Date;
            }
            SCOneRMTag tag = SCOneRMTagOrm.FindAll(orm).FirstOrDefault(x => x.ExerciseId == exerciseId);
            SCOneRM oneRM = tag == null ? null : SCOneRMOrm.FindAll(orm, null, null, null, -1).FirstOrDefault(x => x.OneRM == tag.OneRM);
            if (oneRM != null)
            {
                SCPersonOneRM value = SCPersonOneRMOrm.FindAll(orm).Where(x => x.Person == entityId && x.OneRM == tag.OneRM).OrderByDescending(x => x.DateModifiedUtc).FirstOrDefault();
                double oneRMValue = value != null ? value.Value : oneRM.DefaultValue;
                if (oneRMValue > 0)
                    response.OneRMValue = oneRMValue.ToString("0.##", CultureInfo.InvariantCulture);
            }
            return response;
        }
    }
}
