/*
 * Builds a map position update event from either a mobile application entity or a patroller. It
 * stores source identity, event type, a UTC timestamp and position values as named fields through
 * SetField. The typed properties read those same field names back with GetField, so a key spelled
 * differently in a constructor would leave its getter without a value.
 */
using System;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Client.Event;

namespace Lantedor.Mobile.Client.Model.Event
{
    public class MapObjectUpdateEvent: EventBase
    {
        #region Public Properties

        /// <summary>
        /// Gets the latitude.
        /// </summary>
        public double Latitude => GetField<double>("Latitude");

        /// <summary>
        /// Gets the longitude.
        /// </summary>
        public double Longitude => GetField<double>("Longitude");

        /// <summary>
        /// Gets the altitude.
        /// </summary>
        public double Altitude => GetField<double>("Altitude");

        /// <summary>
        /// Gets the speed.
        /// </summary>
        public double Speed => GetField<double>("Speed");

        /// <summary>
        /// Gets the heading.
        /// </summary>
        public double Heading => GetField<double>("Heading");

        /// <summary>
        /// Gets the running state.
        /// </summary>
        public string RunningState => GetField("RunningState");

        #endregion Public Properties

        #region Constructors

        public MapObjectUpdateEvent()
        {
        }

        /// <summary>
        /// SourceEntityDesc takes the optional name, which defaults to empty. The EventType field
        /// is the class name, so renaming the class changes the value that is stored.
        /// </summary>
        public MapObjectUpdateEvent(MobileApplicationEntity applicationEntity, string name = "")
        {
            SetField("SourceEntity", applicationEntity.Id);
            SetField("SourceEntityDesc", name);
            SetField("SourceEntityType", "Applications");
            SetField("EventType", nameof(MapObjectUpdateEvent));
            SetField("Timestamp", DateTime.UtcNow);

            SetField("Latitude", applicationEntity.Latitude);
            SetField("Longitude", applicationEntity.Longitude);
            SetField("Altitude", applicationEntity.Altitude);
            SetField("Speed", applicationEntity.Speed);
            SetField("Heading", applicationEntity.Heading);
            SetField("RunningState", applicationEntity.RunningState);
        }

        /// <summary>
        /// Patrollers supply only position and running state here, so altitude, speed and heading
        /// are stored as zero, and the description comes from the patroller's name.
        /// </summary>
        public MapObjectUpdateEvent(PatrollerEntity patroller)
        {
            SetField("SourceEntity", patroller.Id);
            SetField("SourceEntityDesc", patroller.Name);
            SetField("SourceEntityType", "Patrollers");
            SetField("EventType", nameof(MapObjectUpdateEvent));
            SetField("Timestamp", DateTime.UtcNow);

            SetField("Latitude", patroller.Latitude);
            SetField("Longitude", patroller.Longitude);
            SetField("Altitude", 0);
            SetField("Speed", 0);
            SetField("Heading", 0);
            SetField("RunningState", patroller.RunningState);
        }

        #endregion Constructors
    }
}
