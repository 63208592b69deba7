// Stand-in for the central server: sign-in. A plain token service on the server's own store: users and
// passwords are the seeded persons (tblPerson.fldPassword), role memberships are tblRoleMember rows,
// tokens are random values kept in srvToken. Routes and shapes are those that the app's
// MobileAuthServiceClient, AuthenticationServiceClient and AppServiceClient call and read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using DalneTor.Data;
using DalneTor.Metadata;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Metadata;
using FenlaNor.Central.Sync;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CentralServer
{
    public static class AuthApi
    {
        public const int AccessToken = 1, RefreshToken = 2, RoleMembershipToken = 3;
        private const int AccessTokenSeconds = 3600, RoleMembershipTokenSeconds = 3600;
        private static readonly TimeSpan RefreshTokenLife = TimeSpan.FromDays(30);

        private static RecordInvariantMetadata Person => PersonMetadata.Invariant;
        private static RecordInvariantMetadata RoleMember => RoleMemberMetadata.Invariant;

        public static void Map(IEndpointRouteBuilder app, Store store)
        {
            app.MapGet("/api/MobileAuthenticationService/GetSitesByUsername", (HttpRequest request, string username) =>
                store.Use(db => GetSitesByUsername(db, request, username)));

            app.MapGet("/api/MobileAuthenticationService/GetAppInfo", (string appVersionString) =>
                store.Use(db => GetAppInfo(db, appVersionString)));

            app.MapPost("/api/MobileAuthenticationService/Audit", (AuditParams body) =>
            {
                store.AddLog("Audit", body.Text);
                return Results.Ok();
            });

            app.MapGet("/api/MobileAuthenticationService/GetRoleMembers", (HttpRequest request) =>
                store.Use(db =>
                {
                    RecordData token = FindToken(db, BearerToken(request), AccessToken);
                    return token == null ? Results.Unauthorized() : Results.Json(GetRoleMembers(db, token.GetInt32(3)), Program.Json);
                }));

            app.MapPost("/api/MobileAuthenticationService/Reset", (ResetParams body) =>
            {
                bool found = store.Use(db =>
                {
                    RecordData person = Store.FindPersonByUsername(db, body.Username);
                    return person != null && string.Equals(person.GetString(Store.FieldIndex(Person, "fldEmail")), body.EmailAddress, StringComparison.OrdinalIgnoreCase);
                });
                if (!found)
                    return Results.NotFound();
                store.AddLog("PasswordReset", "Password reset asked for " + body.Username + " <" + body.EmailAddress + ">");
                return Results.Ok();
            });

            app.MapGet("/api/Authentication/GetSiteSupportsExternalProvidersData", () => store.Use(db =>
            {
                RecordData site = RecordDataDB.ReadAll(db, Store.Site, null, null, null).FirstOrDefault();
                return new GetSiteSupportsExternalProvidersResponse
                {
                    ExternalProvidersSupported = RecordDataDB.ReadAll(db, Store.ExternalProvider, null, null, null).Length > 0,
                    SignInText = site?.GetString(4) ?? string.Empty
                };
            }));

            app.MapGet("/api/Authentication/GetExternalIdentityProviders", () => store.Use(db =>
                RecordDataDB.ReadAll(db, Store.ExternalProvider, null, null, new[] { 0 }).Select(p => new ExternalIdentityProviderData
                {
                    Name = p.GetString(1),
                    IconUrl = p.GetString(2),
                    BackgroundColorArgb = p.GetInt32(3),
                    ForegroundColorArgb = p.GetInt32(4),
                    SignInParameters = new ExternalSignInParameters
                    {
                        TenantName = p.GetString(5), TenantId = p.GetString(6), ClientId = p.GetString(7), PolicySignUpIn = p.GetString(8),
                        Scope = p.GetString(9), Authority = p.GetString(10), IsADB2C = p.GetBoolean(11)
                    }
                }).ToList()));

            app.MapPost("/connect/token", async (HttpRequest request) =>
            {
                IFormCollection form = await request.ReadFormAsync();
                return store.Use(db => Token(db, form));
            });

            app.MapGet("/api/Authentication/GetRoleMembershipToken", (HttpRequest request, int roleMembershipId) =>
                store.Use(db =>
                {
                    RecordData token = FindToken(db, BearerToken(request), AccessToken);
                    return token == null ? Results.Unauthorized() : Results.Json(GetRoleMembershipToken(db, token.GetInt32(3), roleMembershipId), Program.Json);
                }));

            app.MapPost("/api/Authentication/UpdatePassword", (UpdatePasswordRequest body) =>
                store.Use(db => UpdatePassword(db, body)));
        }

        private static SiteReferenceExternal[] GetSitesByUsername(DalneTor.Data.DBDatabase db, HttpRequest request, string username)
        {
            if (Store.FindPersonByUsername(db, username) == null)
                return new SiteReferenceExternal[0];
            // A site's Name is its address; a seeded site with no address is this server. A site naming no users serves every user.
            return RecordDataDB.ReadAll(db, Store.Site, null, null, new[] { 0 }).Where(s => s.GetBoolean(3)
                && (s.GetString(8).Length == 0 || s.GetString(8).Split(',').Any(u => string.Equals(u.Trim(), username, StringComparison.OrdinalIgnoreCase)))).Select(s => new SiteReferenceExternal
            {
                SiteReferenceId = s.GetInt32(0),
                Name = string.IsNullOrEmpty(s.GetString(1)) ? request.Scheme + "://" + request.Host : s.GetString(1),
                Description = s.GetString(2),
                IsActive = s.GetBoolean(3)
            }).ToArray();
        }

        private static AppInfo GetAppInfo(DalneTor.Data.DBDatabase db, string appVersionString)
        {
            RecordData site = RecordDataDB.ReadAll(db, Store.Site, null, null, new[] { 0 }).FirstOrDefault();
            var info = new AppInfo();
            if (site != null && Version.TryParse(site.GetString(5), out Version latest) && Version.TryParse(appVersionString, out Version current) && current < latest)
            {
                info.DoUpdate = true;
                info.Message = site.GetString(6);
                info.Url = site.GetString(7);
            }
            return info;
        }

        private static IResult Token(DalneTor.Data.DBDatabase db, IFormCollection form)
        {
            string grantType = form["grant_type"];
            int personId;
            string refreshToken = null;
            if (grantType == "password")
            {
                RecordData person = Store.FindPersonByUsername(db, form["username"]);
                if (person == null || !person.GetBoolean(Store.FieldIndex(Person, "fldIsActive"))
                    || person.GetString(Store.FieldIndex(Person, "fldPassword")) != Store.HashPassword(form["password"]))
                    return TokenError("invalid_grant", "The user name or password is incorrect.");
                personId = person.GetInt32(0);
                KeepClientHashes(db, personId, form["username"], form["password"]);
            }
            else if (grantType == "refresh_token")
            {
                RecordData refresh = FindToken(db, form["refresh_token"], RefreshToken);
                if (refresh == null)
                    return TokenError("invalid_grant", "The refresh token is invalid or expired.");
                // A refresh token is taken again until it expires (the app keeps the one it signed in with for the session).
                personId = refresh.GetInt32(3);
                refreshToken = refresh.GetString(1);
            }
            else
            {
                return TokenError("unsupported_grant_type", "The grant type is not supported.");
            }

            return Results.Json(new GetAccessTokenResponse
            {
                access_token = NewToken(db, AccessToken, personId, 0, TimeSpan.FromSeconds(AccessTokenSeconds)),
                token_type = "Bearer",
                expires_in = AccessTokenSeconds,
                refresh_token = refreshToken ?? NewToken(db, RefreshToken, personId, 0, RefreshTokenLife)
            }, Program.Json);
        }

        private static IResult TokenError(string error, string description)
        {
            return Results.Json(new GetAccessTokenResponse { error = error, error_description = description }, Program.Json, statusCode: StatusCodes.Status400BadRequest);
        }

        private static string NewToken(DalneTor.Data.DBDatabase db, int kind, int personId, int roleMembershipId, TimeSpan life)
        {
            string value = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();
            var row = new RecordData(Store.Token);
            row.SetInt32(0, Store.NextId(db, Store.Token));
            row.SetString(1, value);
            row.SetInt32(2, kind);
            row.SetInt32(3, personId);
            row.SetInt32(4, roleMembershipId);
            row.SetDateTime(5, DateTime.UtcNow.Add(life));
            RecordDataDB.Insert(row, db);
            return value;
        }

        /// <summary>The unexpired token of that kind and value, or null.</summary>
        public static RecordData FindToken(DalneTor.Data.DBDatabase db, string value, int kind)
        {
            if (string.IsNullOrEmpty(value))
                return null;
            RecordData token = Store.One(db, Store.Token, ("Value", value), ("Kind", kind));
            return token != null && token.GetDateTime(5) > DateTime.UtcNow ? token : null;
        }

        public static string BearerToken(HttpRequest request)
        {
            string header = request.Headers.Authorization;
            return header != null && header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null;
        }

        /// <summary>The role-membership token that the app puts in the Referer as ".../x.aspx?t=TOKEN".</summary>
        public static string RoleMembershipTokenValue(HttpRequest request)
        {
            string referrer = request.Headers.Referer;
            if (string.IsNullOrEmpty(referrer) || !Uri.TryCreate(referrer, UriKind.Absolute, out Uri uri))
                return null;
            return Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(uri.Query).TryGetValue("t", out var t) ? t.ToString() : null;
        }

        /// <summary>The person's role memberships whose role can log on, with the names the app shows.</summary>
        private static ExternalUserContext[] GetRoleMembers(DalneTor.Data.DBDatabase db, int personId)
        {
            RecordData person = Store.One(db, Person, ("fldPerson", personId));
            var roles = RecordDataDB.ReadAll(db, RoleMetadata.Invariant, null, null, null).ToDictionary(r => r.GetInt32(0));
            var regions = RecordDataDB.ReadAll(db, RegionMetadata.Invariant, null, null, null).ToDictionary(r => r.GetInt32(0));
            var result = new List<ExternalUserContext>();
            foreach (RecordData member in Store.Where(db, RoleMember, ("fldPerson", personId)))
            {
                int roleId = member.GetInt32(Store.FieldIndex(RoleMember, "fldRole"));
                int regionId = member.GetInt32(Store.FieldIndex(RoleMember, "fldRegion"));
                if (!roles.TryGetValue(roleId, out RecordData role) || !role.GetBoolean(Store.FieldIndex(RoleMetadata.Invariant, "fldCanLogOn")))
                    continue;
                DateTime start = member.GetDateTime(Store.FieldIndex(RoleMember, "fldDateStart"));
                DateTime end = member.GetDateTime(Store.FieldIndex(RoleMember, "fldDateEnd"));
                result.Add(new ExternalUserContext
                {
                    User = personId,
                    UserName = person.GetString(Store.FieldIndex(Person, "fldUsername")),
                    Role = roleId,
                    RoleName = role.GetString(Store.FieldIndex(RoleMetadata.Invariant, "fldName")),
                    Region = regionId,
                    RegionName = regions.TryGetValue(regionId, out RecordData region) ? region.GetString(Store.FieldIndex(RegionMetadata.Invariant, "fldText")) : string.Empty,
                    RoleMembership = member.GetInt32(0),
                    RoleMembershipStartDateYear = start.Year, RoleMembershipStartDateMonth = start.Month, RoleMembershipStartDateDay = start.Day,
                    RoleMembershipEndDateYear = end.Year, RoleMembershipEndDateMonth = end.Month, RoleMembershipEndDateDay = end.Day
                });
            }
            return result.ToArray();
        }

        private static GetRolemembershipTokenResponse GetRoleMembershipToken(DalneTor.Data.DBDatabase db, int personId, int roleMembershipId)
        {
            RecordData member = Store.One(db, RoleMember, ("fldId", roleMembershipId));
            RecordData person = Store.One(db, Person, ("fldPerson", personId));
            AuthenticationStatusCode status;
            if (member == null)
                status = AuthenticationStatusCode.RoleMembershipNotFound;
            else if (person == null)
                status = AuthenticationStatusCode.PersonNotFound;
            else if (member.GetInt32(Store.FieldIndex(RoleMember, "fldPerson")) != personId)
                status = AuthenticationStatusCode.RoleMembershipIdMismatch;
            else if (!person.GetBoolean(Store.FieldIndex(Person, "fldIsActive")))
                status = AuthenticationStatusCode.NotActive;
            else if (DateTime.Today < member.GetDateTime(Store.FieldIndex(RoleMember, "fldDateStart")).Date
                || DateTime.Today > member.GetDateTime(Store.FieldIndex(RoleMember, "fldDateEnd")).Date)
                status = AuthenticationStatusCode.RoleMembershipExpired;
            else if (IsPasswordExpired(db, person, member))
                status = AuthenticationStatusCode.PasswordExpired;
            else
                status = AuthenticationStatusCode.Success;

            return new GetRolemembershipTokenResponse
            {
                Status = (int)status,
                ErrorText = status == AuthenticationStatusCode.Success ? string.Empty : status.ToString(),
                AuthenticationToken = status == AuthenticationStatusCode.Success
                    ? NewToken(db, RoleMembershipToken, personId, roleMembershipId, TimeSpan.FromSeconds(RoleMembershipTokenSeconds))
                    : string.Empty
            };
        }

        /// <summary>
        /// A password never changed by its user, or changed longer ago than the site's password
        /// frequency (site parameter 990, in days; 0: never) for the member's region and role.
        /// </summary>
        private static bool IsPasswordExpired(DalneTor.Data.DBDatabase db, RecordData person, RecordData member)
        {
            DateTime changed = person.GetDateTime(Store.FieldIndex(Person, "fldLastChangedPasswordUtc"));
            if (changed <= Store.PasswordNeverChanged)
                return true;
            RegionManager.LoadCacheFromDb(db.Orm);
            int days = ReportApi.SiteParameters(db.Orm, member.GetInt32(Store.FieldIndex(RoleMember, "fldRegion")), member.GetInt32(Store.FieldIndex(RoleMember, "fldRole"))).PasswordFrequencyDays;
            return days > 0 && changed.AddDays(days) < DateTime.UtcNow;
        }

        /// <summary>
        /// The hashes that the app makes of the password it signs in with (026's hashers), kept as
        /// SyncApi keeps those it sends, so that a user who cannot sync yet (an expired password)
        /// can prove the current password to UpdatePassword.
        /// </summary>
        private static void KeepClientHashes(DalneTor.Data.DBDatabase db, int personId, string username, string password)
        {
            var hashes = new RecordData(Store.ClientHash);
            hashes.SetInt32(0, personId);
            hashes.SetString(1, PasswordHasher.HashPassword(username, password, AMSPasswords.HasherFactory.CreatePbkdf2()));
            hashes.SetString(2, PasswordHasher.HashPassword(username, password, AMSPasswords.HasherFactory.CreateSha256()));
            RecordDataDB.InsertOrUpdate(hashes, db);
        }

        /// <summary>
        /// The current password is proven by the hash the app last showed for the user (kept by
        /// SyncApi when the user synced, or at sign-in); the new password is stored with the time
        /// of the change, and the app's new hash kept.
        /// </summary>
        private static UpdatePasswordResponse UpdatePassword(DalneTor.Data.DBDatabase db, UpdatePasswordRequest body)
        {
            var response = new UpdatePasswordResponse();
            RecordData person = Store.FindPersonByUsername(db, body.Username);
            RecordData hashes = person == null ? null : Store.One(db, Store.ClientHash, ("PersonId", person.GetInt32(0)));
            if (person == null)
                response.Errors.Add("The user name is not known.");
            else if (hashes == null || string.IsNullOrEmpty(body.PasswordHash)
                || (body.PasswordHash != hashes.GetString(1) && body.PasswordHash != hashes.GetString(2)))
                response.Errors.Add("The current password does not match.");
            else if (string.IsNullOrEmpty(body.NewClearPassword))
                response.Errors.Add("The new password is empty.");
            if (response.Errors.Count > 0)
                return response;

            person.SetValue(Store.FieldIndex(Person, "fldPassword"), Store.HashPassword(body.NewClearPassword));
            person.SetValue(Store.FieldIndex(Person, "fldLastChangedPasswordUtc"), DateTime.UtcNow);
            RecordDataDB.Update(person, db);
            hashes.SetString(2, body.PasswordHash);
            hashes.SetString(1, body.NewPasswordHash ?? string.Empty);
            RecordDataDB.Update(hashes, db);
            return response;
        }
    }
}
