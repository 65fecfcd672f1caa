using Lantedor.Sdk.Rest.Client.Attributes;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents an Client/Server pair
    /// </summary>
    public interface IApplicationEntity : IEntity
    {
        /// <summary>
        /// Version of the application that is currently active, even for Auto-updated applications.
        /// </summary>
        [Field("ApplicationVersion")]
        [FieldValidFlags(FieldValidFlags.All)]
        string ApplicationVersion { get; set; }

        /// <summary>
        /// Flags whether the application is an SDK, standard, mobile, or web application.
        /// </summary>
        [Field("AppType")]
        string AppType { get; set; }

        /// <summary>
        /// Owner of the external application.
        /// </summary>
        [Field("ExternalApplicationOwner")]
        [FieldValidFlags(FieldValidFlags.All)]
        Guid ExternalApplicationOwner { get; set; }

        /// <summary>
        /// Open application that are kept into backward compatibility mode.
        /// </summary>
        [Field("IsInBackwardCompatibilityMode")]
        [FieldValidFlags(FieldValidFlags.All)]
        bool IsInBackwardCompatibilityMode { get; }

        /// <summary>
        /// Timestamp of the last successful login.
        /// </summary>
        [Field("LastLoggedTimestamp")]
        [FieldValidFlags(FieldValidFlags.All)]
        DateTime LastLoggedTimestamp { get; }

        /// <summary>
        /// Points to the last successful user.
        /// </summary>
        [Field("LastLoggedUser")]
        [FieldValidFlags(FieldValidFlags.All)]
        Guid LastLoggedUser { get; }

        /// <summary>
        /// The session's user. Updated on network auth.
        /// </summary>
        [Field("LoggedUser")]
        [FieldValidFlags(FieldValidFlags.All)]
        Guid LoggedUser { get; set; }

        /// <summary>
        /// Machine name
        /// </summary>
        [Field("MachineName")]
        [FieldValidFlags(FieldValidFlags.Password)]
        string MachineName { get; }

        /// <summary>
        /// Gets the connection type of streaming.
        /// </summary>
        [Field("StreamingVersion")]
        [FieldValidFlags(FieldValidFlags.All)]
        int StreamingVersion { get; }

        /// <summary>
        /// Version of the application that is running (not the last version if it is an Auto-Update application).
        /// </summary>
        [Field("Version")]
        [FieldValidFlags(FieldValidFlags.All)]
        string Version { get; }

        /// <summary>
        /// Gets all monitors linked to this application.
        /// </summary>
        [FieldValidFlags(FieldValidFlags.Monitors)]
        Task<ObservableCollection<IEntity>> GetMonitorsAsync(IQueryFilter?  query = null);
    }
}
