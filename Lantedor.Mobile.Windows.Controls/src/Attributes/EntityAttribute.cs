/*
 * Tags a class with the entity type string that EntityItemBuilder matches.
 */
namespace Lantedor.Mobile.Windows.Controls.Attributes;

public sealed class EntityAttribute : Attribute
{
    public string EntityType { get; set; }

    public EntityAttribute(string entityType)
    {
        EntityType = entityType;
    }
}
