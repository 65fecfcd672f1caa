/*
 * Wraps a visitor entity as a cardholder item and adds check-in and check-out commands plus
 * picture and related-entity access. Most properties read straight from the wrapped entity through
 * VisitorEntity, so they reflect its current state. The constructor resolves its services, reads
 * the user's two privileges once, and builds both commands with predicates based on the entity's
 * access status and dates. Check-in sends an updated copy with an expiration date, which may be
 * chosen on a time-selector page, and then reloads the entity. Check-out deletes the entity and
 * marks the item as removed locally. Both commands toggle IsBusy, and any entity or busy change
 * makes the commands re-query whether they can execute.
 */
#nullable enable

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;

using CommunityToolkit.Diagnostics;

using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Mobile.Windows.Controls.Pages;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Model;
using Lantedor.Sdk.Rest.Client.Client.Queries;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Attributes;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Windows.Controls.Data
{
    /// <summary>
    /// Class defining a visitor
    /// </summary>
    [Entity("Visitors")]
    [PrivilegeUsage(new[] { "d85b4380-16ee-4cef-ac41-a1795216c397", "a9920d27-cae1-401d-b000-42cbf123f632" })]
    public sealed class VisitorItem : CardholderItemBase
    {
        #region Private Fields

        // Default visit length used by check-in: activating at 10:00 UTC gives a proposed
        // expiration of 10:00 UTC the next day, unless the user picks another time.
        private const int DefaultNbrOfHoursElapsedUntilExpiration = 24;

        // Used by check-out, which is carried out by deleting the visitor entity rather than
        // updating it.
        private readonly IEntityDeleter _entityDeleter;
        private readonly ILogger _logger;
        // Used only to show the expiration time-selector page during check-in.
        private readonly INavigationService _navigationService;

        // Hidden from debugger variable windows; the command is exposed through ActivateCommand,
        // and its bool parameter decides whether the expiration prompt is shown.
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IAsyncCommand<bool> _activateCommand;

        // Hidden from debugger variable windows and exposed through DeactivateCommand, which runs
        // CheckoutAsync.
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IAsyncCommand _deactivateCommand;

        #endregion

        #region Private Properties

        // Throws InvalidOperationException when the wrapped entity is not an IVisitorEntity, so
        // every member that reads it, including the command predicates, fails the same way for the
        // wrong entity type.
        private IVisitorEntity VisitorEntity => Entity as IVisitorEntity ?? throw new InvalidOperationException("Entity must be of type IVisitorEntity");

        #endregion

        #region Public Properties

        /// <inheritdoc/>
        public override string FirstName => VisitorEntity.FirstName;

        /// <inheritdoc/>
        public override string LastName => VisitorEntity.LastName;

        /// <inheritdoc/>
        public override string AccessStatus => VisitorEntity.AccessStatus;

        /// <inheritdoc/>
        public override bool HasPicture => VisitorEntity.HasPicture;

        /// <inheritdoc/>
        public override bool CanChangePicture => !HasPicture;

        /// <summary>
        /// Gets the email address
        /// </summary>
        public string EmailAddress => VisitorEntity.EmailAddress ?? string.Empty;

        /// <summary>
        /// Gets the mobile phone number
        /// </summary>
        public string MobilePhoneNumber => VisitorEntity.HasField("MobilePhoneNumber") ? VisitorEntity.MobilePhoneNumber ?? string.Empty : string.Empty;

        /// <inheritdoc/>
        public override DateTime? ActivationDate => VisitorEntity.ActivationDate;

        /// <inheritdoc/>
        public override DateTime? ExpirationDate => VisitorEntity.ExpirationDate;

        /// <inheritdoc/>
        public override string ExpirationMode => VisitorEntity.ExpirationMode ?? "Expiring";

        /// <inheritdoc/>
        public override int ExpirationDuration => VisitorEntity.ExpirationDuration;

        /// <summary>
        /// Gets a value indicating if the visitor entity is active
        /// </summary>
        public bool IsActive => VisitorEntity.AccessStatus == "Active";

        /// <summary>
        /// Gets a value indicating if the visitor entity is Inactive
        /// </summary>
        public bool IsInactive => VisitorEntity.AccessStatus == "Inactive";

        /// <summary>
        /// Gets a value indicating if the visitor entity is Expired
        /// </summary>
        public bool IsExpired => VisitorEntity.AccessStatus == "Expired";

        /// <summary>
        /// Gets a value indicating if the visitor entity is Active or Expired
        /// </summary>
        public bool IsActiveOrExpired => IsActive || IsExpired;

        /// <inheritdoc/>
        public override bool IsVisitor => VisitorEntity.IsVisitor;

        /// <summary>
        /// Gets a value indicating if escort is mandatory
        /// </summary>
        public bool MandatoryEscort => VisitorEntity.MandatoryEscort;

        /// <summary>
        /// Gets the first escort group id
        /// </summary>
        public Guid FirstEscortGroupId => VisitorEntity.Escort;

        /// <summary>
        /// Gets the second escort group id
        /// </summary>
        public Guid SecondEscortGroupId => VisitorEntity.Escort2;

        /// <inheritdoc/>
        public sealed override bool CanActivateCommandExecute => ActivateCommand.CanExecute(null);

        /// <inheritdoc/>
        public sealed override bool CanDeactivateCommandExecute => DeactivateCommand.CanExecute(null);

        /// <summary>
        /// Does the user have check-in visitor privilege
        /// </summary>
        public bool HasCheckInPrivilege { get; }

        /// <summary>
        /// Does the user have check-out visitor privilege
        /// </summary>
        public bool HasCheckOutPrivilege { get; }

        /// <summary>
        /// Gets a value indicating if the user can check-in this visitor
        /// </summary>
        public bool CanBeCheckedIn => (VisitorEntity.ActivationDate == DateTime.MinValue || VisitorEntity.ActivationDate > DateTime.UtcNow) &&
                                      IsInactive &&
                                      !IsFederated &&
                                      HasCheckInPrivilege;

        /// <summary>
        /// Gets a value indicating if the user can check-out this visitor
        /// </summary>
        public bool CanBeCheckedOut => !IsFederated &&
                                       HasCheckOutPrivilege &&
                                       (IsActive || IsExpired);

        /// <inheritdoc/>
        public override IAsyncCommand<bool> ActivateCommand => _activateCommand;

        /// <inheritdoc/>
        public override IAsyncCommand DeactivateCommand => _deactivateCommand;

        /// <inheritdoc/>
        public override string ActivateCommandText { get; }

        /// <inheritdoc/>
        public override string DeactivateCommandText { get; }

        /// <summary>
        /// Command to be executed after a successful checkout
        /// </summary>
        public ICommand? OnCheckoutSuccessfulCommand { get; set; }

        #endregion

        #region Lifetime

        /// <summary>
        /// VisitorItem constructor
        /// </summary>
        /// <param name="entity">The visitor entity associated with this item</param>
        public VisitorItem(IEntity entity) : base(entity)
        {
            // The resolver must be able to supply every one of these services when the item is
            // constructed, since they are fetched here and kept for the item's lifetime.
            _logger = InstanceResolver.Resolve<ILogger<CardholderItemBase>>();
            _entityDeleter = InstanceResolver.Resolve<IEntityDeleter>();
            _navigationService = InstanceResolver.Resolve<INavigationService>();

            var currentUserIdentityClaimsService = InstanceResolver.Resolve<IUserIdentityClaimsService>();
            var commandBuilder = InstanceResolver.Resolve<ICommandBuilder>();

            // Both privileges are read once here and stored in get-only properties, so a later
            // change to the user's claims does not affect an existing item.
            HasCheckInPrivilege = currentUserIdentityClaimsService.HasPrivilege("d85b4380-16ee-4cef-ac41-a1795216c397");
            HasCheckOutPrivilege = currentUserIdentityClaimsService.HasPrivilege("a9920d27-cae1-401d-b000-42cbf123f632");

            // The command's bool parameter is passed to CheckInAsync as promptForExpiration, while
            // CanExecute ignores it and depends only on CanBeCheckedIn.
            _activateCommand = commandBuilder
                .ThatObservesProperty(() => CanBeCheckedIn)
                .Build<bool>(CheckInAsync, _ => CanBeCheckedIn);

            // Check-out can run only while CanBeCheckedOut holds: the visitor is not federated,
            // the user has the check-out privilege, and the status is Active or Expired.
            _deactivateCommand = commandBuilder
                .ThatObservesProperty(() => CanBeCheckedOut)
                .Build(CheckoutAsync, () => CanBeCheckedOut);

            // Button labels are looked up once at construction.
            ActivateCommandText = ResourcesProviderService.GetString("STE_LABEL_CHECK_IN");
            DeactivateCommandText = ResourcesProviderService.GetString("STE_LABEL_CHECK_OUT");
        }

        #endregion

        #region Public Methods

        /// <inheritdoc/>
        public override async Task<string?> GetPictureAsync()
        {
            Guard.IsNotNull(VisitorEntity, nameof(VisitorEntity));
            var pictureData = await VisitorEntity.GetPictureAsync();
            // Yields null when the entity returns no picture data, rather than throwing.
            return pictureData?.Data;
        }

        /// <inheritdoc/>
        public override async Task LoadPictureAsync(Transaction? transaction)
        {
            Guard.IsNotNull(VisitorEntity, nameof(VisitorEntity));

            // Without a transaction the picture is fetched and assigned right away; with one, the
            // request is handed to the transaction together with a callback that assigns
            // PictureData from the returned image.
            if (transaction is null)
            {
                PictureData = await GetPictureAsync();
            }
            else
            {
                await transaction.QueueAsync(VisitorEntity.GetPictureAsync(), visitorImage =>
                {
                    PictureData = visitorImage.Data;
                    return Task.CompletedTask;
                });
            }
        }

        /// <inheritdoc/>
        public override async Task DeletePictureAsync()
        {
            Guard.IsNotNull(VisitorEntity, nameof(VisitorEntity));

            // A visitor without a picture needs no request, so the method returns without
            // contacting the server.
            if (!VisitorEntity.HasPicture)
            {
                return;
            }

            var response = await VisitorEntity.DeletePictureAsync();
            // Only 200 counts as success; any other status, even another 2xx code, is logged and
            // raised as an InvalidOperationException to the caller.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                _logger.LogError("An error occurred while deleting picture on visitor {Name} ({Id})", Name, Id);
                throw new InvalidOperationException("");
            }
        }

        /// <inheritdoc/>
        public override async Task AddPictureAsync(string imageData)
        {
            Guard.IsNotNull(VisitorEntity, nameof(VisitorEntity));

            // Each call builds a new image with a fresh GuidValue around the supplied data.
            var picture = new VisitorEntity.VisitorImage
            {
                GuidValue = Guid.NewGuid(),
                Data = imageData,
            };

            var pictureData = await VisitorEntity.AddPictureAsync(picture);
            // A null result from the entity is treated as a failed upload.
            if (pictureData is null)
            {
                _logger.LogError("An error occurred while adding picture on visitor {Name} ({Id})", Name, Id);
                throw new InvalidOperationException("");
            }
        }

        /// <inheritdoc />
        public override Task<ObservableCollection<IEntity>> GetGroupsAsync()
        {
            // The filter asks for all groups except those hidden from the UI, and a null task from
            // the entity becomes an empty collection. The three methods below follow the same
            // pattern.
            return VisitorEntity.GetCardholdergroupsAsync(new QueryFilter("*") { DisplayHiddenFromUI = false }) ??
                   Task.FromResult(new ObservableCollection<IEntity>());
        }

        /// <inheritdoc />
        public override Task<ObservableCollection<IEntity>> GetCredentialsAsync()
        {
            return VisitorEntity.GetCredentialsAsync(new QueryFilter("*") { DisplayHiddenFromUI = false }) ??
                   Task.FromResult(new ObservableCollection<IEntity>());
        }

        /// <inheritdoc />
        public override Task<ObservableCollection<IEntity>> GetAccessRulesAsync()
        {
            return VisitorEntity.GetAccessPointRulesAsync(new QueryFilter("*") { DisplayHiddenFromUI = false }) ??
                   Task.FromResult(new ObservableCollection<IEntity>());
        }

        /// <inheritdoc />
        public override Task<ObservableCollection<IEntity>> GetPartitionsAsync()
        {
            return VisitorEntity.GetPartitionsAsync(new QueryFilter("*") { DisplayHiddenFromUI = false }) ??
                   Task.FromResult(new ObservableCollection<IEntity>());
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);

            // A busy change makes both commands re-query CanExecute so bound buttons refresh while
            // an operation runs and after it ends.
            if (args.PropertyName == nameof(IsBusy))
            {
                ActivateCommand.RaiseCanExecuteChanged();
                DeactivateCommand.RaiseCanExecuteChanged();
            }
        }

        /// <inheritdoc/>
        protected override void OnEntityPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // CanBeCheckedIn and CanBeCheckedOut derive from entity fields such as AccessStatus
            // and ActivationDate, so any entity change re-evaluates both commands.
            base.OnEntityPropertyChanged(sender, e);

            ActivateCommand.RaiseCanExecuteChanged();
            DeactivateCommand.RaiseCanExecuteChanged();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Perform a check-in on this visitor entity using given information.
        /// </summary>
        /// <param name="promptForExpiration">True if an expiration prompt should be shown</param>
        private async Task CheckInAsync(bool promptForExpiration = true)
        {
            // Captured once so the update, the reload and the log messages in catch all refer to
            // the same entity.
            var visitorEntity = VisitorEntity;

            if (visitorEntity is null)
            {
                return;
            }

            // Set before the try so the finally block clears it on every exit path, including the
            // federated and cancelled returns.
            IsBusy = true;

            try
            {
                // Federated visitors cannot be edited here; the user gets a toast and no request
                // is sent.
                if (IsFederated)
                {
                    ToastMessageService.DisplayShortToast(ResourcesProviderService.GetString("STE_MESSAGE_INFO_SHORT_EDITING_FEDERATED_ENTITIES_NOT_SUPPORTED"));
                    return;
                }

                // Activation is the current UTC time, and the default expiration is
                // DefaultNbrOfHoursElapsedUntilExpiration hours later.
                var activationDate = DateTime.UtcNow;
                var expirationDate = activationDate.AddHours(DefaultNbrOfHoursElapsedUntilExpiration);

                if (promptForExpiration)
                {
                    // The page opens on the default expiration and takes the activation time as
                    // its minimum date; a null result means the user cancelled, and then the
                    // check-in stops without any update.
                    var result = await PromptForExpirationDateTimeAsync(expirationDate, activationDate);
                    if (result is not null)
                    {
                        expirationDate = result.Value;
                    }
                    else
                    {
                        return;
                    }
                }

                // The changes go into a copy built from the current entity, so the wrapped entity
                // keeps its old values until the reload after a successful update.
                var updatedVisitorEntity = new VisitorEntity(visitorEntity)
                {
                    AccessStatus = "Active",
                    ExpirationMode = "Expiring",
                    ExpirationDate = expirationDate,
                    ActivationDate = activationDate,
                    VisitDate = activationDate
                };

                if (visitorEntity.ExpirationDate == DateTime.MinValue)
                {
                    updatedVisitorEntity.ExpirationDate = expirationDate;
                }

                // A non-200 status is logged and shown as a failure toast, while an exception is
                // only logged, so it produces no toast.
                var restResponse = await EntityUpdater.UpdateAsync(updatedVisitorEntity);

                if (restResponse.StatusCode == HttpStatusCode.OK)
                {
                    // Reloading before raising the notification lets listeners re-read the values
                    // the server now holds rather than the old ones.
                    await visitorEntity.ReloadAsync(false);
                    RaisePropertyChanged(string.Empty);
                }
                else
                {
                    _logger.LogError("Doing a check-in on visitor entity {VisitorEntityId} failed with HttpStatusCode {RestResponseStatusCode}", visitorEntity.Id, restResponse.StatusCode);
                    ToastMessageService.DisplayShortToast(ResourcesProviderService.GetString("STE_LABEL_OPERATION_FAILED"));
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Doing a check-in on visitor entity {VisitorEntityId} failed.", visitorEntity.Id);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Displays prompt for choosing an expiration date-time based on the specified parameters.
        /// </summary>
        /// <param name="initialDateTime">Initial date-time.</param>
        /// <param name="minimumDateTime">Minimum date-time</param>
        /// <returns>Date-time chosen by user or null if the prompt is cancelled.</returns>
        private async Task<DateTime?> PromptForExpirationDateTimeAsync(DateTime initialDateTime, DateTime minimumDateTime)
        {
            // The title comes from resources, and both dates are passed through unchanged.
            var pageParameters = new TimeSelectorParameters
            {
                InitialTime = initialDateTime,
                MinimumDate = minimumDateTime,
                Title = ResourcesProviderService.GetString("STE_LABEL_EXPIRATION")
            };

            // Waits for the page to close and returns whatever DateTime? it produced, which the
            // caller treats as null when cancelled.
            var pageResult = await _navigationService.NavigateAsyncWithResult<DateTime?>(Pages.Pages.TimeSelector.Id, pageParameters, true);

            return pageResult.Result;
        }

        /// <summary>
        /// Perform a check-out on this visitor entity using given information.
        /// </summary>
        private async Task CheckoutAsync()
        {
            var visitorEntity = VisitorEntity;

            if (visitorEntity is null)
            {
                return;
            }

            // As in check-in, busy is set before the try so the finally always resets it.
            IsBusy = true;

            try
            {
                if (IsFederated)
                {
                    ToastMessageService.DisplayShortToast(ResourcesProviderService.GetString("STE_MESSAGE_INFO_SHORT_EDITING_FEDERATED_ENTITIES_NOT_SUPPORTED"));
                    return;
                }

                // The visitor is checked out by deleting its entity on the server by Id.
                var restResponse = await _entityDeleter.DeleteAsync(visitorEntity.Id);

                if (restResponse.StatusCode == HttpStatusCode.OK)
                {
                    // On success the item is marked as removed locally, and then the optional
                    // callback command receives this item as its parameter.
                    ValidityState = ValidityState.RemovedLocally;
                    OnCheckoutSuccessfulCommand?.Execute(this);
                }
                else
                {
                    // A non-200 status is raised here so that it takes the same path as a thrown
                    // request error: logging and a failure toast in the catch block.
                    throw new Exception($"Check-out on visitor entity {visitorEntity.Id} returned HttpStatusCode {restResponse.StatusCode}");
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to check-out visitor with Id {VisitorId}.", visitorEntity.Id);
                ToastMessageService.DisplayShortToast(ResourcesProviderService.GetString("STE_LABEL_OPERATION_FAILED"));
            }
            finally
            {
                IsBusy = false;
            }
        }
    }

    #endregion
}
