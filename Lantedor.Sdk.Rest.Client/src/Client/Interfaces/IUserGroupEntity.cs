namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

using System.ComponentModel;
using System.Collections.ObjectModel;
using Lantedor.Sdk.Rest.Client.Attributes;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Helpers;

/// <summary>
/// Contract for a user group entity. ExternalUniqueId and ExternalUniqueIdProvider together
/// identify the group in an external identity provider, so set both or neither. GetMembersAsync
/// returns direct members, while GetMembersRecursiveAsync also follows nested groups, so the
/// recursive result can be much larger.
/// </summary>
public interface IUserGroupEntity : IPrivilegedEntity, IEntity, IRestObject, IFieldObject, INotifyPropertyChanged, System.IDisposable
{
    #region Properties
    /// <summary>
    /// Gets or sets the unique ID of this user group in the external identity provider.
    /// </summary>
    [Field("ExternalUniqueId")]
    [FieldValidFlags(ValidFlags.Summary)]
    string ExternalUniqueId { get; set; }

    /// <summary>
    /// Gets or sets the unique name of the external identity provider corresponding to this user group.
    /// </summary>
    [Field("ExternalUniqueIdProvider")]
    [FieldValidFlags(ValidFlags.Summary)]
    string ExternalUniqueIdProvider { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to ignore PTZ capabilities when creating an archive transfer.
    /// </summary>
    [Field("SkipPtzEvaluation")]
    [FieldValidFlags(ValidFlags.LogIncident)]
    bool SkipPtzEvaluation { get; set; }

    #endregion

    #region Methods
    /// <summary>
    /// 	Gets the members of this user group.
    /// </summary>
    /// <param name="query">The query to filter the result</param>
    Task<ObservableCollection<IEntity>> GetMembersAsync(IQueryFilter query = null);

    /// <summary>
    /// 	Gets the recursive members of this user group.
    /// </summary>
    /// <param name="query">The query to filter the result</param>
    Task<ObservableCollection<IEntity>> GetMembersRecursiveAsync(IQueryFilter query = null);
    #endregion
}
