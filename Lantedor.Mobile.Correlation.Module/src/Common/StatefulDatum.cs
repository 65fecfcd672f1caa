/*
 * Tracks one datum over time and derives a display behavior from it. The first datum is kept as
 * InitialDatum and supplies Timestamp. Update replaces Datum, which drives LastUpdate and
 * Location, and recomputes Behavior from the state model.
 */
using Lantedor.Client;
using Lantedor.Mobile.Interfaces.Data;
using System.Collections.Generic;

namespace Lantedor.Mobile.Correlation.Common;

public class StatefulDatum: IStatefulDatum
{
    private readonly IDatumStateModel _stateManagement;
    private StatefulDatumBehavior? _behavior;

    public StatefulDatumBehavior? Behavior
    {
        get => _behavior;
        private set
        {
            if (_behavior != value)
            {
                // BehaviorChanged is raised only when the old value was non-null. So the first
                // behavior set from null raises no event, including the one set by the
                // constructor, while a change to null does.
                bool wasNullable = _behavior is not null;
                _behavior = value;

                if (wasNullable)
                {
                    OnBehaviorChanged();  
                }
            }
        }
    }

    public IDatum Datum { get; private set; }
    public IDatum InitialDatum { get; }

    public event EventHandler BehaviorChanged;

    public StatefulDatum(IDatum datum, IDatumStateModel stateManagement)
    {
        _stateManagement = stateManagement;
        InitialDatum = datum;
        Update(datum);
    }

    public void Update(IDatum datum)
    {
        Datum = datum;

        // Stays null when there is no model, the state field name is empty, the data bag lacks the
        // field, its value is not a string, or the string is not a known state. For example,
        // StateField "Status", bag value "Alarm" and StateSpace {"Alarm": Blinking} give Blinking.
        StatefulDatumBehavior? behavior = null;
        string stateField = _stateManagement?.StateField;

        if (!string.IsNullOrEmpty(stateField))
        {
            IDictionary<string, object> dataBag = datum.ToDictionary();
            if (dataBag.TryGetValue(stateField, out object state)
                && state is string stateStr
                && _stateManagement.StateSpace.TryGetValue(stateStr, out StatefulDatumBehavior modelBehavior))
            {
                behavior = modelBehavior;
            }
        }

        Behavior = behavior;
    }

    public DateTime LastUpdate
    {
        get
        {
            // This is the live-tracking timestamp when available, otherwise the "real" datum timestamp
            if (Datum is not null)
            {
                return Datum.TimestampUtc;
            }

            return Timestamp;
        }
    }

    /// <summary>
    /// Built from the latest datum, so it moves with each Update.
    /// </summary>
    public GeoCoordinate Location => new GeoCoordinate(Datum.Location.Latitude, Datum.Location.Longitude);

    public DateTime Timestamp => InitialDatum.TimestampUtc;

    private void OnBehaviorChanged()
    {
        BehaviorChanged?.Invoke(this, EventArgs.Empty);
    }
}
