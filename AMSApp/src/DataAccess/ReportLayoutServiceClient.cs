/*
 * Wraps calls to the site's web API for report layouts, exercise video URLs, stored files and site
 * parameters. Each call builds its URL from authParams.Data.SiteUrl and sends it through an
 * HttpClient, either one passed in or, for video URLs, one made here. A non-success status gives
 * null, false, -1 or an empty dictionary instead of a result. The two report downloads wrap the
 * response in a ProgressStream and push fractional progress into IProgress while reading. The
 * rendering variant rebuilds a tree of Control subclasses with System.Text.Json, using
 * TypeDiscriminatingConverter to choose each concrete class from a numeric "Type" property.
 */
using AMSApp.Shared;
using DalneTor.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.ReportEngine;
using FenlaNor.AMS.ReportEngine.Rendering;
using FenlaNor.AMS.Reporting;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Text.Json;
using System.Text.Json.Serialization;
using AMSApp.Helpers;
using FenlaNor.AMS.App;
using System.Collections;
using ProgressStream = AMSApp.Shared.ProgressStream;
using FenlaNor.AMS.AMSData;
using System.Threading;

namespace AMSApp.DataAccess
{
#pragma warning disable CS1591
	public class ReportLayoutServiceClient
	{
		/// <summary>
		/// Filter set for a report request, serialized with Newtonsoft as the POST body for
		/// GetReportForRendering, or nested inside GetReportData for GetReport.
		/// </summary>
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

		/// <summary>
		/// Body posted by GetReport: the report filters plus the export source and output format.
		/// </summary>
		public class GetReportData
        {
			public GetReportParams Data { get; set; }
			public ExportSourceIds ExportSource { get; set; }
			public ReportExportFormat Format { get; set; }
		}

		/// <summary>
		/// Result of GetReportForRendering; Panel is the root of the deserialized control tree.
		/// </summary>
		public class ResponseContainer
		{
			/// <summary>
			/// These defaults stay in place for any property the response JSON omits.
			/// </summary>
			public ResponseContainer()
			{
				BackgroundImageId = FP.UnknownId;
				BackgroundImageFilename = string.Empty;
				BackgroundImageUrl = string.Empty;
				BackgroundColor = 0;
			}

			public string BackgroundImageFilename { get; set; }
			public string BackgroundImageUrl { get; set; }
			public int BackgroundImageId { get; set; }
			public int BackgroundColor { get; set; }
			public Panel Panel { get; set; }
		}

		/// <summary>
		/// GetReport posts GetReportData to the first endpoint; GetReportForRendering posts
		/// GetReportParams to the second.
		/// </summary>
		public const string ApiReportLayoutGetReport = "/api/ReportLayout/GetReport";
		public const string ApiHomePageSettingsGetReport = "/api/AppService/GetReport";

		/// <summary>
		/// Newtonsoft converter that claims exactly type T, reads by deserializing the token as T
		/// and writes by handing the value back to the serializer.
		/// </summary>
		public class TConverter<T> : Newtonsoft.Json.JsonConverter
		{
			public override bool CanConvert(Type objectType)
			{
				return objectType == typeof(T);
			}

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
			{
				return serializer.Deserialize(reader, typeof(T));
			}

			public override void WriteJson(JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
			{
				serializer.Serialize(writer, value);
			}
		}

		/// <summary>
		/// Replaces the client's default Referrer, so it applies to every later request made with
		/// this client; WebUtility.UrlEncode turns a space in the token into '+'.
		/// </summary>
		public static void SetRoleMembershipToken(HttpClient client, string url, string roleMembershipToken)
		{
			//Sets the role membership token in the headers (Referrer)
			client.DefaultRequestHeaders.Referrer = new Uri((url + @"/x.aspx?t=" + System.Net.WebUtility.UrlEncode(roleMembershipToken)));
		}

		/// <summary>
		/// Overwrites any earlier Authorization header on the client with "Bearer &lt;token&gt;",
		/// affecting all later requests made with it.
		/// </summary>
		public static void SetBearerAuthToken(HttpClient client, string bearerAuthToken)
		{
			//Sets the JWT token in the headers (Authorization)
			var authHeader = new AuthenticationHeaderValue("Bearer", bearerAuthToken);
			client.DefaultRequestHeaders.Authorization = authHeader;
		}

