/*
 * Timeline model for a motion event that carries an intensity Value. It is built either from a
 * gateway motion event or from an explicit start, duration and value, and the value sets the
 * green's opacity and takes part in equality.
 */
using System;
using Lantedor.Mobile.Video.Data;
using Microsoft.Maui.Graphics;
using OgcColor = Microsoft.Maui.Graphics.Color;
using Lantedor.Media.Gateway.Client.Interfaces;

namespace Lantedor.Mobile.Video.Data.TimelineEvents
{
    public class MotionEventModel : TimelineEventModelBase
    {
        /// <summary>
        /// Green with an alpha factor of Value / 255, e.g. Value 255 gives fully opaque
        /// and Value 0 gives fully transparent.
        /// </summary>
        public override OgcColor Color => OgcColor.FromRgb(0, 255, 0).MultiplyAlpha(Value / 255f);

        public override int DisplayPriority => 2;

        public int Value { get; }

        public MotionEventModel(IMotionEvent motionEvent)
            : base(motionEvent)
        {
            Value = motionEvent.Value;
        }

        /// <summary>
        /// Lets callers create motion segments without a gateway event; EventTime stays at its
        /// default in this path.
        /// </summary>
        public MotionEventModel(DateTime startTime, TimeSpan duration, int value)
            : base(startTime, duration)
        {
            Value = value;
        }

        /// <summary>
        /// Two motion models are equal only when their Values match and the base comparison of
        /// StartTime, Duration and Details also holds.
        /// </summary>
        public override bool Equals(ITimelineEventModel otherModel)
        {
            if (otherModel is MotionEventModel motionEvent)
            {
                if (!Value.Equals(motionEvent.Value))
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return base.Equals(otherModel);
        }
    }
}
