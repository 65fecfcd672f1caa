namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Common contract of the managers: each one is a REST object bound to a fixed entity
    /// endpoint and only sends named requests to it.
    /// </summary>
    public interface IEntityManager : IRestObject
    {
    }
}
