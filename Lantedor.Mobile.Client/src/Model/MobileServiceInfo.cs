using Lantedor.Sdk.Rest.Client.Client.Model;
using System;

namespace Lantedor.Mobile.Client.Model
{
    public class MobileServiceInfo : RestServiceInfo
    {
        /// <summary>
        /// Mobile server's version using semantic versioning
        /// </summary>
        public Version MobileVersion
        {
            get
            {
                // new Version throws if the field is missing or not in a major.minor form, so this
                // getter can throw.
                var version = GetField("MobileVersion");
                return new Version(version);
            }
        }

        /// <summary>
        /// The application ID assigned to the Mobile app.
        /// </summary>
        public Guid MobileApplicationId
        {
            get
            {
                return GetField<Guid>("MobileApplicationId");
            }
        }

        /// <summary>
        /// The ID of the mobile server role.
        /// </summary>
        public Guid MobileRoleId
        {
            get
            {
                return GetField<Guid>("MobileRoleId");
            }
        }

        /// <summary>
        /// For 1:N servers, the guid of the server on which the api request is handled
        /// </summary>
        public Guid MobileServerId
        {
            get
            {
                return GetField<Guid>("MobileServerId");
            }
        }

        /// <summary>
        /// Returns the URL to the main proxy or null if not in that case
        /// </summary>
        public string MobileMainProxyUrl
        {
            get
            {
                return GetField("MobileMainProxyUrl");
            }
        }

        /// <summary>
        /// Returns the URL to the local REST endpoint when main proxy is available or null if not in that case
        /// </summary>
        public string MobileLocalRestUrl
        {
            get
            {
                return GetField("MobileLocalRestUrl");
            }
        }
    }
}
