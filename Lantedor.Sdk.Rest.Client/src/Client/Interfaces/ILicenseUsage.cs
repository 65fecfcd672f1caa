using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Connection;
using System.Collections.ObjectModel;
using CustomEntities = Lantedor.Sdk.Rest.Client.Client.Manager.CustomEntitiesManager;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Use of one licence item: how much of it the system uses and how much it may use.
    /// </summary>
    public interface ILicenseUsage : IFieldObject
    {
        /// <summary>
        /// Gets the license ID.
        /// <para>Field description:</para> <value>Gets the license ID.</value>
        /// </summary>
        [Field("Id")]
        String Id { get; set; }

        /// <summary>
        /// Gets the license description.
        /// <para>Field description:</para> <value>Gets the license description.</value>
        /// </summary>
        [Field("Description")]
        String Description { get; set; }

        /// <summary>
        /// Gets the license type.
        /// <para>Field description:</para> <value>Gets the license type.</value>
        /// </summary>
        [Field("Type")]
        String Type { get; set; }

        /// <summary>
        /// Gets the license value (number of entities).
        /// <para>Field description:</para> <value>Gets the license value (number of entities).</value>
        /// </summary>
        [Field("Value")]
        String Value { get; set; }

        /// <summary>
        /// Gets the current usage.
        /// <para>Field description:</para> <value>Gets the current usage.</value>
        /// </summary>
        [Field("Current")]
        int Current { get; set; }

        /// <summary>
        /// Gets the maximum value of usage.
        /// <para>Field description:</para> <value>Gets the maximum value of usage.</value>
        /// </summary>
        [Field("Max")]
        int Max { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is active.
        /// <para>Field description:</para> <value>Gets a value indicating whether this instance is active.</value>
        /// </summary>
        [Field("Active")]
        Boolean Active { get; set; }
    }
}