		/// <summary>
		/// Runs on the thread pool, posts value as JSON, reads the whole body while reporting
		/// progress, then deserializes it into ResponseContainer; a non-success status or any
		/// exception, including one from deserialization, yields null.
		/// </summary>
		public static async Task<ResponseContainer> GetReportForRendering(BearerAuthTokenManager.GetRoleMembershipTokenParameters authParams, HttpClient client, GetReportParams value, IProgress progress)
		{
			return await Task.Run(async () =>
			{
				try
				{
					var postContent = new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, @"application/json");
					using (HttpResponseMessage response = await client.PostAsync((authParams.Data.SiteUrl ?? string.Empty) + ApiHomePageSettingsGetReport, postContent))
					{
						if (response.IsSuccessStatusCode)
						{
							// GetValueOrDefault gives 0 when the server sends no Content-Length.
							using (var result = await response.Content.ReadAsStreamAsync())
							using (var stream = new ProgressStream(result, response.Content.Headers.ContentLength.GetValueOrDefault()))
							{
								EventHandler<ProgressEventArgs> onEvent = null;
								onEvent = onEvent ?? delegate (object s, ProgressEventArgs e)
								{
									if (e.ProcessedSize > 0 && e.TotalSize > 0)
									{
										var progressValue = (e.ProcessedSize / (double)e.TotalSize);
										// Throttles updates to steps of more than one percentage
										// point, plus the final 1.0: with Progress at 0.40, a
										// value of 0.405 is skipped and 0.411 is applied.
										if (progressValue > progress.Progress + 0.01 || progressValue == 1)
										{
											progress.Progress = progressValue;
											System.Threading.Thread.Sleep(1);
										}
									}
								};
								stream.GetDataProgress += onEvent;
								using (var t = new StreamReader(stream))
								{
									var content = t.ReadToEnd();
									// Unsubscribed once the body has been read, so the handler
									// holds no reference to progress beyond this call.
									stream.GetDataProgress -= onEvent;
									var jsonSerializerOptions = new JsonSerializerOptions() { IgnoreNullValues = false };
									// Registers the discriminating converter so that each Control
									// in the tree is built as its concrete subclass.
									jsonSerializerOptions.Converters.Add(new TypeDiscriminatingConverter<Control>(
										converter: (ref Utf8JsonReader reader) =>
										{
											// ParseValue advances only the reader copy it
											// receives, leaving the caller's reader at the start
											// of the object.
											var doc = JsonDocument.ParseValue(ref reader);
											var root = doc.RootElement;
											var type = root.GetProperty("Type");
											// An unlisted Type value returns null; passing a null
											// type to Deserialize throws, and the outer catch
											// turns that into a null result.
											switch ((FPControlType)type.GetInt32())
											{
												case FPControlType.Panel: return typeof(Panel);
												case FPControlType.Label: return typeof(Label);
												case FPControlType.Image: return typeof(FenlaNor.AMS.ReportEngine.Rendering.Image);
												case FPControlType.DataGrid: return typeof(DataGrid);
												case FPControlType.Chart: return typeof(Chart);
												case FPControlType.Gauge: return typeof(Gauge);
												default: return null;
											}
										}));
									var result1 = System.Text.Json.JsonSerializer.Deserialize<ResponseContainer>(content, jsonSerializerOptions);
									return result1;
								}
							}
						}
					}
					return null;
				}
				catch (Exception)
                {
					return null;
                }
			});
		}

		/// <summary>
		/// Reads Control-typed JSON polymorphically. A declared Control is resolved through the
		/// discriminator delegate, a Panel is read with a fresh converter so that its children are
		/// still resolved, and any other subclass is read with plain options.
		/// </summary>
		public class TypeDiscriminatingConverter<T> : System.Text.Json.Serialization.JsonConverter<T>
		{
			readonly TypeDiscriminatorConverter Converter;
			/// <summary>
			/// One-shot flag: the next CanConvert call returns false and clears it.
			/// </summary>
			public bool SkipNext = false;
			public delegate Type TypeDiscriminatorConverter(ref Utf8JsonReader reader);
			public TypeDiscriminatingConverter(TypeDiscriminatorConverter converter)
			{
				Converter = converter;
			}

			/// <summary>
			/// Claims every Control-derived type unless SkipNext is set.
			/// </summary>
			public override bool CanConvert(Type typeToConvert)
			{
				if (SkipNext)
				{
					SkipNext = false;
					return false;
				}

				return typeof(Control).IsAssignableFrom(typeToConvert);
			}

