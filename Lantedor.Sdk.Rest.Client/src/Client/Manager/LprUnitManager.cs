using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Manager
{
    #region LprUnitManager

    /// <summary>
    /// Class LprUnitManager.
    /// Implements the <see cref="EntityManager" />
    /// Implements the <see cref="ILprUnitManager" />
    /// </summary>
    /// <seealso cref="EntityManager" />
    /// <seealso cref="Interfaces.ILprUnitManager" />
    public class LprUnitManager : EntityManager, ILprUnitManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LprUnitManager"/> class.
        /// </summary>
        public LprUnitManager()
            : base("v2/entities/LprUnits")
        {
        }



        /// <summary>
        /// Class EnrollLprUnit.
        /// Implements the <see cref="IEnrollLprUnit" />
        /// Implements the <see cref="Helpers.FieldObject" />
        /// </summary>
        /// <seealso cref="Helpers.FieldObject" />
        /// <seealso cref="Interfaces.IEnrollLprUnit" />
        public class EnrollLprUnit : FieldObject, IEnrollLprUnit
        {
            #region Fields

            /// <summary>
            /// Gets or sets the Role.
            /// </summary>
            /// <value>The Role.</value>
            /// <remarks>Field can be null.</remarks>
            [Field("Role")]
            public Guid Role
            {
                get 
                { 
                    // The property name selects the field, so the getter and the [Field] attribute
                    // must keep using the same name.
                    return GetField<Guid>(); 
                }
                set 
                { 
                    SetField(value); 
                }
            }

            /// <summary>
            /// Gets or sets the UnitName.
            /// </summary>
            /// <value>The UnitName.</value>
            /// <remarks>Field can be null.</remarks>
            [Field("UnitName")]
            public string UnitName
            {
                get 
                { 
                    return GetField<string>(); 
                }
                set 
                { 
                    SetField(value); 
                }
            }

            /// <summary>
            /// Gets or sets the Address.
            /// </summary>
            /// <value>The Address.</value>
            /// <remarks>Field can be null.</remarks>
            [Field("Address")]
            public string Address
            {
                get 
                { 
                    return GetField<string>(); 
                }
                set 
                { 
                    SetField(value); 
                }
            }

            /// <summary>
            /// Gets or sets the Port.
            /// </summary>
            /// <value>The Port.</value>
            /// <remarks>Field can be null.</remarks>
            [Field("Port")]
            public Int32 Port
            {
                get 
                { 
                    return GetField<Int32>(); 
                }
                set 
                { 
                    SetField(value); 
                }
            }

            /// <summary>
            /// Gets or sets the Username.
            /// </summary>
            /// <value>The Username.</value>
            /// <remarks>Field can be null.</remarks>
            [Field("Username")]
            public string Username
            {
                get 
                { 
                    return GetField<string>(); 
                }
                set 
                { 
                    SetField(value); 
                }
            }

            /// <summary>
            /// Gets or sets the Password.
            /// </summary>
            /// <value>The Password.</value>
            /// <remarks>Field can be null.</remarks>
            [Field("Password")]
            public string Password
            {
                get 
                { 
                    return GetField<string>(); 
                }
                set 
                { 
                    SetField(value); 
                }
            }

            /// <summary>
            /// Gets or sets if the LPR unit is over SSH tunnel.
            /// </summary>
            /// <value>The flag whether the LPR is over SSH tunnel.</value>
            /// <remarks>Field can be null.</remarks>
            [Field("IsOverSsh")]
            public bool IsOverSsh
            {
                get 
                { 
                    return GetField<bool>(); 
                }
                set 
                { 
                    SetField(value); 
                }
            }

            /// <summary>
            /// Gets or sets the SSH port.
            /// </summary>
            /// <value>The SSH port.</value>
            /// <remarks>Field can be null.</remarks>
            [Field("SshPort")]
            public Int32 SshPort
            {
                get 
                { 
                    return GetField<Int32>(); 
                }
                set 
                { 
                    SetField(value); 
                }
            }

            /// <summary>
            /// Gets or sets the SSH username.
            /// </summary>
            /// <value>The SSH username.</value>
            /// <remarks>Field can be null.</remarks>
            [Field("SshUsername")]
            public string SshUsername
            {
                get 
                { 
                    return GetField<string>(); 
                }
                set 
                { 
                    SetField(value); 
                }
            }

            #endregion

            #region Methods

            /// <summary>
            /// Initializes all the fields in the <see cref="FieldObject"/>.
            /// </summary>

            public override void InitializeAllFields()
            {
                // Each field gets a default so the serialized request always carries every key,
                // even when the caller sets only a few of them.
                SetField("Role", Guid.Empty);
                SetField("UnitName", string.Empty);
                SetField("Address", string.Empty);
                // A port of zero is only the placeholder set here. The caller is expected to
                // supply the real unit port before enrolling.
                SetField("Port", 0);
                SetField("Username", string.Empty);
                SetField("Password", string.Empty);
                // SSH defaults to off, so SshPort and SshUsername stay at their empty defaults
                // unless the caller opts in.
                SetField("IsOverSsh", false);
                SetField("SshPort", 0);
                SetField("SshUsername", string.Empty);
            }

            #endregion
        }

        /// <summary>
        /// Command to enroll an LPR unit. On success triggers an Enrollment request to the LprUnit with the provided information. Returns the Guid of the pending enrollment if the Unit was reached. 
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="token">A <see cref="CancellationToken" /> to observe while waiting for the task to complete.</param>
        /// <returns>The <see cref="Task" /> object representing the asynchronous operation.</returns>
        /// <remarks>GWA Rest API is 5.8.3099.8479+.</remarks>
        public Task<IRestResponse> EnrollLprUnitAsync(IEnrollLprUnit value, CancellationToken? token = null)
        {
            // The response is handed back unchanged, whatever its status. The caller must inspect
            // the status code and body, including the pending enrollment Guid, because no failure
            // is turned into an exception here.
            var action = new Func<IRestResponse, Task<IRestResponse>>(
                (IRestResponse response) =>
                {
                    return Task.FromResult(response);
                });

            // The whole field set, including Password, is serialized into the POST body. The
            // request goes to the "enrolllprunit" command relative to the v2/entities/LprUnits
            // base.
            return ExecuteRequestTransactionAsync("enrolllprunit", "POST", value.ToJson(), action, token);
        }

        #endregion
    }
}
