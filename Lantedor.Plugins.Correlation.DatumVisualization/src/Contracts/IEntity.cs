/*
 * Exposes an entity's name, its description and its icon as a Base64 string.
 */
namespace Lantedor.Plugins.Correlation.DatumVisualization.Contracts
{
    public interface IEntity
    {
        string Name { get; }
        string Description { get; }
        string Base64Icon { get; }
    }
}