			public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
			{
				if (typeToConvert == typeof(Control))
				{
					// Utf8JsonReader is a struct, so this assignment copies it and the
					// discriminator can read ahead without moving the real reader.
					var dupReader = reader;
					Type typeToUse = Converter(ref dupReader);
					// Uses the same options, so a resolved Panel re-enters Read through the Panel
					// branch, while a Label, for example, goes through the plain branch.
					return (T)System.Text.Json.JsonSerializer.Deserialize(ref reader, typeToUse, options);
				}
				else if (typeToConvert == typeof(Panel))
				{
					var converter = new TypeDiscriminatingConverter<T>(Converter);
					// The copy's first CanConvert call is for Panel itself and declines it, so the
					// panel is read by the default object logic. Without this, Read would be
					// re-entered for the same Panel endlessly, while nested Control properties
					// still reach the converter.
					converter.SkipNext = true;
					var jsonSerializerOptions = new JsonSerializerOptions() { IgnoreNullValues = false };
					jsonSerializerOptions.Converters.Add(converter);
					return (T)System.Text.Json.JsonSerializer.Deserialize(ref reader, typeToConvert, jsonSerializerOptions);
				}
				else
				{
					// These options carry no converter, so Control-typed members inside such a
					// subclass are not resolved by type.
					var jsonSerializerOptions = new JsonSerializerOptions() { IgnoreNullValues = false };
					return (T)System.Text.Json.JsonSerializer.Deserialize(ref reader, typeToConvert, jsonSerializerOptions);
				}
			}

			/// <summary>
			/// Read-only converter; serializing a Control through these options throws.
			/// </summary>
			public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Posts value to the layout endpoint and returns the raw response bytes, or null on a
		/// non-success status; unlike GetReportForRendering, exceptions propagate to the caller.
		/// </summary>
		public static async Task<byte[]> GetReport(BearerAuthTokenManager.GetRoleMembershipTokenParameters authParams, HttpClient client, GetReportData value, IProgress progress)
		{
			return await Task.Run(async () =>
			{
				var postContent = new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, @"application/json");
				using (HttpResponseMessage response = await client.PostAsync((authParams.Data.SiteUrl ?? string.Empty) + ApiReportLayoutGetReport, postContent))
				{
					if (response.IsSuccessStatusCode)
					{
						using (var result = await response.Content.ReadAsStreamAsync())
						using (var stream = new ProgressStream(result, response.Content.Headers.ContentLength.GetValueOrDefault()))
						{
							EventHandler<ProgressEventArgs> onEvent = null;
							onEvent = onEvent ?? delegate (object s, ProgressEventArgs e)
							{
								if (e.ProcessedSize > 0 && e.TotalSize > 0)
								{
									var progressValue = (e.ProcessedSize / (double)e.TotalSize);
									// Same one-percentage-point throttle as in
									// GetReportForRendering.
									if (progressValue > progress.Progress + 0.01 || progressValue == 1)
									{
										progress.Progress = progressValue;
										System.Threading.Thread.Sleep(1);
									}
								}
							};
							stream.GetDataProgress += onEvent;
							var buffer = ViewModels.FileExplorerViewModel.ReadFully(stream);
							stream.GetDataProgress -= onEvent;
							return buffer;
						}
					}
				}
				return null;
			});
		}
	}

	public static class SCExerciseServiceClient
	{
		private const string _apiSCExerciseGetVideoUrls = "/api/SCExercise/GetVideoUrls";

		/// <summary>
		/// Returns an empty dictionary without any request when no tokens are available; otherwise
		/// it maps the returned URLs by position to the exercise's video ids. For example, Urls
		/// ["a","b"] gives {GetVideoIdByIndex(0):"a", GetVideoIdByIndex(1):"b"}, and a repeated id
		/// keeps the later URL.
		/// </summary>
		public static async Task<Dictionary<int, string>> GetVideoUrls(SCExercise exercise, BearerAuthTokenManager.GetRoleMembershipTokenParameters authParams)
		{
			var tokens = await Tokens.GetTokens(authParams);
			var result = new Dictionary<int, string>();
			if (tokens.HasTokens)
			{
				using (var client = ServiceHelper.GetClient())
				{
					Tokens.SetTokens(authParams.Data.SiteUrl, tokens, client);

					var query = new List<KeyValuePair<string, string>>();
					query.Add(new KeyValuePair<string, string>("exerciseId", exercise.ExerciseId.ToString(CultureInfo.InvariantCulture)));
					var builder = new UriBuilder(authParams.Data.SiteUrl + _apiSCExerciseGetVideoUrls);
					// FormUrlEncodedContent produces an encoded pair such as "exerciseId=42";
					// .Result blocks until that string is ready.
					builder.Query = new System.Net.Http.FormUrlEncodedContent(query).ReadAsStringAsync().Result;

					using (var response = await client.GetAsync(builder.ToString()))
					{
						if (response.IsSuccessStatusCode)
						{
							var temp = JsonConvert.DeserializeObject<GetVideoUrlResponse>(await response.Content.ReadAsStringAsync());
							// The checked increment throws rather than wraps on overflow.
							for (var urlIx = 0; urlIx < temp.Urls.Length; urlIx = checked(urlIx + 1))
							{
								var url = temp.Urls[urlIx];
								var videoId = exercise.GetVideoIdByIndex(urlIx);
								result[videoId] = url;
							}
						}
					}
				}
			}
			return result;
		}

