/*
 * Field object holding a name, principal id, public key, a certificate thumbprint list and a
 * server address list with one port.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System.Collections.Generic;

    public interface IStation : IFieldObject
    {
        IList<string> CertificateThumbprints { get; set; }

        string Name { get; set; }

        int PrincipalId { get; set; }

        string PublicKey { get; set; }

        IList<string> ServerIPAddresses { get; set; }

        /// <summary>
        /// As a ushort the port spans 0 to 65535, so no negative or larger value can be stored.
        /// </summary>
        ushort ServerPort { get; set; }
    }
}
