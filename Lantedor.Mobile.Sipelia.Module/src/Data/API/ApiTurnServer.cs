/*
 * Holds one TURN server's address, username and credential as a record set through its
 * constructor.
 */
#nullable enable

using Lantedor.Mobile.Core.Helpers;

namespace Lantedor.Mobile.Sipelia.Data.API
{
    public sealed record ApiTurnServer
    {
        public ApiTurnServer(string ServerUrl, string Username, string Credential)
        {
            this.ServerUrl = ServerUrl;
            this.Username = Username;
            this.Credential = Credential;
        }

        public string ServerUrl { get; init; }
        public string Username { get; init; }
        public string Credential { get; init; }

        /// <summary>
        /// Replaces the record's generated text, which would list Credential too; only the URL and
        /// username are printed.
        /// </summary>
        public override string ToString()
        {
            return $"Server Url : {ServerUrl}, Username : {Username}";
        }
    }
}