		public sealed class GetVideoUrlResponse
		{
			public GetVideoUrlResponse()
			{
				// A response without Urls leaves this empty array, so the loop runs zero times.
				Urls = new string[0];
			}

			public string[] Urls { get; set; }
		}
	}

	public class StoredFileServiceClient
	{
		public class SetFileUploadCompletedParams
		{
			public SetFileUploadCompletedParams()
			{
				// Starts as FP.UnknownId until the caller sets the file id.
				StoredFileId = FP.UnknownId;
			}

			public int StoredFileId { get; set; }
		}

		/// <summary>
		/// Upper bound on the chunk size used by GetData when reporting progress.
		/// </summary>
		private const int defaultBufferSize = 4096;

		public static async Task<SiteParamsEx> GetSiteParam(BearerAuthTokenManager.GetRoleMembershipTokenParameters authParams, SiteParameters.Params param, HttpClient client)
		{
			var url = (authParams.Data.SiteUrl ?? string.Empty) + @"/api/SiteParam/GetSiteParam";
			// Sends the enum's integer value, so a parameter with value 5 is requested as
			// "?siteParam=5".
			url = url + @"?siteParam=" + ((int)param).ToString();

			using (HttpResponseMessage response = await client.GetAsync(url))
			{
				if (response.IsSuccessStatusCode)
				{
					var content = await GetData(response, null);
					return JsonConvert.DeserializeObject<SiteParamsEx>(content);
				}
			}
			return null;
		}

		/// <summary>
		/// Returns true on any success status; the body is read and discarded.
		/// </summary>
		public static async Task<bool> SetFileUploadCompleted(BearerAuthTokenManager.GetRoleMembershipTokenParameters authParams, SetFileUploadCompletedParams request, HttpClient client)
		{
			var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, @"application/json");
			var url = (authParams.Data.SiteUrl ?? string.Empty) + @"/api/StoredFile/SetFileUploadCompleted";

			using (HttpResponseMessage response = await client.PostAsync(url, content))
			{
				if (response.IsSuccessStatusCode)
				{
					await response.Content.ReadAsStringAsync();
					return true;
				}
			}
			return false;
		}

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

		public class DownloadFileResponse
		{
			/// <summary>
			/// Newtonsoft fills Bytes through this constructor parameter, decoding the base64
			/// string it expects for a byte[].
			/// </summary>
			public DownloadFileResponse(byte[] bytes)
			{
				Bytes = bytes;
			}
			public byte[] Bytes { get; set; }
		}

		/// <summary>
		/// The token cancels only the GetAsync call; GetData reads the body without it.
		/// </summary>
		public async Task<byte[]> GetStoredFileAsync(BearerAuthTokenManager.GetRoleMembershipTokenParameters authparams, HttpClient client, int storedFileId, IProgress progress, CancellationToken cancellationToken)
		{
			var url = (authparams.Data.SiteUrl ?? string.Empty) + @"/api/StoredFile/DownloadFile";
			url = url + @"?fileId=" + (storedFileId).ToString();

			using (var response = await client.GetAsync(url, cancellationToken))
			{
				if (response.IsSuccessStatusCode)
				{
					var content = await GetData(response, progress);
					return JsonConvert.DeserializeObject<DownloadFileResponse>(content).Bytes;
				}
			}
			return null;
		}

