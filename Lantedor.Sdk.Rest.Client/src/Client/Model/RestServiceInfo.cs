/*
 * Exposes the server's service details as typed views over fields loaded from JSON, with requests
 * rooted at "v2".
 */
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    public class RestServiceInfo : RestObject
    {
        /// <summary>
        /// The Version constructor parses the field text on each read and throws if it is not a
        /// valid version string.
        /// </summary>
        public Version RestVersion => new (GetField("RestVersion"));
        public string SecurityCenterStreamingVersion => GetField("SecurityCenterStreamingVersion");
        public Version SecurityCenterVersion => new (GetField("SecurityCenterVersion"));
        public string ApplicationPath => GetField("ApplicationPath");
        public int HttpPort => GetField<int>("HttpPort");
        public int HttpsPort => GetField<int>("HttpsPort"); 
        public bool SslEnabled => GetField<bool>("SslEnabled"); 
        public float CpuAverage => GetField<float>("CpuAverage");

        /// <summary>
        /// Without a "SignalR" field, this builds the client's REST server URL plus "/SignalR", so
        /// Client must already be set by Load.
        /// </summary>
        public string SignalRUri => HasField("SignalR") ? GetField("SignalR") : $"{Client.Rest.RestServerUrl}/SignalR";
        public Guid DirectoryGuid => GetField<Guid>("DirectoryGuid");
        public RestServiceInfo() : base("v2")
        {
        }
    }
}
