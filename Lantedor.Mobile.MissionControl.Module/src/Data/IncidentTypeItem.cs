using Lantedor.Mobile.MissionControl.Models;

namespace Lantedor.Mobile.MissionControl.Data;

/// <summary>
/// Utility class for holding an incidentType with known display properties
/// </summary>
public class IncidentTypeItem : IComparable
{
    /// <summary>
    /// To determine whether this category is the root, or "All incidents" category.
    /// </summary>
    public static readonly Guid RootCategoryId = new Guid("5db91c17-5453-4b99-bd35-c920b7427447");

    /// <summary>
    /// The UUID of the contained IncidentType
    /// </summary>
    public Guid Id { get; }

    /// <summary>
    /// The name of the contained IncidentType
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// The icon of the contained IncidentType
    /// </summary>
    public Icon Icon { get; }

    /// <summary>
    /// Whether or not this instance should be treated as a selectable Category
    /// </summary>
    public bool IsCategory { get; }

    /// <summary>
    /// The UUID of the parent Category, if any
    /// </summary>
    public Guid? ParentId { get; }

    /// <summary>
    /// The reference to the parent Category, if any
    /// </summary>
    public IncidentTypeItem Parent { get; set; }

    /// <summary>
    /// Array of child types or categories.
    /// </summary>
    public IList<IncidentTypeItem> Children { get; set; } = new List<IncidentTypeItem>();

    /// <summary>
    /// Specifies whether the current category is the root category.
    /// </summary>
    public bool IsRoot => Id == RootCategoryId;

    /// <summary>
    /// Constructor that accepts an incident type
    /// </summary>
    /// <param name="id">The incident type ID.</param>
    /// <param name="name">The incident type name.</param>
    /// <param name="icon">The icon of the incident type.</param>  
    /// <param name="parentId">The parent ID of the incident type in the category tree.</param>   
    /// <param name="isCategory">Whether this incident type is a category or not.</param>  
    public IncidentTypeItem(Guid id, string name, Icon icon, Guid? parentId, bool isCategory)
    {
        Id = id;
        Name = name;
        Icon = icon;
        ParentId = parentId;
        IsCategory = isCategory;
    }

    /// <summary>
    /// Constructor that accepts an incident type
    /// </summary>
    /// <param name="id">The incident type ID.</param>
    /// <param name="name">The incident type name.</param>
    /// <param name="icon">The icon of the incident type.</param>
    /// <param name="parentId">The parent ID of the incident type in the category tree.</param>
    /// <param name="isCategory">Whether this incident type is a category or not.</param>
    /// <param name="children">The list of incident type children in the incident type tree.</param>
    public IncidentTypeItem(Guid id, string name, Icon icon, Guid? parentId, bool isCategory, IList<IncidentTypeItem> children) : this(id, name, icon, parentId, isCategory)
    {
        Children = children;
    }

    /// <summary>
    /// Implements the IComparable interface to sort in the category -> name order
    /// </summary>
    /// <param name="obj">The object being compared</param>
    /// <returns>An int indicating if the parameter object or this object should preceed each other</returns>
    public int CompareTo(object obj)
    {
        // Casting throws when obj is not an IncidentTypeItem, and a null obj throws when its
        // members are read.
        var other = (IncidentTypeItem)obj;
        // Categories sort before plain types; within each group the names sort by invariant
        // culture, so "Fire" comes before "Flood" and a category "Zone" still precedes a type
        // "Alarm".
        if (IsCategory && !other.IsCategory)
        {
            return -1;
        }
        else if (!IsCategory && other.IsCategory)
        {
            return 1;
        }
        // Items with the same kind and the same Name compare as 0, so their relative order after
        // sorting is not fixed.
        return string.Compare(Name, other.Name, StringComparison.InvariantCulture);
    }
}
