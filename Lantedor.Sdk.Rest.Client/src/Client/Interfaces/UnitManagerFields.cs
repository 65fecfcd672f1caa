/*
 * Declares no members, so it exposes only what UnitEntityFields provides to callers.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{

    public class UnitManagerFields : UnitEntityFields
    {

    }
}
