namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Query for <see cref="ICameraEntity"/>.
    /// </summary>
    public interface ICameraQuery : IEntityQuery
    {
    }
}
