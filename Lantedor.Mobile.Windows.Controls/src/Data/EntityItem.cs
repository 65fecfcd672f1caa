/*
 * Base list item wrapping an IEntity for binding. The constructor stores the entity without change
 * notification, derives RunningState once from its loaded fields, resolves the resource service
 * and starts an asynchronous icon lookup that fills Glyph later. Derived item types override the
 * capability flags, DisplayName or InitializeGlyph.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.UI;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Maui.Controls;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Enums;

namespace Lantedor.Mobile.Windows.Controls.Data;

/// <summary>
/// ListBaseItem entity generic class, used to build subsequent derived entity classes
/// </summary>
public class EntityItem : Bindable, IEntityItem, IListBaseItem
{
    protected readonly IResourcesProviderService ResourcesProviderService;

    private IEntity _entity;
    private bool _isFavorite;
    private bool _isMultiSelected;
    private bool _isSelected;
    private ImageSource _thumbnailImageSource;
    private RunningState _runningState;
    private string _glyph;

    public virtual bool CanFavorite => false;
    public virtual bool SupportsActions => false;
    public virtual bool SupportsCameras => false;

    /// <summary>
    /// The item Lantedor.Sdk.Rest.Client.Client.Interfaces.IEntity.
    /// </summary>
    public IEntity Entity 
    { 
        get => _entity;
        set => SetProperty(ref _entity, value); 
    }
    public bool IsFavorite 
    { 
        get => _isFavorite; 
        set => SetProperty(ref _isFavorite, value); 
    }

    public virtual bool IsSelectable { get => true; }

    public bool IsMultiSelectable { get; set; }

    public bool IsMultiSelected
    {
        get => _isMultiSelected;
        set => SetProperty(ref _isMultiSelected, value);
    }
    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value);
    }
    /// <summary>
    /// Name, Description and DisplayName read Entity on each access and throw
    /// NullReferenceException when it is null, and they raise no change notification when Entity is
    /// replaced.
    /// </summary>
    public string Name => Entity.Name;
    public string Description => Entity.Description;
    public ImageSource ThumbnailImageSource
    {
        get => _thumbnailImageSource;
        set => SetProperty(ref _thumbnailImageSource, value);
    }

    /// <summary>
    /// Computed once in the constructor, so assigning Entity later does not recompute it.
    /// </summary>
    public RunningState RunningState
    {
        get => _runningState;
        private set => SetProperty(ref _runningState, value);
    }

    /// <summary>
    /// Used to expose which property name needs to be used in UI to display entity's name.
    /// </summary>
    public virtual string DisplayName { get => Entity.Name; }

    public string Glyph 
    { 
        get => _glyph; 
        protected set => SetProperty(ref _glyph, value); 
    }
    /// <summary>
    /// The initializer runs before the constructor body, so the resolver is already available when
    /// InitializeGlyph is called.
    /// </summary>
    protected virtual IIconResolverService IconResolver { get; } = InstanceResolver.Resolve<IIconResolverService>();

    public EntityItem(IEntity entity)
    {
        _entity = entity;
        _runningState = GetRunningState();
        ResourcesProviderService = InstanceResolver.Resolve<IResourcesProviderService>();

        InitializeGlyph();
    }
    public override string ToString()
    {
        return Name;
    }

    protected virtual void InitializeGlyph()
    {
        // Glyph stays null until the lookup completes; the continuation then sets it and raises a
        // property change. A null icon result falls back to the default value.
        IconResolver.GetFirstIconAsync(this, Entity).ContinueWith(iconTask =>
        {
            var icon = iconTask.Result.GetValueOrDefault();
            Glyph = icon.GetIcon(true);
        });
    }

    RunningState GetRunningState()
    {
        // Both fields must have been requested in the entity query, otherwise the state is
        // Unknown.
        if (!Entity.HasField("RunningState") || !Entity.HasField("Maintenance"))
            return RunningState.Unknown;

        // Maintenance takes precedence over the running state: Maintenance true with RunningState
        // "NotRunning" gives Maintenance.
        if (Entity.Maintenance)
            return RunningState.Maintenance;

        switch (Entity.RunningState)
        {
            case "NotRunning":
                return RunningState.NotRunning;

            case "Warning":
                return RunningState.Warning;

            // Any other value, including null or an unexpected string, counts as Running.
            default:
                return RunningState.Running;
        }
    }
}
