using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interface
{
    /// <summary>
    /// A map object as the mobile server sends it, with its name.
    /// </summary>
    public interface IMobileMapObject : IMapObject
    {
        string Name { get; set; }
    }
}
