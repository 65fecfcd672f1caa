/*
 * Pairs a string key with a string value. Each is marked by a Field attribute carrying its own
 * name, like the members of other IFieldObject types.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Newtonsoft.Json.Linq;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IKeyValuePair : IFieldObject
    {
        /// <summary>
        /// Key
        /// </summary>
        [Field("Key")]
        string Key { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        [Field("Value")]
        string Value { get; set; }
    }
}
