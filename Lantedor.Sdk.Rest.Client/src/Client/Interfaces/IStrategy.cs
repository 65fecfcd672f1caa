/*
 * Field object of network card and address settings in which the flags and numbers are nullable.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Helpers;

    public interface IStrategy : IFieldObject
    {
        string NetworkCardMac { get; set; }

        /// <summary>
        /// A nullable bool has a third state, null, beside true and false; the int? fields below
        /// work the same way.
        /// </summary>
        bool? ExportTricklingEnabled { get; set; }

        bool? LiveEnabled { get; set; }

        bool? PlaybackEnabled { get; set; }

        int? Priority { get; set; }

        int? NetworkCardRtpPort { get; set; }

        int? NetworkCardRtspPort { get; set; }

        string PublicAddresses { get; set; }

        string NetworkCardIPAddress { get; set; }
    }
}
