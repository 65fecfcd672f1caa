/*
 * Exposes a directory-authentication REST resource under the route "v2/DirectoryAuth". Callers use
 * it to fetch provider settings for one role, server and application type, or to list the web
 * login providers. Both request methods send a GET through ExecuteRequestAsync and convert the
 * response into a nested field-backed type, AuthInfo or WebAuthInfo. The properties of those types
 * read and write fields named after themselves.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    public class DirectoryAuth : RestObject
    {
        /// <summary>
        /// The route is fixed for every instance, and the methods below pass only a suffix or query
        /// string, so they depend on this value.
        /// </summary>
        public DirectoryAuth() : base("v2/DirectoryAuth")
        {

        }

        /// <summary>
        /// Plain fetching of the resource is switched off; data comes only through the request
        /// methods below.
        /// </summary>
        public override bool CanGet => false;

        /// <summary>
        /// Unlike CanGet, relation-style requests stay enabled for this resource.
        /// </summary>
        public override bool CanExecuteRelations => true;

        #region Methods
        /// <summary>
        /// Strings are inserted as given, so a null roleTag ends the query with "&amp;Tag=". Each
        /// Guid is written in its default form of 32 hex digits grouped 8-4-4-4-12.
        /// </summary>
        public async Task<AuthInfo> GetProviderInfoAsync(string providerId, string applicationType, Guid roleGuid, Guid serverGuid, string roleTag)
        {
            var response = await ExecuteRequestAsync($"?Provider={providerId}&AppType={applicationType}&Role={roleGuid}&Server={serverGuid}&Tag={roleTag}", "GET");

            return response.Get<AuthInfo>();
        }
        /// <summary>
        /// Requests the "discovery" sub-path and returns every listed web provider as a
        /// WebAuthInfo.
        /// </summary>
        public async Task<List<WebAuthInfo>> GetDiscoveryAsync()
        {
            var response = await ExecuteRequestAsync("discovery", "GET");

            return response.Get<List<WebAuthInfo>>();
        }

        /// <summary>
        /// Result type of GetProviderInfoAsync. Each property stores its value under a field named
        /// after the property, so renaming a property changes which response field it maps to.
        /// </summary>
        public class AuthInfo : FieldObject
        {
            public AuthInfo()
            { }

            public string Authority
            {
                get
                {
                    return GetField(nameof(Authority));
                }
                set
                {
                    SetField(nameof(Authority), value);
                }
            }
            public string ClientId
            {
                get
                {
                    return GetField(nameof(ClientId));
                }
                set
                {
                    SetField(nameof(ClientId), value);
                }
            }
            public string ClientSecret
            {
                get
                {
                    return GetField(nameof(ClientSecret));
                }
                set
                {
                    SetField(nameof(ClientSecret), value);
                }
            }
            public string Scope { get => GetField(nameof(Scope)); set => SetField(nameof(Scope), value); }
        }

        /// <summary>
        /// One entry of the discovery list; DisplayName and Id follow the same naming rule as
        /// AuthInfo.
        /// </summary>
        public class WebAuthInfo : FieldObject
        {
            public WebAuthInfo()
            { }

            public string DisplayName 
            {
                get
                {
                    return GetField(nameof(DisplayName));
                }
                set
                {
                    SetField(nameof(DisplayName), value);
                }
            }


            public string Id
            {
                get
                {
                    return GetField(nameof(Id));
                }
                set
                {
                    SetField(nameof(Id), value);
                }
            }
        }
        #endregion

    }
}
