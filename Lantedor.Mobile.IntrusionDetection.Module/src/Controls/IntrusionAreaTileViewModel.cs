/*
 * Drives an intrusion area tile. The constructor wraps the given entity, then starts an
 * asynchronous subscription to the state change notifier without waiting for it to finish. Arming
 * state changes reported by the notifier are copied into the wrapper and announced through
 * property change, so bindings on ArmingStateId re-read the current value. Destroying the view
 * model detaches the handler and stops listening, also in the background, with failures in either
 * direction only logged.
 */
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Mobile.Windows.Controls.Tiles;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.EntitySynchronization.StateChange;
using Lantedor.Workspace.RestWrappers.Entities;
using Lantedor.Workspace.RestWrappers.Enumerations;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.IntrusionDetection.Controls;

/// <summary>
/// Implementation of the intrusion area tile view model
/// </summary>
public sealed class IntrusionAreaTileViewModel : EntityTileViewModel
{
    private readonly IntrusionAreaItem _intrusionAreaItem;
    private readonly IntrusionAreaEntityWrapper _intrusionAreaWrapper;
    private readonly IIntrusionEntityStateChangeNotifier _intrusionEntityStateChangeNotifier;
    private readonly ILogger _logger;

    /// <inheritdoc/>
    public override EntityItem Entity => _intrusionAreaItem;

    /// <summary>
    /// Read from the wrapper on each access; the state change handler writes the wrapper's
    /// ArmingState first and then raises PropertyChanged for this property, so readers see the new
    /// value.
    /// </summary>
    public ArmingStateId ArmingStateId => _intrusionAreaWrapper.ArmingStateId;

    /// <inheritdoc/>
    public IntrusionAreaTileViewModel(IEntity entity, ICommandBuilder commandBuilder, IIntrusionEntityStateChangeNotifier intrusionEntityStateChangeNotifier, ILogger logger) : base(commandBuilder)
    {
        // The wrapper is built from the item's AreaEntity, so the item has to be created before
        // it.
        _intrusionAreaItem = new IntrusionAreaItem(entity);
        _intrusionAreaWrapper = new IntrusionAreaEntityWrapper(_intrusionAreaItem.AreaEntity);
        _logger = logger;
        _intrusionEntityStateChangeNotifier = intrusionEntityStateChangeNotifier;

        // A constructor cannot await, so the subscription runs in the background and any exception
        // it throws is logged rather than propagated to the caller.
        SubscribeNotifications().OnException(ex =>  _logger.LogError(ex, "Error while subscribing to intrusion area entities updates")).FireAndForget();
    }

    private async Task SubscribeNotifications()
    {
        await _intrusionEntityStateChangeNotifier.ListenToAsync(new List<IEntity> { Entity.Entity });
        // The handler is attached only after ListenToAsync completes; if that call throws, the
        // handler is never attached.
        _intrusionEntityStateChangeNotifier.MeaningfulEntityStateChanged += OnMeaningfulEntityStateChanged;
    }

    private async Task UnsubscribeNotifications()
    {
        await _intrusionEntityStateChangeNotifier.StopListeningToAsync(_intrusionAreaWrapper.Id);
        _intrusionEntityStateChangeNotifier.MeaningfulEntityStateChanged -= OnMeaningfulEntityStateChanged;
    }

    private void OnMeaningfulEntityStateChanged(object sender, MeaningfulEntityStateChangeEventArgs e)
    {
        // Only events for intrusion area entities whose ChangedProperties include ArmingState
        // update the tile; every other change is ignored.
        if (e.Entity is IIntrusionAreaEntity intrusionAreaEntity)
        {
            if (e.ChangedProperties.Contains("ArmingState"))
            {
                _intrusionAreaWrapper.ArmingState = intrusionAreaEntity.ArmingState;
                RaisePropertyChanged(nameof(ArmingStateId));
            }
        }
    }

    /// <inheritdoc/>
    protected override void Destroy(bool destroying)
    {
        // Unsubscribing starts only on an actual destroy, and base.Destroy runs right after
        // without waiting for it.
        if (destroying)
        {
            UnsubscribeNotifications().OnException(ex => _logger.LogError(ex, "Error while unsubscribing intrusion area entities updates")).FireAndForget();
        }

        base.Destroy(destroying);
    }
}
