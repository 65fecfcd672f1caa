namespace Lantedor.Sdk.Rest.Client.Client.Model;

using Attributes;
using Helpers;
using Interfaces;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

/// <summary>
/// Represents an user application which synchronizes with Directory.
/// </summary>
[EntityType("Applications", typeof(IApplicationEntity), typeof(ApplicationEntity))]
public class ApplicationEntity : Entity, IApplicationEntity
{
    /// <summary>
    /// Gets or sets the software version of the application.
    /// </summary>
    [Field(nameof(ApplicationVersion))]
    [FieldValidFlags(0b00000000_00000010)]
    public string? ApplicationVersion
    {
        get => GetField();
        set => SetField(value);
    }

    /// <summary>
    /// Gets or sets the application type.
    /// </summary>
    [Field(nameof(AppType))]
    public string? AppType
    {
        get => GetField();
        set => SetField(value);
    }

    /// <summary>
    /// Gets or sets the external application owner.
    /// </summary>
    [Field(nameof(ExternalApplicationOwner))]
    [FieldValidFlags(0b00000000_00000010)]
    public Guid ExternalApplicationOwner
    {
        get => GetField<Guid>();
        set => SetField(value);
    }

    /// <summary>
    /// Gets a value indicating whether the application is using an old logon package.
    /// </summary>
    [Field(nameof(IsInBackwardCompatibilityMode))]
    [FieldValidFlags(0b00000000_00000010)]
    public bool IsInBackwardCompatibilityMode
    {
        // This and the other getter-only fields are read from the server only. The client has no
        // way to set them.
        get => GetField<bool>();
    }

    /// <summary>
    /// Gets the last logged time stamp.
    /// </summary>
    [Field(nameof(LastLoggedTimestamp))]
    [FieldValidFlags(0b00000000_00000010)]
    public DateTime LastLoggedTimestamp
    {
        // GetField<DateTime> decides how the timestamp is parsed and what time zone it uses.
        get => GetField<DateTime>();
    }

    /// <summary>
    /// Gets the last logged user.
    /// </summary>
    [Field(nameof(LastLoggedUser))]
    [FieldValidFlags(0b00000000_00000010)]
    public Guid LastLoggedUser
    {
        get => GetField<Guid>();
    }

    /// <summary>
    /// Gets or sets the logged user.
    /// </summary>
    [Field(nameof(LoggedUser))]
    [FieldValidFlags(0b00000000_00000010)]
    public Guid LoggedUser
    {
        get => GetField<Guid>();
        set => SetField(value);
    }

    /// <summary>
    /// Gets the machine name where the role was started.
    /// </summary>
    [Field(nameof(MachineName))]
    [FieldValidFlags(0b00000000_00000010_00000000_00000000)]
    public string? MachineName
    {
        get => GetField();
    }

    /// <summary>
    /// Gets the version of the RESTful communication protocol used by the application.
    /// </summary>
    [Field(nameof(StreamingVersion))]
    [FieldValidFlags(0b00000000_00000010)]
    public int StreamingVersion
    {
        get => GetField<int>();
    }

    /// <summary>
    /// Gets the version of the application.
    /// </summary>
    [Field(nameof(Version))]
    [FieldValidFlags(0b00000000_00000010)]
    public string? Version
    {
        get => GetField();
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public ApplicationEntity() : base("Applications")
    {
    }

    /// <summary>
    /// Clone a <see cref="IEntity"/> as a <see cref="ApplicationEntity"/>
    /// </summary>
    /// <param name="source"></param>
    public ApplicationEntity(IEntity source) : base(source)
    {
    }

    /// <summary>
    /// Gets all active monitors for the application.
    /// </summary>
    /// <param name="query">The query filter.</param>
    /// <returns></returns>
    [FieldValidFlags(0b00000000_00000100)]
    public async Task<ObservableCollection<IEntity>> GetMonitorsAsync(IQueryFilter? query = default)
    {
        // Unlike the alarm relations, this passes true as the third argument, so the monitor
        // lookup differs from the other relation calls in that setting.
        return await GetGuidRelationAsync("Monitors", "Id", true, query);
    }
}
