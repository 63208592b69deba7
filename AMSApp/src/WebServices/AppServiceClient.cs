/*
 * Calls the site's web endpoints with JSON or query-string requests and returns the replies.
 * ReportError posts synchronously through HttpWebRequest. Password update and exercise value
 * lookup use HttpClient asynchronously and deserialize the response body with Newtonsoft.Json. The
 * nested classes are the request and response shapes, and their property names set the JSON
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using AMSApp.DataAccess;
using AMSApp.Settings;
using DalneTor.Core;
using FenlaNor.AMS.Metadata;
using Newtonsoft.Json;

namespace AMSApp.WebServices
{
    public class AppServiceClient
    {
        /// <summary>
        /// Sends the error text as JSON and ignores the response body; a failing status makes
        /// GetResponse throw.
        /// </summary>
        public static void ReportError(string siteUrl, string errorText)
        {
            UriBuilder urib = new UriBuilder(siteUrl + SignInHelper.GetUrl() + "/ReportError");

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(urib.ToString());
            request.Method = "POST";
            // Default credentials are set both on the request and, if one exists, on the default
            // proxy.
            request.Credentials = CredentialCache.DefaultCredentials;
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            if (proxy != null)
            {
                proxy.Credentials = CredentialCache.DefaultCredentials;
            }
            request.Proxy = proxy;

            request.ContentType = "application/json";
            // The writer is disposed before GetResponse, which flushes the JSON into the request
            // body.
            using (Stream requestStream = request.GetRequestStream())
            using (StreamWriter streamWriter = new StreamWriter(requestStream))
            {
                streamWriter.Write(JsonConvert.SerializeObject(new ReportErrorParams(){ErrorText = errorText}));
            }
            using (WebResponse webRes = request.GetResponse())
            {
            }
        }

        /// <summary>
        /// The URL is built from siteUrl and a fixed authentication path, not from the app service
        /// path.
        /// </summary>
        public static async Task<UpdatePasswordResponse> UpdatePasswordAsync(string siteUrl, UpdatePasswordRequest value)
        {
            UriBuilder urib = new UriBuilder(siteUrl + "/api/Authentication/UpdatePassword");
            string json = JsonConvert.SerializeObject(value);

            StringContent content = new StringContent(json, Encoding.UTF8, "application/json");
            // The client comes from ServiceHelper and is disposed after this single call.
            using (HttpClient client = ServiceHelper.GetClient())
            using (HttpResponseMessage response = await client.PostAsync(urib.ToString(), content))
            {
                // Any non-success status throws HttpRequestException before the body is read.
                response.EnsureSuccessStatusCode();
                UpdatePasswordResponse respJson = JsonConvert.DeserializeObject<UpdatePasswordResponse>(await response.Content.ReadAsStringAsync());
                return respJson;
            }
        }

        /// <summary>
        /// The caller owns the client, so it is not disposed here.
        /// </summary>
        public static async Task<GetPersonExerciseValuesResponse> GetPersonExerciseValues(HttpClient client, string siteUrl, GetPersonExerciseValuesRequest value)
        {
            UriBuilder urib = new UriBuilder(siteUrl + SignInHelper.GetUrl() + "/GetPersonExerciseValues");

            // Numbers, the date and the entity type as an integer are all formatted with the
            // invariant culture so the server gets the same text on any device.
            var values = new List<KeyValuePair<string, string>>();
            values.Add(new KeyValuePair<string, string>("entityId", value.EntityId.ToString(CultureInfo.InvariantCulture)));
            values.Add(new KeyValuePair<string, string>("dateSession", value.DateSession.ToString(CultureInfo.InvariantCulture)));
            values.Add(new KeyValuePair<string, string>("createdById", value.CreatedById.ToString(CultureInfo.InvariantCulture)));
            values.Add(new KeyValuePair<string, string>("entityType", ((int)value.EntityType).ToString(CultureInfo.InvariantCulture)));
            values.Add(new KeyValuePair<string, string>("exerciseId", value.ExerciseId.ToString(CultureInfo.InvariantCulture)));

            // FormUrlEncodedContent is used only to produce URL-encoded name=value pairs;
            // UriBuilder adds the leading question mark when Query is set.
            var content = new FormUrlEncodedContent(values);
            var qs = await content.ReadAsStringAsync();
            urib.Query = qs;

            using (HttpResponseMessage response = await client.GetAsync(urib.ToString()))
            {
                response.EnsureSuccessStatusCode();
                GetPersonExerciseValuesResponse respJson = JsonConvert.DeserializeObject<GetPersonExerciseValuesResponse>(await response.Content.ReadAsStringAsync());
                return respJson;
            }
        }

        /// <summary>
        /// Serialized as a JSON object with an ErrorText field, which is empty unless set.
        /// </summary>
        public class ReportErrorParams
        {
            public string ErrorText { get; set; } = string.Empty;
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

        /// <summary>
        /// Errors starts as an empty list, so a missing errors field does not leave it null.
        /// </summary>
        public class UpdatePasswordResponse
        {
            public IList<string> Errors { get; set; } = new List<string>();
        }


        #region EntityValueHelper

        /// <summary>
        /// Every field defaults to FP's unknown sentinels, or to Unknown for the entity type, and
        /// these values are sent if the caller leaves them unset.
        /// </summary>
        public class GetPersonExerciseValuesRequest
        {
            public int EntityId { get; set; } = FP.UnknownId;
            public DateTime DateSession { get; set; } = FP.UnknownDate;
            public int CreatedById { get; set; } = FP.UnknownId;
            public SCPersonSessionEntityType EntityType { get; set; } = SCPersonSessionEntityType.Unknown;
            public int ExerciseId { get; set; } = FP.UnknownId;
        }

        /// <summary>
        /// Values arrive as strings; the dates stay FP.UnknownDate and the strings stay empty when
        /// the reply leaves them out.
        /// </summary>
        public class GetPersonExerciseValuesResponse
        {
            public string LastValue { get; set; } = string.Empty;
            public DateTime LastDate { get; set; } = FP.UnknownDate;
            public string BestValue { get; set; } = string.Empty;
            public DateTime BestDate { get; set; } = FP.UnknownDate;
            public string OneRMValue { get; set; } = string.Empty;
        }
        #endregion
    }
}
