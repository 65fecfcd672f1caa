/*
 * Adds no constants; every name it offers comes from EntityFields.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class AlarmManagerFields : EntityFields
    {
    }
}
