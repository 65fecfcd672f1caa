/*
 * Adds no constants; it reaches only what UnitEntityFields offers.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class IntrusionUnitManagerFields : UnitEntityFields
    {
    }
}
