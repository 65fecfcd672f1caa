using System.Text;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Contract of <see cref="CredentialRootEntitiesQuery"/>.
    /// </summary>
    public interface ICredentialRootEntitiesQuery : IRootEntitiesQuery
    {
    }
}
