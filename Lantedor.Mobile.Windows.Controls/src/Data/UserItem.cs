/*
 * Wraps a user entity whose DisplayName joins the first and last names; User throws
 * InvalidOperationException for entities that aren't an IUserEntity.
 */
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("Users")]
public class UserItem : EntityItem
{
    private string _displayName;
    public IUserEntity User => (Entity as IUserEntity) ?? throw new InvalidOperationException($"Entity must be of type {nameof(IUserEntity)}");

    /// <summary>
    /// Computed on first read and cached. With both names null the text is a single space, which is
    /// passed to ReplaceIfNullOrWhiteSpace together with the STR_UNKNOWN string.
    /// </summary>
    public override string DisplayName => 
        _displayName ?? (_displayName = $"{User.FirstName} {User.LastName}".ReplaceIfNullOrWhiteSpace(ResourcesProviderService.GetString("STR_UNKNOWN")));

    public UserItem(IEntity entity) : base(entity)
    {
    }
}
