/*
 * Timeline model for a bookmark event, drawn in a fixed yellow at display priority 3, above motion
 * and sequence events.
 */
using System;
using Lantedor.Mobile.Video.Data;
using Microsoft.Maui.Graphics;
using OgcColor = Microsoft.Maui.Graphics.Color;
using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Mobile.Video.Data.TimelineEvents
{
    public class BookmarkEventModel : TimelineEventModelBase
    {
        public override OgcColor Color => OgcColor.FromRgb(244, 216, 77);

        public override int DisplayPriority => 3;

        public BookmarkEventModel(IBookmarkEvent bookmarkEvent)
            : base(bookmarkEvent)
        {
            // Widens the bookmark by 5 seconds on each side. Duration keeps the base value, so
            // EndTime minus StartTime becomes Duration plus 10 seconds.
            StartTime -= TimeSpan.FromSeconds(5);
            EndTime += TimeSpan.FromSeconds(5);
            Details = bookmarkEvent.Details;
        }

        public override bool Equals(ITimelineEventModel otherModel)
        {
            if (!(otherModel is BookmarkEventModel))
            {
                return false;
            }

            return base.Equals(otherModel);
        }
    }
}
