/*
 * Turns a failed REST response into a message for the user and decides whether a connection
 * attempt may be repeated. Messages come from the static, replaceable Extractor, which by default
 * is a private basic implementation. A logon result takes precedence over everything else;
 * otherwise a transport failure (web exception status) is described, and only when the transport
 * succeeded is the HTTP status described.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System.Net;
namespace Lantedor.Mobile.Client
{
    public static class StatusCodeExtensions
    {
        public static string ExtractErrorMessage(this IRestResponse restResponse)
        {
            // Precedence example: a response with LogonResult "InvalidCredentials" and status 401
            // is described from the logon result; with no logon result and a Timeout status, the
            // status code is never looked at.
            if (!string.IsNullOrEmpty(restResponse.LogonResult))
            {
                // Every branch goes through the null-conditional operator, so setting Extractor to
                // null makes this return null instead of throwing.
                return Extractor?.InterpretLogonResult(restResponse.LogonResult);
            }
            else
                return restResponse.WebExceptionStatus == WebExceptionStatus.Success ? 
                    Extractor?.Extract(restResponse.StatusCode) : Extractor?.Extract(restResponse.WebExceptionStatus);
        }

        /// <summary>
        /// Whether a failed connection may be tried again: it may when the server could not be
        /// reached or answered with a passing error, not when it refused the logon (a logon result,
        /// unauthorized, forbidden) or its certificate is not trusted.
        /// </summary>
        public static bool CanRetryConnection(this IRestResponse restResponse)
        {
            // "Success" does not block a retry and falls through to the other checks; for example,
            // "Success" with status 401 still gives false, while "InvalidCredentials" gives false
            // at once.
            if (!string.IsNullOrEmpty(restResponse.LogonResult) && restResponse.LogonResult != "Success")
            {
                return false;
            }

            if (restResponse.WebExceptionStatus != WebExceptionStatus.Success)
            {
                // Of the transport failures, only an untrusted certificate blocks a retry; for
                // example, Timeout or ConnectFailure gives true.
                return restResponse.WebExceptionStatus != WebExceptionStatus.TrustFailure;
            }

            // Reached only when the transport succeeded; for example, 500 or 503 gives true, and
            // 401 or 403 gives false.
            return restResponse.StatusCode != HttpStatusCode.Unauthorized && restResponse.StatusCode != HttpStatusCode.Forbidden;
        }

        /// <summary>
        /// Replacing this changes the messages for every caller of ExtractErrorMessage.
        /// </summary>
        public static IStatusCodeMessageExtractor Extractor { get; set; } = new BasicStatusCodeMessageExtractor();

        private class BasicStatusCodeMessageExtractor : IStatusCodeMessageExtractor
        {
            public string InterpretLogonResult(string logonResult)
            {
                switch (logonResult)
                {
                    case "DisallowedBySchedule":
                        return "Disallowed by schedule";
                    case "LicenseError":
                        return "Operation forbiden by license";
                    case "Failure":
                        return "Failure";
                    case "InsufficientPrivileges":
                        return "Insuficient privileges";
                    case "InvalidCredentials":
                        return "Invalid credentials";
                    case "PasswordExpired":
                        return "Password expired. Contact your administrator";
                    case "UserAccountDisabledOrLocked":
                        return "User account disabled or locked. Contact your administrator";
                    default:
                        // Unknown logon results are returned unchanged as their raw text.
                        return logonResult;
                }
            }

            public string Extract(HttpStatusCode code)
            {
                switch (code)
                {
                    case HttpStatusCode.OK:
                        return "Success";
                    case HttpStatusCode.RequestTimeout:
                    case HttpStatusCode.GatewayTimeout:
                        return "Server not responding in time";
                    case HttpStatusCode.Unauthorized:
                        return "Invalid credentials";
                    case HttpStatusCode.Forbidden:
                        return "Access restricted";
                    case HttpStatusCode.ServiceUnavailable:
                        return "Service unavailable";
                    case HttpStatusCode.InternalServerError:
                        return "Unknown server error";
                    case HttpStatusCode.NotFound:
                        return "Server reachable but mobile server not available";
                }
                // Unlisted codes fall back to the enum name; for example, HttpStatusCode.Conflict
                // gives "Conflict".
                return code.ToString();                
            }

            public string Extract(WebExceptionStatus code)
            {
                switch (code)
                {
                    case WebExceptionStatus.Success:
                        return "Success";
                    case WebExceptionStatus.Timeout:
                        return "Server not responding in time";
                    case WebExceptionStatus.TrustFailure:
                        return "Server not trusted";
                    case WebExceptionStatus.NameResolutionFailure:
                    case WebExceptionStatus.ConnectFailure:
                        return "Host unreachable";
                    case WebExceptionStatus.ConnectionClosed:
                        return "Connection closed";
                    case WebExceptionStatus.RequestCanceled:
                        return "Request cancelled";
                    case WebExceptionStatus.ReceiveFailure:
                        // These four cases leave the switch and fall back to the enum name, the
                        // same as unlisted codes; for example, ReceiveFailure gives
                        // "ReceiveFailure".
                        break;
                    case WebExceptionStatus.SendFailure:
                        break;
                    case WebExceptionStatus.PipelineFailure:
                        break;
                    case WebExceptionStatus.ProtocolError:
                        break;
                }
                return code.ToString();
            }
        }
    }
}
