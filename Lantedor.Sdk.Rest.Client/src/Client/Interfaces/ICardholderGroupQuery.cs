/*
 * Entity query over cardholder groups with two optional boolean filters.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICardholderGroupQuery : IEntityQuery
    {
        bool? CanEscort { get; set; }
        bool? VisitorGroupsOnly { get; set; }
    }
} // namespace
