using System;
using Lantedor.Plugins.Correlation.Enums;
using Lantedor.Plugins.Correlation.Models;

namespace Lantedor.Plugins.Correlation.DatumVisualization
{
    /// <summary>
    /// StatefulDatum is a wrapper around a Datum that adds data visualization concepts.
    /// It raises <see cref="BehaviorChanged" /> to let the interested parties
    /// know when the behavior of the datum changes.
    /// </summary>
    public class StatefulDatum
    {
        private readonly StateManagement _stateManagement;
        private StateBehavior? _behavior;

        /// <summary>
        /// Occurs when behavior is changed.
        /// </summary>
        public event EventHandler BehaviorChanged;

        /// <summary>
        /// Gets the behavior.
        /// </summary>
        /// <value>
        /// The behavior.
        /// </value>
        public StateBehavior? Behavior
        {
            get => _behavior;
            private set
            {
                // The event fires only when a behavior that already had a value changes, including
                // a change to null. Going from null to a behavior raises nothing, so the first
                // state a datum reaches is never announced.
                if (value != _behavior)
                {
                    // Read the old value before assigning it, because the assignment would
                    // otherwise hide whether a previous behavior existed.
                    var onBehaviorChanged = _behavior.HasValue;
                    _behavior = value;
                    if (onBehaviorChanged)
                    {
                        OnBehaviorChanged();
                    }
                }
            }
        }

        /// <summary>
        /// The datum from which this visualization is constructed
        /// </summary>
        /// <value>
        /// A <see cref="CorrelatedDatum" />.
        /// </value>
        public CorrelatedDatum Datum { get; private set; }

        /// <summary>
        /// Gets the initial datum.
        /// </summary>
        /// <value>
        /// The initial datum.
        /// </value>
        public CorrelatedDatum InitialDatum { get; }

        /// <summary>
        /// Gets the last update.
        /// </summary>
        /// <value>
        /// The last update.
        /// </value>
        public DateTime LastUpdate => Datum?.TimestampUtc ?? Timestamp;

        /// <summary>
        /// Gets the location.
        /// </summary>
        /// <value>
        /// The location.
        /// </value>
        public GeoCoordinate Location => Datum.Location;

        /// <summary>
        /// The timestamp of the initial datum for this visualization
        /// </summary>
        /// <value>
        /// The timestamp.
        /// </value>
        public DateTime Timestamp => InitialDatum.TimestampUtc;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatefulDatum" /> class.
        /// </summary>
        /// <param name="datum">The datum.</param>
        /// <param name="stateManagement">The state management.</param>
        public StatefulDatum(CorrelatedDatum datum, StateManagement stateManagement)
        {
            _stateManagement = stateManagement;
            InitialDatum     = datum;

            // _behavior starts as null, so this first Update can never raise BehaviorChanged. No
            // subscriber can be attached yet anyway.
            Update(datum);
        }

        /// <summary>
        /// Updates the specified datum.
        /// </summary>
        /// <param name="datum">The datum.</param>
        public void Update(CorrelatedDatum datum)
        {
            // Datum is replaced before the lookup. LastUpdate and Location follow the new datum
            // even when its state matches no behavior.
            Datum = datum;

            // Stays null when there is no state field, the field is missing, the value is not a
            // string, or the state is unknown. A datum that loses its state drops its behavior.
            StateBehavior? behavior = null;
            var            field    = _stateManagement?.StateField;
            if (!string.IsNullOrEmpty(field))
            {
                var dictionary = datum.ToDictionary();
                if (dictionary.TryGetValue(field, out var value))
                {
                    if (value is string state)
                    {
                        // States and StateBehaviors are parallel lists. The state at position i
                        // uses the behavior at position i, and a match past the end of
                        // StateBehaviors gives no behavior.
                        var index = _stateManagement?.States?.IndexOf(state);
                        if (index != null && index >= 0)
                        {
                            if (index < _stateManagement?.StateBehaviors.Count)
                            {
                                behavior = _stateManagement?.StateBehaviors[index.Value];
                            }
                        }
                    }
                }
            }
            
            Behavior = behavior;
        }

        private void OnBehaviorChanged()
        {
            BehaviorChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
