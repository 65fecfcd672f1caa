/*
 * A role entity type that adds no members to IRoleEntity.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IPointOfSaleRoleEntity : IRoleEntity
    {
    }
}
