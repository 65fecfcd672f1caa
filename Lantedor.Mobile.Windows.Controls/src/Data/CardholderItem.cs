/*
 * Wraps a cardholder entity for display, turning null text fields into empty strings and exposing
 * picture operations, related-entity queries and commands to activate or deactivate the
 * cardholder. The constructor resolves its services from InstanceResolver, reads the status-change
 * privilege once, and builds both commands with can-execute checks over IsActive, that privilege
 * and IsBusy. Running a command copies the entity through JSON, applies a status updater to the
 * copy, and sends the copy through EntityUpdater. Only an OK response reloads the original entity
 * and raises a change for every property. Whenever IsBusy changes or the wrapped entity raises
 * PropertyChanged, both commands re-raise CanExecuteChanged.
 */
namespace Lantedor.Mobile.Windows.Controls.Data;

using System.Collections.ObjectModel;
using System.ComponentModel;
using CommunityToolkit.Diagnostics;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Client.Queries;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Attributes;
using Microsoft.Extensions.Logging;

/// <summary>
/// The same privilege identifier is checked in the constructor to set HasChangeStatusPrivileges.
/// </summary>
[Entity("Cardholders")]
[PrivilegeUsage("d7e0e682-f7d0-4a14-8014-c8f77d02c429")]
public sealed class CardholderItem : CardholderItemBase
{
    /// <summary>
    /// Resolved in the constructor and used only to log picture and access-status failures.
    /// </summary>
    private readonly ILogger _logger;

    /// <summary>
    /// Every entity-backed member reads through this cast, so a wrapped entity that is not an
    /// ICardholderEntity throws InvalidOperationException on the first such read, not during
    /// construction.
    /// </summary>
    private ICardholderEntity CardholderEntity
        => Entity as ICardholderEntity ?? throw new InvalidOperationException("Entity must be of type ICardholderEntity");

    /// <inheritdoc />
    public override string FirstName => CardholderEntity.FirstName ?? string.Empty;

    /// <inheritdoc />
    public override string LastName => CardholderEntity.LastName ?? string.Empty;

    /// <inheritdoc />
    public override string AccessStatus => CardholderEntity.AccessStatus ?? string.Empty;

    /// <inheritdoc />
    public override bool HasPicture => CardholderEntity.HasPicture;

    /// <inheritdoc />
    public override bool CanChangePicture => true;

    /// <summary>
    /// Gets the email address of the cardholder for display purposes.
    /// </summary>
    /// <remarks>
    /// The email address is intended for informational display and should not be used in operations
    /// that require a non-empty value.
    /// </remarks>
    public string EmailAddress => CardholderEntity.EmailAddress ?? string.Empty;

    /// <summary>
    /// When the loaded entity has no MobilePhoneNumber field, the property returns an empty string
    /// without reading the field.
    /// </summary>
    public string MobilePhoneNumber =>
        CardholderEntity.HasField("MobilePhoneNumber") ? CardholderEntity.MobilePhoneNumber ?? string.Empty : string.Empty;

    /// <inheritdoc />
    public override DateTime? ActivationDate => CardholderEntity.ActivationDate;

    /// <inheritdoc />
    public override DateTime? ExpirationDate => CardholderEntity.ExpirationDate;

    /// <inheritdoc />
    public override string ExpirationMode => CardholderEntity.ExpirationMode ?? string.Empty;

    /// <inheritdoc />
    public override int ExpirationDuration => CardholderEntity.ExpirationDuration;

    /// <summary>
    /// This is an exact comparison with "Active", so "Inactive", null or any other value counts as
    /// not active; the updaters below write these same two strings.
    /// </summary>
    public bool IsActive => CardholderEntity.AccessStatus == "Active";

    /// <inheritdoc />
    public override bool IsVisitor => CardholderEntity.IsVisitor;

    /// <summary>
    /// Gets a value indicating whether the current cardholder entity has permission to escort visitors.
    /// </summary>
    /// <remarks>
    /// Escorting visitors involves supervising or guiding them to ensure they follow an organization's
    /// rules or remain within designated areas. This capability may be restricted based on the cardholder's assigned role
    /// or permissions.
    /// </remarks>
    public bool CanEscortVisitors => CardholderEntity.CanEscort;

    /// <summary>
    /// Gets a value indicating whether the current user has the necessary privileges to change the access status of a
    /// cardholder.
    /// </summary>
    /// <remarks>
    /// This property is used to determine if the user can activate or deactivate cardholders. For users
    /// without this privilege, the corresponding buttons in the interface are disabled.
    /// </remarks>
    public bool HasChangeStatusPrivileges { get; }

    /// <summary>
    /// Gets a value indicating whether the cardholder can be activated.
    /// </summary>
    public bool CanBeActivated => !IsActive && !IsFederated && HasChangeStatusPrivileges;

    /// <summary>
    /// Gets a value indicating whether the cardholder can be deactivated.
    /// </summary>
    public bool CanBeDeactivated => IsActive && !IsFederated && HasChangeStatusPrivileges;

