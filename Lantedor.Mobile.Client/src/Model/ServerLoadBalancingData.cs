using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Mobile.Client.Model
{
    public class ServerLoadBalancingData
    {
        //Server's friendly name
        public string Name { get; set; }

        //Server's Guid
        public Guid Id { get; set; }

        //True if balancing is supported and configured; false otherwise
        public bool IsLoadBalancedServer { get; set; }

        //URIs of the balanced servers on which the given server push notification are sent if currently unavailable
        public List<string> Addresses { get; set; } = new List<string>();


        //Parses the response from the server to get the relevant information that is returned.
        public static ServerLoadBalancingData FromJToken(JToken token)
        {
            var info = new ServerLoadBalancingData()
            {
                Name = token.SelectStringToken("Name"),
                Id = token.SelectGuidToken("Id").Value
            };
            // Assumes Addresses is present; each entry is added as its raw token text.
            foreach (JToken urlToken in token.SelectJArrayToken("Addresses"))
            {
                info.Addresses.Add(urlToken.ToString());
            }
            return info;
        }
    }
}
