using System.Collections.ObjectModel;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;

namespace Lantedor.Workspace.RestWrappers.Entities;

/// <summary>
/// An intrusion output, as the intrusion widgets handle it.
/// </summary>
public class IntrusionOutputDeviceEntityWrapper : OutputDeviceEntity
{
    /// <summary>
    /// Initializes a new instance of the <see cref="IntrusionOutputDeviceEntityWrapper"/> class
    /// from the output it copies.
    /// </summary>
    public IntrusionOutputDeviceEntityWrapper(IOutputDeviceEntity entity)
        : base(entity)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IntrusionOutputDeviceEntityWrapper"/> class
    /// from the output it copies and the behaviours it can be triggered with.
    /// </summary>
    public IntrusionOutputDeviceEntityWrapper(IOutputDeviceEntity entity, IEnumerable<OutputBehavior> outputBehaviors)
        : base(entity)
    {
        OutputBehaviors = new ObservableCollection<OutputBehavior>(outputBehaviors ?? []);
    }

    /// <summary>
    /// Gets the behaviours the output can be triggered with; null when they were not given.
    /// </summary>
    public ObservableCollection<OutputBehavior> OutputBehaviors { get; }
}
