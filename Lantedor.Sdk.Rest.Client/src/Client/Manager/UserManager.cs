using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using Lantedor.Sdk.Rest.Client.Attributes;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Connection;
using System.Net;
using Newtonsoft.Json;

namespace Lantedor.Sdk.Rest.Client.Client.Manager
{
    /// <summary>
    /// The manager for User entities.
    /// </summary>
    public class UserManager : EntityManager, IUserManager
    {
        /// <summary>
        /// Constructor with a base URI
        /// </summary>
        public UserManager()
            : base("v2/entities/Users")
        {
        }

        /// <summary>
        /// Gets information about the currently connected user.
        /// </summary>
        /// <returns>The user information</returns>
        public Task<ICurrentUserInfo> GetCurrentUserInfoAsync()
        {
            // Reads the "currentuserinfo" relation as the connected user; the delegated variants
            // below post to the same relation instead.
            return GetDataRelationAsync<CurrentUserInfo, ICurrentUserInfo>("currentuserinfo");
        }
        
        /// <summary>
        /// This overload use the eAuthentication claim sent by the client to authenticate the specified user, allowing the 
        /// current user to retrieve user info about the user from SecurityCenter.
        /// </summary>
        public Task<ICurrentUserInfo> DelegatedUserInfoAsync(String authentification, String deviceCookie = null, CancellationToken? token = null)
        {
            // Only 200 OK and 201 Created are taken as success; any other status raises
            // RestResponseException carrying the response, so callers never get a half-filled user
            // info.
            Func<IRestResponse, Task<ICurrentUserInfo>> handle = delegate(IRestResponse response)
            {
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {
                    CurrentUserInfo entity = new CurrentUserInfo();
                    // Fields are loaded from the response body into a fresh instance, so nothing
                    // from an earlier call carries over.
                    entity.LoadFields(response.Get());
                    return Task.FromResult(entity as ICurrentUserInfo);
                }
                throw new RestResponseException(response);
            };


            // The body is built as a field object so it is serialized the same way as entity
            // fields. DeviceCookie is set even when it is null, so the key is always sent.
            FieldObject parameter = new FieldObject();
            parameter.SetField("Authentification", authentification);
            parameter.SetField("DeviceCookie", deviceCookie);
            // Posting to "currentuserinfo" asks the server for the user named by the claim, not
            // the caller; the handler above decides success or failure.
            return this.ExecuteRequestTransactionAsync("currentuserinfo", "POST", parameter.ToJson(), handle, token);
        }

        /// <summary>
        /// This method triggers a hot action. Current user must be logged in to be able to execute a hot action.
        /// Hot actions are set of pre-defined commands that work together to do a certain task. Commands differ between video units and are usually only applicable to video. 
        /// </summary>
        /// <param name="id">The Id of the hot action to be executed.</param>
        public Task<IRestResponse> ExecuteHotActionAsync(Guid id, CancellationToken? token = null)
        {
            Func<IRestResponse, Task<IRestResponse>> handle = delegate(IRestResponse response)
            {
                // The raw response is passed back unchanged, so checking the status is left to the
                // caller; no status raises an exception here.
                return Task.FromResult(response);
            };

            FieldObject parameter = new FieldObject();
            parameter.SetField("Id", id);
            return this.ExecuteRequestTransactionAsync("executehotaction", "POST", parameter.ToJson(), handle, token);
        }

        /// <summary>
        /// This overload use the eAuthentication claim sent by the client to authenticate the specified user, allowing the 
        /// current user to retrieve user info about the user from SecurityCenter.
        /// </summary>
        public Task<ICurrentUserInfo> DelegatedUserInfoAsyncThatThrowsRestResponse(String authentification, CancellationToken? token = null)
        {
            // Same success rule as DelegatedUserInfoAsync: only 200 or 201 are accepted, and any
            // other status throws RestResponseException.
            Func<IRestResponse, Task<ICurrentUserInfo>> handle = delegate(IRestResponse response)
            {
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {
                    CurrentUserInfo entity = new CurrentUserInfo();
                    entity.LoadFields(response.Get());
                    return Task.FromResult(entity as ICurrentUserInfo);
                }
                throw new RestResponseException(response);
            };


            // Unlike the other overload, no DeviceCookie field is set, so the body carries only
            // the claim.
            FieldObject parameter = new FieldObject();
            parameter.SetField("Authentification", authentification);
            return this.ExecuteRequestTransactionAsync("currentuserinfo", "POST", parameter.ToJson(), handle, token);
        }

        /// <summary>
        /// Information about the current user.
        /// </summary>
        public class CurrentUserInfo : FieldObject, ICurrentUserInfo
        {
            #region Properties

            /// <summary>
            /// Gets the user Guid.
            /// </summary>
            [Field("UserGuid")]
            public Guid UserGuid
            {
                get => GetField<Guid>("UserGuid");
                set => SetField(value, "UserGuid");
            }

            /// <summary>
            /// Gets a flag indicating whether the user has the administrator rights
            /// </summary>
            [Field("IsAdministrator")]
            public Boolean IsAdministrator
            {
                get => GetField<Boolean>("IsAdministrator");
                set => SetField(value, "IsAdministrator");
            }

            /// <summary>
            /// Gets the user name.
            /// </summary>
            [Field("UserName")]
            public String UserName
            {
                get => GetField("UserName");
                set => SetField(value, "UserName");
            }

            /// <summary>
            /// Gets the directory Guid.
            /// </summary>
            /// <value>
            /// The directory Guid.
            /// </value>
            [Field("DirectoryGuid")]
            public Guid DirectoryGuid
            {
                get => GetField<Guid>("DirectoryGuid");
                set => SetField(value, "DirectoryGuid");
            }
            #endregion

            /// <summary>
            /// Initialize all fields to a default value.
            /// </summary>
            public override void InitializeAllFields()
            {
                // Defaults are an empty Guid, false, and an empty name, so an unloaded instance
                // never reports administrator rights.
                SetField("UserGuid", Guid.Empty);
                SetField("IsAdministrator", false);
                SetField("UserName", string.Empty);
                SetField("DirectoryGuid", Guid.Empty);
            }
        }
    }
}
