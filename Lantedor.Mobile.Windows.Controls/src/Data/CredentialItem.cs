/*
 * Wraps a credential entity so its access status and credential type can be read; the Credential
 * cast throws InvalidOperationException when the wrapped entity is not an ICredentialEntity.
 */
namespace Lantedor.Mobile.Windows.Controls.Data;

using System;
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

[Entity("Credentials")]
public sealed class CredentialItem : EntityItem
{
    private ICredentialEntity Credential
        => Entity as ICredentialEntity ?? throw new InvalidOperationException("Entity must be of type ICredentialEntity");

    public string AccessStatus => Credential.AccessStatus;

    public string CredentialType => Credential.CredentialType;

    public CredentialItem(IEntity entity) : base(entity) { }
}
