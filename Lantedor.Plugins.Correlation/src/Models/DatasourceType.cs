/*
 * Marks a datasource as local or proxied; default zero is Local.
 */
namespace Lantedor.Plugins.Correlation.Models
{
    public enum DatasourceType
    {
        Local = 0,
        Proxied = 1
    }
}
