/*
 * Converts a registration's state model between a stored JSON form and an in-memory dictionary.
 * The stored form holds parallel lists of state names and behaviors, and the in-memory form maps
 * each state name to its behavior. FromPlugin pairs the two lists by index into States. ToPlugin
 * walks StateSpace to rebuild both lists in the same order, so each name keeps its behavior. In
 * both directions, failures from the JSON calls are logged through Application.Current.Trace and
 * the method returns null instead of throwing.
 */
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Plugins.Correlation.Enums;
using Lantedor.Plugins.Correlation.Models;
using Newtonsoft.Json;

namespace Lantedor.Mobile.Correlation.Common;

public sealed class DatumStateModel : IDatumStateModel
{
    public string StateField { get; set; }
    public TimeSpan Timeout { get; set; }
    /// <summary>
    /// Keys are the string values the state field can hold, and StatefulDatum looks up a datum's
    /// current value here to find its behavior.
    /// </summary>
    public Dictionary<string, StatefulDatumBehavior> States { get; set; }

    /// <summary>
    /// It is the same dictionary as States, exposed read-only and kept out of JSON so that only
    /// States is written.
    /// </summary>
    [JsonIgnore]
    public IReadOnlyDictionary<string, StatefulDatumBehavior> StateSpace => States;

    public static DatumStateModel FromPlugin(string json)
    {
        DatumStateModel model = null;

        // A null or empty string, a JSON null literal or a thrown exception all leave model null,
        // so callers get null rather than an empty model.
        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                StateManagement legacy = JsonConvert.DeserializeObject<StateManagement>(json);

                if (legacy is not null)
                {
                    model = new DatumStateModel
                    {
                        StateField = legacy.StateField,
                        Timeout = legacy.Timeout,
                    };

                    var states = new Dictionary<string, StatefulDatumBehavior>();

                    // States are kept only when both lists exist and have equal counts; otherwise
                    // the model gets an empty dictionary, so three names with two behaviors yield
                    // no states at all.
                    if (legacy.States is not null && legacy.States?.Count == legacy.StateBehaviors?.Count)
                    {
                        for (int i = 0; i < legacy.States.Count; i++)
                        {
                            // A repeated state name makes Add throw, and the catch logs it.
                            // Because model was already assigned, it is still returned, with
                            // States left unset.
                            states.Add(legacy.States[i], Convert(legacy.StateBehaviors[i]));
                        }
                    }

                    model.States = states;
                }
            }
            catch (Exception ex)
            {
                Application.Current.Trace($"Error occured while deserializing the registration's state model", ex);
            }
        }

        return model;
    }

    public string ToPlugin()
    {
        StateManagement legacy = new StateManagement();
        legacy.StateField = StateField;
        legacy.Timeout = Timeout;
        List<string> legacyStates = new List<string>();
        List<StateBehavior> legacyBehavior = new List<StateBehavior>();

        // Keys and behaviors are appended in the same pass, so index i of both lists describes the
        // same state, which is the pairing FromPlugin reads back.
        foreach (var stateWithBehavior in StateSpace)
        {
            legacyStates.Add(stateWithBehavior.Key);
            legacyBehavior.Add(Convert(stateWithBehavior.Value));
        }

        legacy.States = legacyStates;
        legacy.StateBehaviors = legacyBehavior;

        // Stays null when serialization throws, since the failure is only traced.
        string pluginJson = null;

        try
        {
            pluginJson = JsonConvert.SerializeObject(legacy);
        }
        catch (Exception ex)
        {
            Application.Current.Trace($"Error occured while serializing the legacy registration's state model", ex);
        }

        return pluginJson;
    }

    /// <summary>
    /// Unknown stored values fall back to Visible.
    /// </summary>
    private static StatefulDatumBehavior Convert(StateBehavior behavior)
    {
        var legacy = behavior;
        return legacy switch
        {
            StateBehavior.Removed => StatefulDatumBehavior.Removed,
            StateBehavior.Visible => StatefulDatumBehavior.Visible,
            StateBehavior.Blinking => StatefulDatumBehavior.Blinking,
            _ => StatefulDatumBehavior.Visible,
        };
    }

    /// <summary>
    /// The stored format has only three behaviors, so the faded variants are written as Visible
    /// and cannot be read back as themselves.
    /// </summary>
    private static StateBehavior Convert(StatefulDatumBehavior behavior)
    {
        return behavior switch
        {
            StatefulDatumBehavior.Visible or
            StatefulDatumBehavior.Opacity25 or
            StatefulDatumBehavior.Opacity50 or
            StatefulDatumBehavior.Opacity75 => StateBehavior.Visible,
            StatefulDatumBehavior.Removed => StateBehavior.Removed,
            StatefulDatumBehavior.Blinking => StateBehavior.Blinking,
            _ => StateBehavior.Visible,
        };
    }
}
