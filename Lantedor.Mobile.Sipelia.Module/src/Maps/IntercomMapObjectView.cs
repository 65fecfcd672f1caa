/*
 * Pin view for an intercom map object: the base view is built from the map service and the object,
 * then the pin gets a wall-intercom glyph from the buffered image provider and a medium purple
 * tint.
 */
using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Sipelia.Maps;

public class IntercomMapObjectView : EntityMapObjectViewBase<IntercomMapObject>
{
    private readonly Color _sipeliaColor;
    private readonly string _intercomIconPath;
    
    public IntercomMapObjectView(
        IMapService mapService,
        IntercomMapObject intercomMapObject) : base(mapService, intercomMapObject)
    {
        _sipeliaColor = Colors.MediumPurple;
        _intercomIconPath = "pins/wall_intercom_glyph.png";
        
        Icon = BufferedImageProvider.GetBufferedImage(_intercomIconPath);
        TintColor = _sipeliaColor;
    }
}
