/*
 * Starts the central server in process on a free port with its store in a temp folder before each
 * test, and stops it and deletes the folder after. The tests drive it two ways. One is the
 * generated API client (sign-in, sites, access tokens). The other is a DbAccess cache that loads,
 * edits and saves the group table through the nested Service, which posts JSON to the AppService
 * endpoints with the bearer and role-membership tokens set on a shared HttpClient. Json adapts
 * System.Text.Json to the serializer the API client needs.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using DalneTor.Metadata;
using DalneTor.Metadata.Serialization;
using DalneTor.Utilities;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using FenlaNor.Central.Sync;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Xunit;
using Stj = System.Text.Json.JsonSerializer;

namespace AMS.Tests
{
    public class CentralServerTests : IAsyncLifetime
    {
        /// <summary>
        /// The same value is handed to DbAccess, sent as PasswordHash in every AppService body, and
        /// turned into the AES/deflate transform.
        /// </summary>
        const string Hash = "0123456789abcdef";
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own folder and store file.
        /// </summary>
        readonly string _folder = Directory.CreateTempSubdirectory("ams-central-").FullName;
        WebApplication _server;
        FenlaNorComApiClient _api;

        public async Task InitializeAsync()
        {
            // Port 0 lets the OS choose a free port; the real address is read back from
            // _server.Urls once StartAsync has returned.
            _server = CentralServer.Program.Create(new[] { "--urls", "http://127.0.0.1:0", "--Store:File=" + Path.Combine(_folder, "c.db") });
            await _server.StartAsync();
            // The client keeps plain http for localhost only.
            _api = new FenlaNorComApiClient(_server.Urls.First().Replace("127.0.0.1", "localhost"), new Json());
        }

        public async Task DisposeAsync()
        {
            await _server.StopAsync();
            await _server.DisposeAsync();
            // The server is stopped and disposed first so the store file is released before its
            // folder is deleted.
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task SignInGivesSitesAndTokenOnlyForRightPassword()
        {
            // The coach's site list has a single entry, named with the client's own base URL.
            Assert.Equal(_api.BaseUrl, Assert.Single(await _api.MobileAuthenticationService_GetSitesByUsernameAsync("coach", "1.0", 1, 15)).Name);
            Assert.NotEmpty((await _api.Authentication_GetAccessTokenAsync("coach", "coach123")).access_token);
            // A wrong password comes back as an HttpRequestException with status 400 rather than
            // an empty token.
            var refused = await Assert.ThrowsAsync<HttpRequestException>(() => _api.Authentication_GetAccessTokenAsync("coach", "athlete123"));
            Assert.Equal(400, (int)refused.StatusCode);
        }

        [Fact]
        public async Task UploadedRowComesBackInNextDownload()
        {
            var http = new HttpClient();
            http.DefaultRequestHeaders.Add("Authorization", "Bearer " + (await _api.Authentication_GetAccessTokenAsync("coach", "coach123")).access_token);
            var member = await http.GetFromJsonAsync<System.Text.Json.JsonElement>(_api.BaseUrl + "/api/Authentication/GetRoleMembershipToken?roleMembershipId=1");
            // The role-membership token is carried in the t parameter of the Referer header on
            // every later call of this client.
            http.DefaultRequestHeaders.Referrer = new Uri(_api.BaseUrl + "/x.aspx?t=" + member.GetProperty("AuthenticationToken").GetString());
            const int name = (int)GroupFieldIndex.fldName;

            DbAccess cache = Load(http);
            // Table index 0 is the group table, the only metadata given to DbAccess in Load, and 1
            // is the key of the row to find.
            RecordData seniors = cache.FindItem(0, r => r, new object[] { 1 });
            Assert.Equal("Senior squad", seniors.GetString(name));
            seniors.SetString(name, "Senior squad A");
            cache.UpdateItem(0, seniors, null);
            // The handler is attached before the save is started so the completion can't be
            // missed.
            cache.SaveToServiceCompleted += (ex, state, r) => Assert.Equal(2, r.TotalRowCountSucceeded);
            cache.SaveToServiceAsync(new[] { 0 }, null, null);

            // A fresh cache loaded from the server, not the edited one, must show the new name.
            Assert.Equal("Senior squad A", Load(http).FindItem(0, r => r.GetString(name), new object[] { 1 }));
        }

        /// <summary>
        /// The one Service object fills all three of its roles; a load error fails the test through
        /// the LoadCompleted handler.
        /// </summary>
        DbAccess Load(HttpClient http)
        {
            var io = new Service(http, _api.BaseUrl + "/api/AppService/");
            var dba = new DbAccess(null, io, new[] { GroupMetadata.Invariant }, io, io, Hash, null);
            dba.LoadFromServiceCompleted += (ex, state) => Assert.Null(ex);
            dba.LoadFromServiceAsync(null, new[] { 0 }, null, null, null, null, null);
            return dba;
        }

        // DbServiceIO + WebApiAssessmentEntryService (001) for the coach; the app's transform; no policy.
        sealed class Service(HttpClient http, string url) : IDbLayerAsync, IXmlExportTransformFactory, IDbAccessPolicy
        {
            public event LoadCompletedEventHandler LoadCompleted;
            public event SaveCompletedEventHandler SaveCompleted;
            public double Progress => 0;

            /// <summary>
            /// Every body gets user and role membership 1 and the shared hash; the call blocks on
            /// the post and throws on any non-success status.
            /// </summary>
            HttpContent Post(string call, DataForUserParams body)
            {
                body.UserId = body.RoleMembershipId = 1;
                body.PasswordHash = Hash;
                return http.PostAsync(url + call, new StringContent(JsonConvert.SerializeObject(body), null, "application/json")).Result.EnsureSuccessStatusCode().Content;
            }

            /// <summary>
            /// LoadCompleted is raised before LoadAsync returns, with the response stream and the
            /// caller's state.
            /// </summary>
            public void LoadAsync(string c, string[] n, string[] nc, int[] top, OrderByField[][] o, object state) => LoadCompleted(null,
                Post("GetDataForUser", new GetDataForUserParams { Condition = c, TableNames = n, TableConditions = nc, TableTopN = top, TableOrderBy = o }).ReadAsStream(), state);

            public void SaveAsync(string data, object state) =>
                SaveCompleted(null, Post("SetDataForUser", new SetDataForUserParams { Data = data }).ReadAsStringAsync().Result, state);

            public IXmlExportTransform[] CreateTransforms(string hash) => CreateTransforms(new[] { hash });
            /// <summary>
            /// Each hash becomes one AES/deflate transform, in the order given.
            /// </summary>
            public IXmlExportTransform[] CreateTransforms(string[] hashes) => hashes.Select(XmlExportTransformAesDeflate.CreateFromPasswordHash).ToArray();
            public IXmlExportTransform[] CreateTransformsDeprecated(string hash, int userId) => null;

            /// <summary>
            /// Both policy calls leave every ref argument as the caller passed it.
            /// </summary>
            public void GetOverwriteCacheWithServicePolicy(ref int[] a, ref int[] b, ref DbValueRange[][][] c, ref int d, ref DbValueRange[][][] e, ref int f, ref DbTableUpdateStrategy[] g) { }
            public void GetOverwriteServiceWithCachePolicy(ref int[] a, ref int[] b, ref DbValueRange[][][] c, ref int d, ref DbValueRange[][][] e, ref int f, ref DbTableUpdateStrategy[] g) { }
            public int[] GetNextNumberKeyFieldIndexes(int t) => new int[0];
        }

        sealed class Json : IObjectSerializer
        {
            /// <summary>
            /// Serializing with the runtime type writes the members of the actual parameter class,
            /// not just those of object.
            /// </summary>
            public Task WriteAsync(Stream s, object value) => Stj.SerializeAsync(s, value, value.GetType());
            public Task<T> ReadAsync<T>(Stream s) => Stj.DeserializeAsync<T>(s).AsTask();
        }
    }
}
