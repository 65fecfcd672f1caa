/*
 * Draws a patroller map object with the patroller glyph as its pin icon. It calls
 * RaiseUpdatedEvent each time the object raises Invalidated, so PatrollerMapObject.Invalidate
 * refreshes the view.
 */
using System;
using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.AutoVu.Maps
{
    /// <summary>
    /// Defines the view of a <see cref="PatrollerMapObject"/>
    /// </summary>
    public sealed class PatrollerMapObjectView : EntityMapObjectViewBase<PatrollerMapObject>
    {
        public PatrollerMapObjectView(IMapService mapService, PatrollerMapObject mapObject)
            : base(mapService, mapObject)
        {
            Icon = BufferedImageProvider.GetBufferedImage("pins/patroller_glyph.png");
            mapObject.Invalidated += OnMapObjectInvalidated;
        }

        private void OnMapObjectInvalidated(object sender, EventArgs e)
        {
            RaiseUpdatedEvent();
        }
    }
}
