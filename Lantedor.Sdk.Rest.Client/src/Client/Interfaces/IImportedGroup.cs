using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// A group imported from a directory service.
    /// </summary>
    public interface IImportedGroup : IFieldObject
    {
        ///<inheritdoc/>
        [Field("GroupAccountGuid")]
        Guid GroupAccountGuid { get; set; }

        ///<inheritdoc/>
        [Field("GroupAccountName")]
        string GroupAccountName { get; set; }

        ///<inheritdoc/>
        [Field("SynchronizeCardholders")]
        bool? SynchronizeCardholders { get; set; }

        ///<inheritdoc/>
        [Field("SynchronizeCredentials")]
        bool? SynchronizeCredentials { get; set; }

        ///<inheritdoc/>
        [Field("SynchronizeUserGroup")]
        bool? SynchronizeUserGroup { get; set; }

        ///<inheritdoc/>
        [Field("SynchronizeUsers")]
        bool? SynchronizeUsers { get; set; }
    }
}