    /// <inheritdoc />
    public override IAsyncCommand ActivateCommand { get; }

    /// <inheritdoc />
    public override IAsyncCommand DeactivateCommand { get; }

    /// <inheritdoc />
    public override string ActivateCommandText { get; }

    /// <inheritdoc />
    public override string DeactivateCommandText { get; }

    /// <inheritdoc />
    public override bool CanActivateCommandExecute => false;

    /// <inheritdoc />
    public override bool CanDeactivateCommandExecute => false;

    /// <summary>
    /// Services come from InstanceResolver, so the container must be set up before any item is
    /// created.
    /// </summary>
    public CardholderItem(IEntity entity) : base(entity)
    {
        // The logger takes its category from the base type, not from this class.
        _logger = InstanceResolver.Resolve<ILogger<CardholderItemBase>>();

        var userIdentityClaimsService = InstanceResolver.Resolve<IUserIdentityClaimsService>();
        var commandBuilder = InstanceResolver.Resolve<ICommandBuilder>();

        // The privilege is read once here, so a later change to the user's claims does not affect
        // an existing item.
        HasChangeStatusPrivileges = userIdentityClaimsService.HasPrivilege("d7e0e682-f7d0-4a14-8014-c8f77d02c429");

        // Example: an inactive cardholder, a privileged user and IsBusy false make this check
        // true. Federated entities are not excluded here; the execute method handles them with a
        // toast instead.
        ActivateCommand = commandBuilder.Build(
            () => ChangeAccessStatusCommandExecuteAsync("Active", ActivatedStatusUpdater),
            () => !IsActive && HasChangeStatusPrivileges && IsBusy is false
        );

        DeactivateCommand = commandBuilder.Build(
            () => ChangeAccessStatusCommandExecuteAsync("Inactive", DeactivatedStatusUpdater),
            () => IsActive && HasChangeStatusPrivileges && IsBusy is false
        );
        // Both labels are looked up once per item, at construction.
        ActivateCommandText = ResourcesProviderService.GetString("STE_LABEL_ACTIVATE");
        DeactivateCommandText = ResourcesProviderService.GetString("STE_LABEL_DEACTIVATE");
    }

    /// <inheritdoc />
    public override async Task<string?> GetPictureAsync()
    {
        Guard.IsNotNull(CardholderEntity);

        // Returns null when the fetch yields no picture object.
        var pictureData = await CardholderEntity.GetPictureAsync();
        return pictureData?.Data;
    }

    /// <inheritdoc />
    public override async Task LoadPictureAsync(Transaction transaction)
    {
        Guard.IsNotNull(CardholderEntity);

        // With a transaction, the fetch is queued and PictureData is set only when the transaction
        // runs the callback; without one, the picture is awaited directly. Setting PictureData
        // also clears IsPictureLoading.
        if (transaction is not null)
        {
            await transaction.QueueAsync(CardholderEntity.GetPictureAsync(),
                                         cardholderPicture =>
{
    PictureData = cardholderPicture.Data;
    return Task.CompletedTask;
});
        }
        else
        {
            PictureData = await GetPictureAsync();
        }
    }

    /// <inheritdoc />
    public override async Task DeletePictureAsync()
    {
        Guard.IsNotNull(CardholderEntity);

        // When there is no picture, the method returns without contacting the server.
        if (CardholderEntity.HasPicture is false)
        {
            return;
        }

        var response = await CardholderEntity.DeletePictureAsync();

        // Any status other than OK is logged and surfaced as an InvalidOperationException.
        if (response.StatusCode is not System.Net.HttpStatusCode.OK)
        {
            _logger.LogError("An error occurred while deleting picture on visitor {Name} ({Id})", Name, Id);
            throw new InvalidOperationException("");
        }
    }

    /// <inheritdoc />
    public override async Task AddPictureAsync(string pictureData)
    {
        Guard.IsNotNull(CardholderEntity);

        // Each call creates a new picture identifier.
        var picture = new CardholderEntity.CardholderPicture { GuidValue = Guid.NewGuid(), Data = pictureData };
        var confirmedPicture = await CardholderEntity.AddPictureAsync(picture);

        // A null result is taken as the server not confirming the picture, so it is logged and
        // thrown.
        if (confirmedPicture is null)
        {
            _logger.LogError("An error occurred while adding picture on visitor {Name} ({Id})", Name, Id);
            throw new InvalidOperationException("");
        }
    }

    /// <inheritdoc />
    public override Task<ObservableCollection<IEntity>> GetGroupsAsync()
        => CardholderEntity.GetCardholdergroupsAsync(new QueryFilter("*") { DisplayHiddenFromUI = false })
           ?? Task.FromResult(new ObservableCollection<IEntity>());

    /// <inheritdoc />
    public override Task<ObservableCollection<IEntity>> GetCredentialsAsync()
        => CardholderEntity.GetCredentialsAsync(new QueryFilter("*") { DisplayHiddenFromUI = false })
           ?? Task.FromResult(new ObservableCollection<IEntity>());

