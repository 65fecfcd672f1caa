/*
 * Names four network transports as identifier-equal string constants, None and three transport
 * names, and lists them in Values in declaration order.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class NetworkTransport {
    public static List<string> Values { get; private set; } = new List<string> { 
            None,
            UnicastTcp,
            UnicastUdp,
            Multicast,
    };

    public const string None = "None";
    public const string UnicastTcp = "UnicastTcp";
    public const string UnicastUdp = "UnicastUdp";
    public const string Multicast = "Multicast";
}
