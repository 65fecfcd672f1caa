using System;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    public class IPAddressHelper
    {
        /// <summary>
        /// A port of -1 leaves any port off the result. Example: "::1" with port 443 gives
        /// "[::1]:443".
        /// </summary>
        public static string GetFormattedAddress(string address, int port)
        {
            string formattedAddr = address;

            // Check if address is IPv6. If so, enclose in brackets.
            if (IPAddress.TryParse(formattedAddr, out IPAddress ip))
                if (ip.AddressFamily == AddressFamily.InterNetworkV6)
                    if (!formattedAddr.StartsWith("["))
                        formattedAddr = "[" + formattedAddr + "]";

            // Any port already in the address is removed, so the port passed in replaces it.
            formattedAddr = RemovePort(formattedAddr);
            if (port != -1)
            {
                formattedAddr = $"{formattedAddr}:{port}";
            }
            return formattedAddr;

        }

        public static string RemovePort(string address)
        {
            // Removes a trailing ":digits". Only the trailing text is cut off; earlier
            // copies of it in the address are kept.
            Regex regex = new Regex(@"((?::))(?:[0-9]+)$");
            var match = regex.Match(address);
            if (match.Success)
            {
                address = address.Substring(0, match.Index);
            }
            return address;
        }
    }
}
