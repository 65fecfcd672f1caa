/*
 * Bindable contact used for lists and selection, copied from a domain Contact through FromData and
 * refreshed in place through Update. Equality and hashing are value-based over six fields, so two
 * separate instances holding the same values compare equal.
 */
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Sipelia.Data.Models;

public sealed class ContactModel : Bindable
{
    private int _extension;
    public int Extension
    {
        get => _extension;
        set => SetProperty(ref _extension, value);
    }

    public Guid Id { get; set; }

    private bool _isFavorite;
    public bool IsFavorite
    {
        get => _isFavorite;
        // The private setter means IsFavorite changes only through the constructor or Update.
        private set => SetProperty(ref _isFavorite, value);
    }

    private string _name;
    public string Name
    {
        get => _name;
        set => SetProperty(ref _name, value);
    }

    private ContactStatus _status;
    public ContactStatus Status
    {
        get => _status;
        set => SetProperty(ref _status, value);
    }

    private ContactMobileStatus _mobileStatus;
    public ContactMobileStatus MobileStatus
    {
        get => _mobileStatus;
        set => SetProperty(ref _mobileStatus, value);
    }

    /// <summary>
    /// Type, like Id, is a plain auto-property with no change notification.
    /// </summary>
    public ContactType Type { get; set; }

    public ContactModel(Guid id, string name, int extension, ContactType type, ContactStatus status, ContactMobileStatus contactMobileStatus, bool isFavorite)
    {
        Id = id;
        Name = name;
        Extension = extension;
        Type = type;
        Status = status;
        MobileStatus = contactMobileStatus;
        IsFavorite = isFavorite;
    }
    
    public static ContactModel FromData(Contact data) => new(data.Id, data.Name, data.Extension, data.Type, data.Status, data.MobileStatus, data.IsFavorite);

    public override bool Equals(object obj)
    {
        // MobileStatus is left out of the comparison, so contacts that differ only in MobileStatus
        // compare equal.
        return obj is ContactModel contactModel &&
               Extension == contactModel.Extension &&
               Id.Equals(contactModel.Id) &&
               IsFavorite == contactModel.IsFavorite &&
               Name == contactModel.Name &&
               Status == contactModel.Status &&
               Type == contactModel.Type;
    }

    /// <summary>
    /// Hashes the fields Equals compares, so equal contacts hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        return HashCode.Combine(Id, Extension, IsFavorite, Name, Status, Type);
    }

    /// <summary>
    /// Copies only Extension, Status, Name and IsFavorite, each through its notifying setter; Id,
    /// Type and MobileStatus keep their current values.
    /// </summary>
    public void Update(ContactModel updatedContact)
    {
        Extension = updatedContact.Extension;
        Status = updatedContact.Status;
        Name = updatedContact.Name;
        IsFavorite = updatedContact.IsFavorite;
    }
}
