/*
 * Wraps one plate hit as a bindable item, built either from a live hit event or from a stored
 * PlateResultItem. It holds up to two plate reads plus the hit's ids, timestamp, rule and
 * metadata. Settable properties go through SetProperty, so bindings see the values assigned in the
 * constructors. The event path builds its reads through TryGetReads and parses the hit type from
 * text, while the result-item path copies fields and orders the two reads by time.
 */
using Lantedor.Mobile.AutoVu.Pages;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.AutoVu.Common;

/// <summary>
/// Plate Hit item
/// </summary>
public sealed class PlateHit : Bindable
{
    /// <summary>
    /// Resolved from InstanceResolver in each constructor and used by TryGetReads to log reads that
    /// fail to load.
    /// </summary>
    private readonly ILogger _logger;
    private int _hitType;
    private Guid _id;
    private PlateRead _read1;
    private PlateRead _read2;
    private Guid _ruleId;
    private DateTime _timestamp;
    private IDictionary<string, string> _attributes;

    /// <summary>
    /// HitType
    /// </summary>
    public int HitType
    {
        get => _hitType;
        set => SetProperty(ref _hitType, value);
    }

    /// <summary>
    /// Id
    /// </summary>
    public Guid Id
    {
        get => _id;
        set => SetProperty(ref _id, value);
    }

    /// <summary>
    /// Read 1
    /// </summary>
    public PlateRead Read1
    {
        get => _read1;
        set => SetProperty(ref _read1, value);
    }

    /// <summary>
    /// Read 2
    /// </summary>
    public PlateRead Read2
    {
        get => _read2;
        set => SetProperty(ref _read2, value);
    }

    /// <summary>
    /// Rule Id
    /// </summary>
    public Guid RuleId
    {
        get => _ruleId;
        set => SetProperty(ref _ruleId, value);
    }

    /// <summary>
    /// Source
    /// </summary>
    public Guid SourceId { get; }

    /// <summary>
    /// Patroller
    /// </summary>
    public Guid PatrollerId { get; }

    /// <summary>
    /// PatrollerName
    /// </summary>
    public string PatrollerName { get; }

    /// <summary>
    /// UnitName
    /// </summary>
    public string UnitName { get; }

    /// <summary>
    /// Timestamp
    /// </summary>
    public DateTime Timestamp
    {
        get => _timestamp;
        set => SetProperty(ref _timestamp, value);
    }

    /// <summary>
    /// Metadata
    /// </summary>
    public IDictionary<string, string> Attributes
    {
        get => _attributes;
        set => SetProperty(ref _attributes, value);
    }

    /// <summary>
    /// Builds from a live hit event; PatrollerId, PatrollerName and UnitName are not set on this
    /// path and keep their defaults.
    /// </summary>
    public PlateHit(LprHitEvent source)
    {
        _logger = InstanceResolver.Resolve<ILogger<PlateHit>>();

        TryGetReads(source, out var read1, out var read2);

        // Read1 and Read2 are only assigned when a read was built, so an absent or failed read
        // leaves that property null.
        if (read1 is not null)
        {
            Read1 = read1;
        }

        if (read2 is not null)
        {
            Read2 = read2;
        }

        Id = source.Id;
        SourceId = source.SourceEntity;
        Timestamp = source.Timestamp;
        // Metadata comes from the event's attribute XML through
        // PlateResultItem.ExtractMetadataValues.
        Attributes = PlateResultItem.ExtractMetadataValues(source.AttributesXml);

        try
        {
            // The event carries the hit type as text: Enum.Parse maps a name such as "Permit" to
            // HitType.Permit, and Convert.ToInt32 stores 2. If parsing throws, the exception is
            // written to the console and HitType keeps its default 0.
            HitType = Convert.ToInt32(Enum.Parse(typeof(HitType), source.HitType));
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }

        RuleId = source.LprRuleId;
    }

    /// <summary>
    /// Builds from a stored result item; unlike the event path it copies the patroller and unit
    /// fields and substitutes an empty dictionary when Attributes is null.
    /// </summary>
    public PlateHit(PlateResultItem item)
    {
        _logger = InstanceResolver.Resolve<ILogger<PlateHit>>();

        Id = item.Id;
        HitType = item.HitType;
        SourceId = item.SourceId;
        PatrollerId = item.PatrollerId;
        Timestamp = item.Timestamp;
        RuleId = item.RuleId;
        UnitName = item.UnitName;
        PatrollerName = item.PatrollerName;
        Attributes = item.Attributes ?? new Dictionary<string, string>();

        // Puts the earlier read first: with Read1 at time T, Read2 five seconds before T and a
        // non-empty Read2 plate, the two are swapped. If either read is null or Read2 has no plate
        // text, the given order is kept.
        if (item.Read1 is not null &&
            item.Read2 is not null &&
            !string.IsNullOrEmpty(item.Read2.Plate) &&
            item.Read2.Timestamp < item.Read1.Timestamp)
        {
            Read1 = item.Read2;
            Read2 = item.Read1;
        }
        else
        {
            Read1 = item.Read1;
            Read2 = item.Read2;
        }
    }

    /// <summary>
    /// Builds each read in its own try block, so a failure on Read1 still lets Read2 load. Only
    /// NullReferenceException is caught and logged as a warning; any other exception leaves the
    /// method. Returns false when either read failed, while a field that HasField reports absent is
    /// not a failure and simply leaves its out value null.
    /// </summary>
    private bool TryGetReads(LprHitEvent source, out PlateRead read1, out PlateRead read2)
    {
        bool success = true;
        read1 = null;
        read2 = null;

        try
        {
            if (source.HasField("Read1"))
            {
                read1 = new PlateRead(source.Read1);
            }
        }
        catch (NullReferenceException ex)
        {
            success = false;
            _logger.LogWarning(ex, "Unable to load Read1");
        }

        try
        {
            if (source.HasField("Read2"))
            {
                read2 = new PlateRead(source.Read2);
            }
        }
        catch (NullReferenceException ex)
        {
            success = false;
            _logger.LogWarning(ex, "Unable to load Read2");
        }
        return success;
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        // HitType prints as its stored integer rather than the enum name, and UnitName prints as
        // empty when it was never set.
        return $"PlateHit: {HitType} ({UnitName})";
    }
}
