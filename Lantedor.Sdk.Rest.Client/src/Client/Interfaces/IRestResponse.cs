using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Rest response interface
    /// </summary>
    public interface IRestResponse
    {
        /// <summary>
        /// Rest response body part obtained from the Api
        /// </summary>
        string Body { get; set; }

        /// <summary>
        /// Flag to denote operation cancellation
        /// </summary>
        bool Cancelled { get; set; }

        /// <summary>
        /// Rest response content length
        /// </summary>
        long ContentLength { get; set; }

        /// <summary>
        /// Rest response content type
        /// </summary>
        string ContentType { get; set; }

        /// <summary>
        /// Rest response headers part obtained from the Api
        /// </summary>
        WebHeaderCollection Headers { get; set; }

        /// <summary>
        /// Rest response's Logon result status
        ///
        /// The server has a globally unique ID.The main server and all expansion servers have the same ID.Upon
        /// successful logon, the SDK saves this ID for later use.
        ///
        /// When logging on under normal circumstances, the SDK will compare IDs obtained through different servers
        /// and deem the attempts successful if the IDs match.If the SDK has internet connectivity, it will always try to
        /// log on to the main server, because the SDK can always reach it through the web. In this case, the SDK will
        /// skip the local logon procedure and log on to one of the expansion servers instead.In this case, if the ID of
        /// the local logon (expansion) matches with the ID of the remote logon (main), the SDK will deem the logon
        /// successful.
        ///
        /// However, when the expansion role in which the SDK is trying to log on is in a different region from the main
        /// role, strange things can happen.
        /// In this scenario, suppose the SDK is on a machine trying to log on to an expansion server in Region #1, and
        /// the main server is in Region #2. Because the SDK has internet connectivity, it successfully resolves the
        /// main server's public IP address and also sees it on the port that the main server uses to expose the server
        /// Web API. However, the firewall serving Region #1 drops the reverse http request, since it is coming from
        /// outside.This causes the logon to the main server to fail. The SDK will then try logging to the expansion
        /// server, but this will present a problem, because the expansion server will say that it does not know how
        /// to accept such logon in this situation.Expansion server in Region #2 will not accept logon because the user
        /// is logging with the endpoint of another region, and WAN mode logon is not enabled. Therefore, it will
        /// not accept the logon of the user, because it also does not know the region the SDK came from, because
        /// the main server is not in the picture.What this boils down to, is that, when the SDK is running in Region
        /// # 1 and is trying to connect to an expansion server in Region #1, it does not have a "way out" to log
        /// on to the main server through the web, because of a firewall.
        ///
        /// Furthermore, SDK code cannot detect this, so the SDK will then assume that because the logon failed when
        /// the SDK has internet connectivity, the SDK deems that it does not have internet connectivity.This will cause
        /// the product to go into Disconnected mode, and the logon to the main server will never happen.This will
        /// lead the user to try to log on again and again to the expansion server, because it seems like it has
        /// internet connectivity, but actually it does not.This leads to protracted location-independent logon
        /// problems in such cases.
        ///
        /// Possible results for the logon are:
        ///
        /// - success: everything is well and SDK can logon on [Connected mode]
        /// - success_backup_entity: SDK logon to a non-main server, user is defined in a backup archive
        /// - failure_endpoint_in_different_region: SDK logon to an expansion server in a different region, user is
        ///     defined in another partition that belong to the main role;
        ///     and the main router is not available
        /// - failure_wrong_directory: SDK logon to an expansion Server other than the main role, user is
        ///     defined in another partition that belong to the main role;
        ///     and the main router is available
        /// </summary>
        string LogonResult { get; set; }

        /// <summary>
        /// Rest response password constraints
        /// </summary>
        IPasswordConstraints PasswordConstraints { get; set; }

        /// <summary>
        /// Rest response status code
        /// </summary>
        HttpStatusCode StatusCode { get; set; }

        /// <summary>
        /// Rest Web exception status
        /// </summary>
        WebExceptionStatus WebExceptionStatus { get; set; }

        /// <summary>
        /// Get the response object as a JObject
        /// </summary>
        /// <returns></returns>
        JObject Get();

        /// <summary>
        /// Get the response object as a type T
        /// </summary>
        /// <typeparam name="T">The object type</typeparam>
        /// <returns></returns>
        T Get<T>();

        /// <summary>
        /// Get the response object as a JArray
        /// </summary>
        /// <returns></returns>
        JArray GetArray();

        /// <summary>
        /// Get the response object as a field of type T
        /// </summary>
        /// <typeparam name="T">The field type</typeparam>
        /// <param name="field">The field to extract from the response</param>
        /// <returns></returns>
        T GetFieldFromResponse<T>(string field);

        /// <summary>
        /// Get the response object as a List of type T
        /// </summary>
        /// <returns></returns>
        List<JObject> GetList();

        /// <summary>
        /// Get the response object as a list of field of type T
        /// </summary>
        /// <typeparam name="T">The field type</typeparam>
        /// <param name="field">The field to extract from the response</param>
        /// <returns></returns>
        List<T> GetListFieldFromResponse<T>(string field);

        /// <summary>
        /// Get the complete response as a JObject
        /// </summary>
        /// <returns></returns>
        JObject ToJson();

        /// <summary>
        /// Returns a String that represents the current Object.
        /// </summary>
        /// <returns></returns>
        string ToString();

        /// <summary>
        /// Try to get a field from the response body
        /// </summary>
        /// <typeparam name="T">The field type</typeparam>
        /// <param name="field">The field to extract from the response</param>
        /// <param name="result">The extracted field</param>
        /// <returns></returns>
        bool TryGetFieldFromResponse<T>(string field, out T result);
    }
}
