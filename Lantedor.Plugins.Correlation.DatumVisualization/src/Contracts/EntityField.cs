/*
 * Selects which text of an entity to read: its name or its description.
 */
namespace Lantedor.Plugins.Correlation.DatumVisualization.Contracts
{
    public enum EntityField
    {
        Name,
        Description
    }
}
