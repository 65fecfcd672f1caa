/*
 * A role entity type with no fields or requests of its own; it registers its interface-to-class
 * pairing and forwards both constructors to RoleEntity.
 */
#nullable enable
namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    [Lantedor.Sdk.Rest.Client.Attributes.EntityType(typeof(Lantedor.Sdk.Rest.Client.Client.Interfaces.IPointOfSaleRoleEntity), typeof(PointOfSaleRoleEntity))]
    public class PointOfSaleRoleEntity : RoleEntity, Lantedor.Sdk.Rest.Client.Client.Interfaces.IPointOfSaleRoleEntity
    {
        public PointOfSaleRoleEntity() : base()
        { }
        public PointOfSaleRoleEntity(Lantedor.Sdk.Rest.Client.Client.Interfaces.IEntity? source)
            : base(source)
        { }
    }
}
