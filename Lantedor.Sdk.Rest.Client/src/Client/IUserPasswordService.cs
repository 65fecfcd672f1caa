using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client
{
    /// <summary>
    /// Used before logon, when the account's password has expired, so the server url is passed in
    /// on each call.
    /// </summary>
    public interface IUserPasswordService
    {
        /// <summary>
        /// Change the password of an expired account
        /// </summary>
        /// <param name="url">The url of the server</param>
        /// <param name="username">username of the account</param>
        /// <param name="oldpassword">expired password of the account</param>
        /// <param name="newpassword">new password to set</param>
        /// <param name="cancelToken">Not yet supported</param>
        /// <returns></returns>
        Task<IRestResponse> ChangeExpiredPasswordAsync(string url, string username, string oldpassword, string newpassword, CancellationToken? cancelToken);
    }
}
