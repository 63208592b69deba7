/*
 * Turns an exception raised during sync into a SyncFailedEventArgs holding a reason code, an
 * authentication-failed flag, a display message and the original exception. GetArgs checks the
 * cases in a fixed order and returns on the first match. First it tries to parse an authentication
 * status code from the message text, then it tests three authentication exception types, then
 * WebException and IOException. Any other exception falls through to a generic result. Every
 * non-authentication outcome uses the NetworkError reason, and WebException messages are built by
 * the static GetWebExceptionMessage.
 */
using System;
using System.IO;
using System.Net;
using AMSApp.DataAccess;
using AMSApp.Helpers;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using DbAccessLayerContainer = FenlaNor.AMS.App.DbAccessLayerContainer;

namespace AMSApp.Shared
{
    public class SyncErrorHandler : ISyncErrorHandler
    {
        public SyncFailedEventArgs GetArgs(Exception ex)
        {
            FenlaNor.AMS.Metadata.AuthenticationStatusCode status = default(FenlaNor.AMS.Metadata.AuthenticationStatusCode);
            // ex must be non-null because its Message is read here, and this text check runs
            // before any type test, so any exception whose message parses, a WebException
            // included, is reported as an authentication failure.
            bool IsAuthenticationStatusException = DbAccessLayerContainer.ParseAuthenticationStatusCode(ex.Message, ref status);

            if (IsAuthenticationStatusException)
            {
                var args = new SyncFailedEventArgs
                {
                    Reason = AppFileHandler.GetReason(status),
                    AuthenticationFailed = true,
                    Message = String.Empty,
                    Exception = ex
                };
                return args;
            }
            else
            {
                var webApiException = ex as AuthenticationServiceClient.HttpRequestWithStatusCodeException;
                if (webApiException != null)
                {
                    // Only a 401 counts as an authentication failure and is reported as
                    // InvalidVersion. Any other status code drops through to the later type checks
                    // and ends in the generic branch.
                    if (webApiException.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        var args = new SyncFailedEventArgs
                        {
                            Reason = AppAuthenticationStatusCode.InvalidVersion,
                            AuthenticationFailed = true,
                            Message = webApiException.Message,
                            Exception = ex
                        };
                        return args;
                    }
                }

                // The status value carried by this exception is mapped through the same
                // AppFileHandler.GetReason as the status code parsed from a message.
                var assessmentEntryServiceException = ex as WebApiAssessmentEntryService.AuthenticationStatusException;
                if (assessmentEntryServiceException != null)
                {
                    var args = new SyncFailedEventArgs
                    {
                        Reason = AppFileHandler.GetReason(assessmentEntryServiceException.Value),
                        AuthenticationFailed = true,
                        Message = assessmentEntryServiceException.Message,
                        Exception = ex
                    };
                    return args;
                }

                var authException = ex as AuthenticationException;
                if (authException != null)
                {
                    var args = new SyncFailedEventArgs
                    { 
                        Reason = UpdatePasswordHelper.Translate(authException.Status),
                        AuthenticationFailed = true,
                        Message = authException.Message,
                        Exception = ex
                    };
                    return args;
                }
            }

            // Non-authentication failures all get AuthenticationFailed = false, so callers can
            // tell a connectivity problem from a credentials problem even though every case below
            // shares the NetworkError reason.
            if( ex is WebException )
            {
                String messageOut = SyncErrorHandler.GetWebExceptionMessage( (WebException)(ex) );
                SyncFailedEventArgs args = new SyncFailedEventArgs
                {
                    Reason = AppAuthenticationStatusCode.NetworkError,
                    AuthenticationFailed = false,
                    Message = messageOut,
                    Exception = ex
                };
                return args;

            }
            else if (ex is IOException)
            {
                SyncFailedEventArgs args = new SyncFailedEventArgs
                {
                    Reason = AppAuthenticationStatusCode.NetworkError,
                    AuthenticationFailed = false,
                    Message = "Server unreachable",
                    Exception = ex
                };
                return args;
            }

            {
                // This is the catch-all for any exception type not matched above, and it is still
                // labelled NetworkError.
                SyncFailedEventArgs args = new SyncFailedEventArgs
                {
                    Reason = AppAuthenticationStatusCode.NetworkError,
                    AuthenticationFailed = false,
                    Message = "An error occurred",
                    Exception = ex
                };
                return args;
            }
        }

        /// <summary>
        /// Returns a fixed English sentence for six common WebExceptionStatus values and builds a
        /// numeric description for every other status.
        /// </summary>
        public static String GetWebExceptionMessage( WebException ex )
        {
            String msgOut = String.Empty;

            switch( ex.Status )
            {

                case WebExceptionStatus.NameResolutionFailure:
                    msgOut = "Failed to resolve host name.";
                    break;

                case WebExceptionStatus.ReceiveFailure:
                    msgOut = "A complete response was not received from the remote server.";
                    break;

                case WebExceptionStatus.Timeout:
                    // In theory an HttpWebRequest could timeout at various different points
                    msgOut = "The operation timed out.";
                    break;

                case WebExceptionStatus.ConnectionClosed:
                    // This exception would occur if the underlying connection was closed
                    // when trying to GetResponse
                    msgOut = "Connection closed.";
                    break;

                case WebExceptionStatus.ConnectFailure:
                    // This exception would occur if the TCP connection to the server could
                    // not be made when trying to GetResponse.
                    msgOut = "Connection failure.";
                    break;

                case WebExceptionStatus.TrustFailure:
                    msgOut = "A server certificate could not be validated.";
                    break;


                default:
                    // Zero means no HTTP status is known, and the code is then left out of the
                    // message.
                    int httpStatus = 0;
                    // Reading the response is wrapped in a catch-all so that any failure while
                    // getting the status code still leaves a usable message with the code omitted.
                    try
                    {
                        HttpWebResponse r = ex.Response as HttpWebResponse;
                        if( r != null )
                        {
                            httpStatus = (int)(r.StatusCode);
                        }
                    }
                    catch
                    { };
                    // The status enum is written as its integer, so a ProtocolError (7) with a 404
                    // response gives "An error occurred trying to contact the server (status 7,
                    // code 404)."
                    msgOut = "An error occurred trying to contact the server (status " + ((int)(ex.Status)).ToString();
                    // When there is no HttpWebResponse, the message closes right after the status,
                    // as in "(status 7)."
                    if( httpStatus > 0 )
                    {
                        msgOut = msgOut + ", code " + httpStatus.ToString();
                    }
                    msgOut = msgOut + ").";
                    break;

            }

            return msgOut;
        }
    }
}
