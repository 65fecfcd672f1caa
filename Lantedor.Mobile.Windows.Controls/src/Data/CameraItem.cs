/*
 * Wraps a camera entity as an item that can be favorited and reports camera support.
 */
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("Cameras")]
public class CameraItem : EntityItem
{
    public override bool CanFavorite => true;
    public override bool SupportsCameras => true;

    public ICameraEntity? Camera => Entity as ICameraEntity;

    /// <summary>
    /// Takes an ICameraEntity rather than any entity, so only cameras can be passed in.
    /// </summary>
    public CameraItem(ICameraEntity camera) : base(camera)
    {
    }
}
