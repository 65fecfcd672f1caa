using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Manager
{
    #region RoleManager

    /// <summary>
    /// Class RoleManager.
    /// Implements the <see cref="EntityManager" />
    /// Implements the <see cref="IRoleManager" />
    /// </summary>
    /// <seealso cref="EntityManager" />
    /// <seealso cref="Interfaces.IRoleManager" />
    public class RoleManager : EntityManager, IRoleManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RoleManager"/> class.
        /// </summary>
        public RoleManager()
            : base("v2/entities/Roles")
        {
        }



        /// <summary>
        /// Class ExecuteRequest.
        /// Implements the <see cref="IExecuteRequest" />
        /// Implements the <see cref="Helpers.FieldObject" />
        /// </summary>
        /// <seealso cref="Helpers.FieldObject" />
        /// <seealso cref="Interfaces.IExecuteRequest" />
        public class ExecuteRequest : FieldObject, IExecuteRequest
        {
            #region Fields

            /// <summary>
            /// Gets or sets the RoleId.
            /// </summary>
            /// <value>The RoleId.</value>
            /// <remarks>Field can not be null.</remarks>
            [Field("RoleId")]
            public Guid? RoleId
            {
                get 
                { 
                    return GetField<Guid?>(); 
                }
                set 
                { 
                    SetField(value); 
                }
            }

            /// <summary>
            /// Gets or sets the RoleType.
            /// This field is mandatory if RoleId is not provided.
            /// </summary>
            /// <value>The RoleType.</value>
            /// <remarks>Field can not be null.</remarks>
            [Field("RoleType")]
            public Guid? RoleType
            {
                get 
                { 
                    return GetField<Guid?>(); 
                }
                set 
                { 
                    SetField(value); 
                }
            }

            /// <summary>
            /// Gets or sets the Method.
            /// </summary>
            /// <value>The Method.</value>
            /// <remarks>Field can not be null.</remarks>
            [Field("Method")]
            public string Method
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
            /// Gets or sets the Url.
            /// </summary>
            /// <value>The Url.</value>
            /// <remarks>Field can not be null.</remarks>
            [Field("Url")]
            public string Url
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
            /// Gets or sets the Content.
            /// </summary>
            /// <value>The Content.</value>
            /// <remarks>Field can be null.</remarks>
            [Field("Content")]
            public string Content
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
            /// Gets or sets the ContentType.
            /// This field is mandatory if Content is provided.
            /// </summary>
            /// <value>The ContentType.</value>
            /// <remarks>Field can be null.</remarks>
            [Field("ContentType")]
            public string ContentType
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
            /// Gets or sets the Headers.
            /// </summary>
            /// <value>The Headers.</value>
            /// <remarks>Field can be null.</remarks>
            [Field("Headers")]
            public IDictionary<string, string> Headers
            {
                get 
                { 
                    // Headers goes through the dictionary accessors rather than GetField, so it
                    // must also be initialized with SetFieldDictionary, as it is below.
                    return GetFieldDictionary<string, string>(); 
                }
                set 
                { 
                    SetFieldDictionary(value); 
                }
            }

            #endregion

            #region Methods

            /// <summary>
            /// Initializes all the fields in the <see cref="FieldObject"/>.
            /// </summary>

            public override void InitializeAllFields()
            {
                // RoleId and RoleType both start at Guid.Empty rather than null, so both keys are
                // always serialized. Whether an empty Guid counts as "not provided" is up to the
                // server.
                SetField("RoleId", Guid.Empty);
                SetField("RoleType", Guid.Empty);
                SetField("Method", string.Empty);
                SetField("Url", string.Empty);
                // Content and ContentType default to empty strings together, which keeps the
                // documented rule that ContentType is needed whenever Content is given.
                SetField("Content", string.Empty);
                SetField("ContentType", string.Empty);
                // Headers starts as an empty dictionary rather than null, so it serializes as an
                // empty object when the caller adds no headers.
                SetFieldDictionary("Headers", new Dictionary<string, string>());
            }

            #endregion
        }

        /// <summary>
        /// Command to execute call on the Security Center API Endpoint as the role being called from.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="token">A <see cref="CancellationToken" /> to observe while waiting for the task to complete.</param>
        /// <returns>The <see cref="Task" /> object representing the asynchronous operation.
        /// <br /><remarks>GWA Rest API is 5.8.2695.4125+.</remarks></returns>
        public Task<IRestResponse> ExecuteApiRequestAsync(IExecuteRequest value, CancellationToken? token = null)
        {
            var action = new Func<IRestResponse, Task<IRestResponse>>(
                (IRestResponse response) =>
                {
                    // The role-executed call's response is passed through as is. The inner API's
                    // status and content are left to the caller, and no status is checked here.
                    return Task.FromResult(response);
                });

            // The request is POSTed to "executeapirequest" under v2/entities/Roles. The inner
            // Method and Url travel only as fields in the JSON body, not as the outer HTTP verb or
            // path.
            return ExecuteRequestTransactionAsync("executeapirequest", "POST", value.ToJson(), action, token);
        }

        #endregion
    }
}
