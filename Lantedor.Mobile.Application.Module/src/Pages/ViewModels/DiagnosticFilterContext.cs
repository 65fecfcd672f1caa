/*
 * Holds the diagnostic list's filter state: a free-text message plus two maps from tracer id and
 * from log severity to an enabled flag. Keys absent from a map count as disabled when queried,
 * while the IfNotExists setters register new keys as enabled without overriding an existing
 * choice. The enabled keys are also exposed as arrays for XML serialization.
 */
using System.Xml.Serialization;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Application.Pages.ViewModels;

public class DiagnosticFilterContext : Bindable
{
    private Dictionary<string, bool> DiagnosticTracerId;

    private Dictionary<string, bool> DiagnosticLogSeverity;

    private string _message;
    public string Message
    {
        // Never returns null: an unset or null message reads as an empty string.
        get => _message ?? string.Empty;
        set => SetProperty(ref _message, value);
    }

    [XmlElement("TracerID")]
    public string[] EnabledTracerIds
    {
        // Builds a new array holding only the keys flagged true, so XML output lists each enabled
        // id as its own TracerID element; the setter throws, so assigning the property always
        // fails.
        get => DiagnosticTracerId.Where(entry => entry.Value).Select(entry => entry.Key).ToArray();
        [Obsolete("Unsupported setter. The property is used for xml serialization")] set => throw new NotSupportedException("Property should only be used for xml serialization");
    }

    [XmlElement("LogSeverity")]
    public string[] EnabledLogSeverities
    {
        get => DiagnosticLogSeverity.Where(entry => entry.Value).Select(entry => entry.Key).ToArray();
        [Obsolete("Unsupported setter. The property is used for xml serialization")] set => throw new NotSupportedException("Property should only be used for xml serialization");
    }

    public DiagnosticFilterContext()
    {
        DiagnosticTracerId = new Dictionary<string, bool>();
        DiagnosticLogSeverity = new Dictionary<string, bool>();
    }

    /// <summary>
    /// Copies the entries instead of sharing the source's dictionaries, so later changes to either
    /// context leave the other untouched.
    /// </summary>
    public void Copy(DiagnosticFilterContext sourceContext)
    {
        Message = sourceContext.Message;

        DiagnosticLogSeverity.Clear();

        foreach (var logSeverityFilter in sourceContext.DiagnosticLogSeverity)
        {
            DiagnosticLogSeverity.Add(logSeverityFilter.Key, logSeverityFilter.Value);
        }

        DiagnosticTracerId.Clear();

        foreach (var tracerIdFilter in sourceContext.DiagnosticTracerId)
        {
            DiagnosticTracerId.Add(tracerIdFilter.Key, tracerIdFilter.Value);
        }
    }

    public bool IsLogSeverityEnabled(string logSeverity)
    {
        // A severity that was never set reads as disabled, the same as one set to false.
        return DiagnosticLogSeverity.ContainsKey(logSeverity) && DiagnosticLogSeverity[logSeverity];
    }

    public void SetLogSeverityEnabled(string logSeverity, bool enabled)
    {
        DiagnosticLogSeverity[logSeverity] = enabled;
    }

    public bool IsTracerIdEnabled(string tracerId)
    {
        return DiagnosticTracerId.ContainsKey(tracerId) && DiagnosticTracerId[tracerId];
    }

    public void SetTracerIdEnabled(string tracerId, bool enabled)
    {
        DiagnosticTracerId[tracerId] = enabled;
    }

    public void SetTracerIdEnabledIfNotExists(string tracerID)
    {
        // Only adds the id as enabled when it is unknown; an id the user already switched off
        // stays off.
        if (!DiagnosticTracerId.ContainsKey(tracerID))
        {
            SetTracerIdEnabled(tracerID, enabled: true);
        }
    }

    public void SetLogSeverityEnabledIfNotExists(string logSeverity)
    {
        if (!DiagnosticLogSeverity.ContainsKey(logSeverity))
        {
            SetLogSeverityEnabled(logSeverity, enabled: true);
        }
    }

    public IEnumerable<KeyValuePair<string, bool>> GetAllLogSeverity()
    {
        // Returns the live dictionary itself, so setter changes show through it, but a reference
        // taken before ResetToDefaultValues keeps pointing at the replaced dictionary.
        return DiagnosticLogSeverity;
    }

    public IEnumerable<KeyValuePair<string, bool>> GetAllTracerId()
    {
        return DiagnosticTracerId;
    }

    /// <summary>
    /// Keeps every known tracer id and severity but enables each one and clears the message; no key
    /// is removed, so an id disabled before the reset comes back enabled.
    /// </summary>
    public void ResetToDefaultValues()
    {
        Message = string.Empty;

        var newTracerIDs = new Dictionary<string, bool>();
        var newLogSeveritys = new Dictionary<string, bool>();

        foreach (var entry in GetAllTracerId())
        {
            newTracerIDs[entry.Key] = true;
        }

        foreach (var entry in GetAllLogSeverity())
        {
            newLogSeveritys[entry.Key] = true;
        }

        this.DiagnosticTracerId = newTracerIDs;
        this.DiagnosticLogSeverity = newLogSeveritys;
    }

}
