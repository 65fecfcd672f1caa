/*
 * Group root entities query adding an optional CanEscort filter.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICardholderRootEntitiesQuery : IGroupRootEntitiesQuery
    {
        bool? CanEscort { get; set; }
    }
} // namespace
