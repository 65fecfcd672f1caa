using System;

namespace Lantedor.Mobile.Sipelia.Data.Domain;

/// <summary>
/// The <c>Contact</c> class is a representation of <c>Call</c>'s source or target.
/// </summary>
public class Contact: IEquatable<Contact>, ICloneable
{
    /// <summary>
    /// The default contact, used when the server doesn't provide information about a source or a target.
    /// </summary>
    public static Contact UnknownContact => new Contact(Guid.Empty, "Unknown", 0, ContactType.User, ContactStatus.Offline,ContactMobileStatus.Offline, false);

    /// <summary>
    /// Contact's extension.
    /// </summary>
    public int Extension { get; set; }
    
    /// <summary>
    /// Contact guid identification.
    /// </summary>
    public Guid Id { get; set; }
    
    /// <summary>
    /// Flag indicating whether a contact is a favorite user.
    /// </summary>
    public bool IsFavorite { get; set; }
    
    /// <summary>
    /// Contact name.
    /// </summary>
    public string Name { get; set; }
    
    /// <summary>
    /// Contact status.
    /// </summary>
    public ContactStatus Status { get; set; }
    
    /// <summary>
    /// Contact mobile status.
    /// </summary>
    public ContactMobileStatus MobileStatus { get; set; }
    
    /// <summary>
    /// Contact type (user, group, fragment).
    /// </summary>
    public ContactType Type { get; set; }

    /// <summary>
    /// Parameterless constructor leaves Name null and Id as Guid.Empty until the properties are
    /// set.
    /// </summary>
    public Contact()
    {
    }

    public Contact(Guid id, string name, int extension, ContactType type, ContactStatus status,ContactMobileStatus mobileStatus, bool isFavorite)
    {
        Id = id;
        Name = name;
        Extension = extension;
        Type = type;
        Status = status;
        MobileStatus = mobileStatus;
        IsFavorite = isFavorite;
    }

    public object Clone()
    {
        // Builds a new Contact from all seven properties, MobileStatus included, so the clone
        // compares equal to its source.
        return new Contact(Id, Name, Extension, Type, Status, MobileStatus, IsFavorite);
    }

    public bool Equals(Contact? other)
    {
        // Equality compares every property except MobileStatus, so two contacts that differ only
        // in mobile status count as equal; null never equals a contact.
        return other != null 
               && Id.Equals(other.Id) 
               && Name == other.Name 
               && Extension == other.Extension 
               && Type == other.Type 
               && Status == other.Status
               && IsFavorite == other.IsFavorite;
    }

    public override bool Equals(object? obj)
    {
        // Anything that is not a Contact, including null, becomes null here and so compares
        // unequal.
        return Equals(obj as Contact);
    }

    /// <summary>
    /// Hashes the same fields that Equals compares, leaving out MobileStatus, so equal contacts
    /// always give equal hash codes.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(Id, Extension, IsFavorite, Name, Status, Type);

    public override string ToString()
    {
        // IsFavorite and MobileStatus are not included in this text.
        return $"Id={Id}, Name={Name}, Extension={Extension}, Type={Type}, Status={Status}";
    }
}
