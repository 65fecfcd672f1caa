namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Query on root entities that can be limited to groups.
    /// </summary>
    public interface IGroupRootEntitiesQuery : IRootEntitiesQuery
    {
        /// <summary>
        /// return only group type even if some query/filter matches an other type.
        /// if this flag is true and no 'guid' or 'name' is specified then you will get all groups.
        /// if not set and true types == new [] { "list of type" }  i.e typically areas or partitions then this behavior would be desabled
        /// </summary>
        bool? ReturnOnlyGroups { get; set; }
    }
}
