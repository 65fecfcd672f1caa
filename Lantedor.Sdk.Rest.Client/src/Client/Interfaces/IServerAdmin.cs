using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Rest Server Admin interface.
    /// </summary>
    public interface IServerAdmin : IFieldObject
    {
        #region Properties
        /// <summary>
        /// The server's certificate thumbprint.
        /// </summary>
        string CertificateThumbprint { get; }

        /// <summary>
        /// Property's HttpPort.
        /// </summary>
        int HttpPort { get; }

        /// <summary>
        /// Property's HttpsPort.
        /// </summary>
        int HttpsPort { get; }

        /// <summary>
        /// Property's Id.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Property's MainServer.
        /// </summary>
        bool MainServer { get; }

        /// <summary>
        /// Property's Running.
        /// </summary>
        bool Running { get; set; }

        /// <summary>
        /// Property's ServerName.
        /// </summary>
        string ServerName { get; }

        /// <summary>
        /// Property's SignalRDisconnectTimeout.
        /// </summary>
        int SignalRDisconnectTimeout { get; set; }

        /// <summary>
        /// Property's SignalRKeepAlive.
        /// </summary>
        int SignalRKeepAlive { get; set; }

        /// <summary>
        /// Property's Version.
        /// </summary>
        string Version { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Creates directory on the server.
        /// </summary>
        /// <param name="remoteDirectory">The remote directory path.</param>
        /// <returns></returns>
        Task<IRestResponse> CreateDirectoryAsync(string remoteDirectory);

        /// <summary>
        /// Does directory exist on the server.
        /// </summary>
        /// <param name="remoteDirectory">The remote directory path.</param>
        /// <returns></returns>
        Task<bool> DoesDirectoryExistAsync(string remoteDirectory);

        /// <summary>
        /// Does the File exist on the server.
        /// </summary>
        /// <param name="remoteFile">The remote file path.</param>
        /// <returns></returns>
        Task<bool> DoesFileExistAsync(string remoteFile);

        /// <summary>
        /// Retrieves a list of Certificate asynchronously.
        /// </summary>
        /// <returns></returns>
        Task<ObservableCollection<ICertificate>> GetAvailableCertificatesAsync();

        /// <summary>
        /// Gets all files in folder on the server.
        /// </summary>
        /// <param name="remoteFolder">The remote folder path.</param>
        /// <returns></returns>
        Task<List<string>> GetFilesAsync(string remoteFolder);
        #endregion
    }
}
