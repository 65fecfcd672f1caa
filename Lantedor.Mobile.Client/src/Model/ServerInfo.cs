using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Mobile.Client.Model
{
    //ServerInfo is used in the all the responses that are returned by the server.
    public class ServerInfo
    {
        //Load is a number that tells about how busy is the server.
        public int Load { get; }

        //CertificateThumbprint the app should use to add the server's certificate as an exception to not show invalid certificate issues to the user.
        public string CertificateThumbprint { get; }

        public ServerInfo(int load, string certificateThumbprint)
        {
            Load = load;
            CertificateThumbprint = certificateThumbprint;
        }

        //Parses the response from the server to get the relevant information that is returned.
        public static ServerInfo FromResponse(IRestResponse response)
        {
            var jObjectResponse = response.Get();
            // A missing load is treated as almost the maximum int, so a server that does not
            // report load sorts as busiest without reaching int.MaxValue.
            var load = jObjectResponse.SelectIntToken("Load") ?? int.MaxValue - 1;
            // Null when the server sends no thumbprint.
            var certificateThumbprint = jObjectResponse.SelectStringToken("CertificateThumbprint");
            return new ServerInfo(load, certificateThumbprint);
        }
    }
}
