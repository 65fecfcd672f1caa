/*
 * Describes a cardholder shown as an entity item: identity and expiry details, access status, a
 * picture that can be loaded, fetched, added or deleted asynchronously, activate and deactivate
 * commands with their texts and enabled states, and a credentials lookup; it is also disposable.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

public interface ICardholderItem : IEntityItem, IDisposable
{
    bool IsBusy { get; set; }

    /// <summary>
    /// One of Valid, RemovedLocally or RemovedRemotely.
    /// </summary>
    public ValidityState ValidityState { get; set; }

    Guid Id { get; }
    string FirstName { get; }
    string LastName { get; }
    DateTime? ActivationDate { get; }
    DateTime? ExpirationDate { get; }
    string ExpirationMode { get; }
    int ExpirationDuration { get; }
    string AccessStatus { get; }


    bool HasPicture { get; }
    bool IsPictureLoading { get; set; }
    bool CanChangePicture { get; }

    string PictureData { get; set; }

    bool IsVisitor { get; }
    bool IsFederated { get; }

    ICommand ActivateCommand { get; }
    ICommand DeactivateCommand { get; }
    string ActivateCommandText { get; }
    string DeactivateCommandText { get; }
    bool CanActivateCommandExecute { get; }
    bool CanDeactivateCommandExecute { get; }

    Task DeletePictureAsync();

    Task AddPictureAsync(string pictureData);

    Task<string> GetPictureAsync();

    Task LoadPictureAsync(Transaction? transaction = null);


    Task<ObservableCollection<IEntity>> GetCredentialsAsync();
}
