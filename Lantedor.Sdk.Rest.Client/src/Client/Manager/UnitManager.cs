/*
 * Enrolls an access control unit through EntityManager's enrollaccesscontrolunit transaction, with
 * the manager set up on the v2/entities/Units path. The caller fills an EnrollAccessControlUnit,
 * whose properties read and write named entries in the FieldObject store. Its ToJson output
 * becomes the request body as is. The response is handed back unchanged, so the caller must judge
 * success from its status.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Manager
{
    public class UnitManager : EntityManager, IUnitManager
    {
        public UnitManager() : base("v2/entities/Units") { }

        /// <summary>
        /// value must not be null. ToJson is called on it before any request starts, so a null
        /// argument throws NullReferenceException synchronously from this method rather than from
        /// the returned task.
        /// </summary>
        public Task<IRestResponse> EnrollAccessControlUnitAsync(IEnrollAccessControlUnit value,
            CancellationToken? token = null)
        {

            Func<IRestResponse, Task<IRestResponse>> responseFunc = response =>
            {
                return Task.FromResult(response);
            };

            return ExecuteRequestTransactionAsync("enrollaccesscontrolunit",
                "POST", value.ToJson(), responseFunc, token);
        }

        /// <summary>
        /// Request body for enrollment; each property maps to the store field whose name appears in
        /// its Field attribute.
        /// </summary>
        public class EnrollAccessControlUnit : FieldObject, IEnrollAccessControlUnit, IFieldObject
        {

            /// <summary>
            /// Gets or sets ID of Unit role.
            /// </summary>
            [Field("Role")]
            public Guid Role
            {

                get
                {
                    return GetField<Guid>("Role");
                }

                set
                {
                    SetField(value, "Role");
                }
            }

            /// <summary>
            /// Gets or sets extension ID of Unit.
            /// </summary>
            [Field("ExtensionId")]
            public Guid ExtensionId
            {

                get
                {
                    return GetField<Guid>("ExtensionId");
                }

                set
                {
                    SetField(value, "ExtensionId");
                }
            }

            /// <summary>
            /// Gets or sets address of Unit.
            /// </summary>
            [Field("Address")]
            public string Address
            {

                get
                {
                    return GetField("Address");
                }

                set
                {
                    SetField(value, "Address");
                }
            }

            /// <summary>
            /// Gets or sets username used to connect to unit.
            /// </summary>
            [Field("Username")]
            public string Username
            {

                get
                {
                    return GetField("Username");
                }

                set
                {
                    SetField(value, "Username");
                }
            }

            /// <summary>
            /// Gets or sets password used to connect to unit.
            /// </summary>
            [Field("Password")]
            public string Password
            {

                // Kept as a plain string in the field store; this class applies no transformation
                // to it on read or write.
                get
                {
                    return GetField("Password");
                }

                set
                {
                    SetField(value, "Password");
                }
            }

            /// <summary>
            /// Gets or sets indicator of secure communication mode.
            /// </summary>
            [Field("SecureMode")]
            public bool? SecureMode
            {

                get
                {
                    // Nullable, so the field can hold three states, true, false or null, although
                    // InitializeAllFields starts it at false.
                    return GetField<bool?>("SecureMode");
                }

                set
                {
                    SetField(value, "SecureMode");
                }
            }

            /// <summary>
            /// Gets or sets the translated host IP.
            /// </summary>
            [Field("TranslatedHostIP")]
            public string TranslatedHostIP
            {

                get
                {
                    return GetField("TranslatedHostIP");
                }

                set
                {
                    SetField(value, "TranslatedHostIP");
                }
            }

            /// <inheritdoc />
            public override void InitializeAllFields()
            {
                // Seeds all seven fields. SecureMode starts at false rather than null, and the
                // four string fields start as strings rather than null.
                SetField("Role", Guid.Empty);
                SetField("ExtensionId", Guid.Empty);
                SetField("Address", string.Empty);
                SetField("Username", string.Empty);
                SetField("Password", string.Empty);
                SetField("SecureMode", false);
                SetField("TranslatedHostIP", string.Empty);
            }
        }
    }
}