    /// <inheritdoc />
    public override Task<ObservableCollection<IEntity>> GetAccessRulesAsync()
        => CardholderEntity.GetAccessPointRulesAsync(new QueryFilter("*") { DisplayHiddenFromUI = false })
           ?? Task.FromResult(new ObservableCollection<IEntity>());

    /// <inheritdoc />
    public override Task<ObservableCollection<IEntity>> GetPartitionsAsync()
        => CardholderEntity.GetPartitionsAsync(new QueryFilter("*") { DisplayHiddenFromUI = false })
           ?? Task.FromResult(new ObservableCollection<IEntity>());

    /// <inheritdoc />
    protected override void OnPropertyChanged(PropertyChangedEventArgs args)
    {
        base.OnPropertyChanged(args);

        // The command predicates read IsBusy, so they have to be re-evaluated whenever it changes.
        if (args.PropertyName is "IsBusy")
        {
            ActivateCommand.RaiseCanExecuteChanged();
            DeactivateCommand.RaiseCanExecuteChanged();
        }
    }

    /// <inheritdoc />
    protected override void OnEntityPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // An entity change can alter AccessStatus, which both command predicates depend on.
        base.OnEntityPropertyChanged(sender, e);
        ActivateCommand.RaiseCanExecuteChanged();
        DeactivateCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Shared by both commands: newAccessStatus is the target value, and accessStatusUpdater writes
    /// it and the related fields onto a copy of the entity.
    /// </summary>
    private async Task ChangeAccessStatusCommandExecuteAsync(string newAccessStatus, Action<ICardholderEntity> accessStatusUpdater)
    {
        // The cast is taken once so the whole operation works on the same instance.
        var cardholderEntity = CardholderEntity;
        // Setting IsBusy disables both commands through their predicates; the finally block clears
        // it on every path, including the early return and any failure.
        IsBusy = true;

        try
        {
            // A federated cardholder only gets an informational toast, and no request is sent.
            if (IsFederated)
            {
                ToastMessageService.DisplayShortToast(ResourcesProviderService.GetString("STE_MESSAGE_INFO_SHORT_EDITING_FEDERATED_ENTITIES_NOT_SUPPORTED"));
                return;
            }

            // Example: a request for "Active" on a cardholder whose AccessStatus is already
            // "Active" sends nothing and only toggles IsBusy.
            if (newAccessStatus.Equals(AccessStatus) is false &&
                cardholderEntity is not null)
            {
                // The updater changes a copy, so the displayed entity keeps its old values until
                // the server accepts the update.
                var updatedCardholderEntity = new CardholderEntity();

                updatedCardholderEntity.Load(cardholderEntity.Client, cardholderEntity.ToJson(false));

                accessStatusUpdater(updatedCardholderEntity);

                var restResponse = await EntityUpdater.UpdateAsync(updatedCardholderEntity);

                if (restResponse.StatusCode is System.Net.HttpStatusCode.OK)
                {
                    // The original entity is refreshed from the server, and the empty property
                    // name then tells bindings that every property may have changed.
                    await cardholderEntity.ReloadAsync(false);
                    RaisePropertyChanged(string.Empty);
                }
                else
                {
                    // On a non-OK response, the failure is logged, a toast is shown, and the
                    // original entity is left unchanged.
                    _logger.LogError("Updating AccessStatus to {AccessStatus} for cardholder entity {CardholderEntityId} failed with HttpStatusCode {RestResponseStatusCode}",
                        newAccessStatus, cardholderEntity.Id, restResponse.StatusCode);
                    ToastMessageService.DisplayShortToast(ResourcesProviderService.GetString("STE_LABEL_OPERATION_FAILED"));
                }
            }
        }
        catch (Exception ex)
        {
            // Failures from the copy, the update or the reload are logged and shown as a toast,
            // not rethrown, so the command never faults.
            _logger.LogError(ex, "Updating AccessStatus to {AccessStatus} for cardholder entity {CardholderEntityId} failed",
                newAccessStatus, cardholderEntity.Id);
            ToastMessageService.DisplayShortToast(ResourcesProviderService.GetString("STE_LABEL_OPERATION_FAILED"));
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Activation stamps the activation date with the current UTC time and sets the expiration mode
    /// to "DontExpire".
    /// </summary>
    private void ActivatedStatusUpdater(ICardholderEntity cardholderEntity)
    {
        cardholderEntity.AccessStatus = "Active";
        cardholderEntity.ActivationDate = DateTime.UtcNow;
        cardholderEntity.ExpirationMode = "DontExpire";
    }

    /// <summary>
    /// Deactivation leaves ActivationDate unchanged and also sets the expiration mode to
    /// "DontExpire".
    /// </summary>
    private void DeactivatedStatusUpdater(ICardholderEntity cardholderEntity)
    {
        cardholderEntity.AccessStatus = "Inactive";
        cardholderEntity.ExpirationMode = "DontExpire";
    }
}
