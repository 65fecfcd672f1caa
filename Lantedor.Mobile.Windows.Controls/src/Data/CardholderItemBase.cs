namespace Lantedor.Mobile.Windows.Controls.Data;

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
/// Shared base for cardholder items. It subscribes to the entity's change events, so the item must
/// be disposed to detach from the entity.
/// </summary>
public abstract class CardholderItemBase : EntityItem, ICardholderItem, IDisposable
{
    private bool _disposed;
    /// <summary>
    /// Provides methods for updating Cardholder entities.
    /// </summary>
    protected readonly IEntityUpdater EntityUpdater;
    protected readonly IToastMessageService ToastMessageService;
    private bool _isBusy;
    private string? _displayName;
    private string? _pictureData;
    private bool _isPictureLoading;

    /// <summary>
    /// Gets the cardholder's first name. 
    /// </summary>
    /// <remarks>
    /// It is only used for visualization purposes in some cases. For example, it used to create a default visitor name.
    /// It should not be used to set the name of a visitor.
    /// </remarks>
    public abstract string FirstName { get; }

    /// <summary>
    /// Gets the cardholder's last name.
    /// </summary>
    /// <remarks>
    /// It is only used for visualization purposes in some cases. For example, it used to create a default visitor name.
    /// It should not be used to set the name of a visitor.
    /// </remarks>
    public abstract string LastName { get; }

    /// <inheritdoc />
    public abstract DateTime? ActivationDate { get; }

    /// <inheritdoc />
    public abstract DateTime? ExpirationDate { get; }

    /// <inheritdoc />
    public abstract string ExpirationMode { get; }

    /// <inheritdoc />
    public abstract int ExpirationDuration { get; }

    /// <inheritdoc />
    public abstract string AccessStatus { get; }

    /// <inheritdoc />
    public abstract bool HasPicture { get; }

    /// <inheritdoc />
    public abstract bool CanChangePicture { get; }

    /// <inheritdoc />
    public abstract bool IsVisitor { get; }

    /// <inheritdoc />
    public abstract ICommand ActivateCommand { get; }

    /// <inheritdoc />
    public abstract ICommand DeactivateCommand { get; }

    /// <inheritdoc />
    public abstract string ActivateCommandText { get; }

    /// <inheritdoc />
    public abstract string DeactivateCommandText { get; }

    /// <inheritdoc />
    public abstract bool CanActivateCommandExecute { get; }

    /// <inheritdoc />
    public abstract bool CanDeactivateCommandExecute { get; }

    /// <inheritdoc />
    public abstract Task<ObservableCollection<IEntity>> GetGroupsAsync();

    /// <inheritdoc />
    public abstract Task<ObservableCollection<IEntity>> GetCredentialsAsync();

    /// <inheritdoc />
    public abstract Task<ObservableCollection<IEntity>> GetAccessRulesAsync();

    /// <inheritdoc />
    public abstract Task<ObservableCollection<IEntity>> GetPartitionsAsync();

    /// <inheritdoc />
    public abstract Task DeletePictureAsync();

    /// <inheritdoc />
    public abstract Task AddPictureAsync(string pictureData);

    /// <inheritdoc />
    public abstract Task<string?> GetPictureAsync();

    /// <inheritdoc />
    public abstract Task LoadPictureAsync(Transaction? transaction);

    /// <summary>
    /// Gets the format string to display the last accessed date.
    /// </summary>
    public static string DateTimeFormat => "MMMM d, yyyy h:mm:ss tt";

    /// <summary>
    /// Gets a value indicating whether this instance is busy.
    /// </summary>
    public bool IsBusy
    {
        // IsBusy is set by command execution; subclasses react to changes of it in
        // OnPropertyChanged.
        get => _isBusy;
        set => SetProperty(ref _isBusy, value);
    }
    public Guid Id => Entity.Id;
    /// <summary>
    /// The name is cached on first read, so later name changes on the entity do not update it. A
    /// blank name, such as " " from two empty parts, falls back to the unknown-name resource.
    /// </summary>
    public override string DisplayName => _displayName ??= $"{FirstName} {LastName}".ReplaceIfNullOrWhiteSpace(ResourcesProviderService.GetString("STR_UNKNOWN"));

    public string? PictureData
    {
        get => _pictureData;
        set
        {
            // Setting PictureData always clears IsPictureLoading, even when the value is unchanged
            // or null.
            SetProperty(ref _pictureData, value);
            IsPictureLoading = false;
        }
    }

    public bool IsPictureLoading
    {
        get => _isPictureLoading;
        set => SetProperty(ref _isPictureLoading, value);
    }

    /// <summary>
    /// A null entity, as after disposal, is treated as not federated.
    /// </summary>
    public bool IsFederated => Entity?.IsFederated ?? false;

    /// <inheritdoc/>
    public ValidityState ValidityState { get; set; } = ValidityState.Valid;

    protected CardholderItemBase(IEntity entity)
        : base(entity)
    {
        EntityUpdater = InstanceResolver.Resolve<IEntityUpdater>();
        ToastMessageService = InstanceResolver.Resolve<IToastMessageService>();
        // This subscription keeps the item reachable from the entity until Dispose removes it.
        Entity.PropertyChanged += OnEntityPropertyChanged;
    }

    /// <inheritdoc />
    protected virtual void OnEntityPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Any entity change is reported as a change to all properties.
        RaisePropertyChanged(string.Empty);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // Repeated Dispose calls are ignored.
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            Entity.PropertyChanged -= OnEntityPropertyChanged;
            // After disposal Entity is null, so members that read it will fail.
            Entity = null!;
        }

        _disposed = true;
    }
}