		/// <summary>
		/// With no progress sink, reads the body as a string directly; otherwise reads it in chunks
		/// while updating progress and decodes the collected bytes as UTF-8.
		/// </summary>
		private static async Task<string> GetData(HttpResponseMessage response, IProgress progress)
		{
			if (progress == null)
			{
				return await response.Content.ReadAsStringAsync();
			}
			else
			{
				var receivedBytes = 0;
				var totalBytes = 0L;
				byte[] buffer;
				using (var stream = await response.Content.ReadAsStreamAsync())
				{
					// Only a seekable stream exposes Length for computing fractions; any other
					// stream is read whole with no progress updates.
					if (stream.CanSeek && progress != null)
					{
						var bytesToModify = stream.Length / 10;

						// Chunk size is a tenth of the length, capped at 4096, with 0 raised to
						// 4096: a length of 20,000 gives 2,000-byte reads, 1,000,000 gives 4,096,
						// and 5 gives 4,096.
						bytesToModify = bytesToModify > defaultBufferSize || bytesToModify == 0 ? defaultBufferSize : bytesToModify;
						var result = new MemoryStream();
						buffer = new Byte[bytesToModify];
						totalBytes = stream.Length;
						while (true)
						{
							// A one-millisecond delay before each read gives progress observers a
							// chance to run.
							await Task.Delay(1);

							var bytesRead = await stream.ReadAsync(buffer, offset: 0, buffer.Length);
							if (bytesRead == 0)
							{
								progress.Progress = 1.0;
								// Rewinds the collected data so ReadFully copies it from the
								// start.
								result.Position = 0;

								break;
							}

							receivedBytes += bytesRead;
							// With 20,000 bytes in total, the first 2,000-byte read gives 0.1.
							progress.Progress = receivedBytes / (double)totalBytes;
							result.Write(buffer, offset: 0, bytesRead);
							result.Flush();
						}
						buffer = ViewModels.FileExplorerViewModel.ReadFully(result);
					}
					else
					{
						buffer = ViewModels.FileExplorerViewModel.ReadFully(stream);
					}
				}

				var encoded = System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length);
				return encoded;
			}
		}

		/// <summary>
		/// Returns -1 on a non-success status; the filename is form-encoded into the query.
		/// </summary>
		public static async Task<long> GetMaxRequestLengthBytes(BearerAuthTokenManager.GetRoleMembershipTokenParameters authParams, HttpClient client, string filename)
		{
			var query = new List<KeyValuePair<string, string>>();
			query.Add(new KeyValuePair<string, string>("filename", filename));
			var builder = new UriBuilder(authParams.Data.SiteUrl + @"/api/StoredFile/GetMaxRequestLengthBytes");
			builder.Query = await new FormUrlEncodedContent(query).ReadAsStringAsync();

			using (var response = await client.GetAsync(builder.ToString()))
			{
				if (response.IsSuccessStatusCode)
				{
					return JsonConvert.DeserializeObject<long>(await GetData(response, null));
				}
			}
			return -1;
		}

		public class StreamingInfoForStoredFile
		{
			public string FileName { get; set; }
			public List<Helpers.VideoAngle> Data { get; set; }

			/// <summary>
			/// Defaults remain when the response omits these properties.
			/// </summary>
			public StreamingInfoForStoredFile()
			{
				FileName = string.Empty;
				Data = new List<Helpers.VideoAngle>();
			}
		}

		public static async Task<StreamingInfoForStoredFile> GetStreamingVideoUrlsFromStoredFileId(int storedFileId, BearerAuthTokenManager.GetRoleMembershipTokenParameters authParams, HttpClient client)
		{
			var query = new List<KeyValuePair<string, string>>();
			query.Add(new KeyValuePair<string, string>("storedFileId", storedFileId.ToString(CultureInfo.InvariantCulture)));
			var builder = new UriBuilder(authParams.Data.SiteUrl + @"/api/StoredFile/GetStreamingInfoForStoredFile");
			builder.Query = new System.Net.Http.FormUrlEncodedContent(query).ReadAsStringAsync().Result;

			using (var response = await client.GetAsync(builder.ToString()))
			{
				if (response.IsSuccessStatusCode)
				{
					var data = JsonConvert.DeserializeObject<StreamingInfoForStoredFile>(await response.Content.ReadAsStringAsync());
					return data;
				}

				// Null on a non-success status.
				return null;
			}
		}
	}

	/// <summary>
	/// Upload-progress callback that forwards each Work event to the assessment-entry service's
	/// data-progress notifier.
	/// </summary>
	public class Download : AMSApp.Helpers.HttpClient.IUploadProgress
	{
		private WebApiAssessmentEntryService _service;

		public void Work(FenlaNor.AMS.App.ProgressEventArgs e)
		{
			_service.CallGetDataProgress(e);
		}

		public Download(WebApiAssessmentEntryService service)
		{
			_service = service;
		}
	}
}
#pragma warning restore CS1591
