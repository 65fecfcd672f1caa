/*
 * Reads and writes server administration settings held as named fields of a REST object rooted at
 * "v2/ServerAdmin", and runs a few file-system queries on that server. Each property maps to one
 * field name through the RestObject base's GetField and SetField. Certificates come back as a
 * field-object relation. The file and directory checks POST a small JSON body and read an "exist"
 * flag from the reply, and file listing sends a GET with the folder as a query parameter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading.Tasks;
using System.Web;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary> Provides information about the current system </summary>
    public class ServerAdmin : RestObject, IServerAdmin
    {
        #region public properties

        /// <inheritdoc/>
        public Guid Id => GetField<Guid>("Id");

        /// <inheritdoc/>
        public string ServerName => GetField("LantedorServer_General_Name");

        /// <inheritdoc/>
        public string Version => GetField("LantedorServer_General_Version");

        /// <inheritdoc/>
        public bool MainServer => GetField<bool>("LantedorServer_General_IsMainServer");

        /// <inheritdoc/>
        public int HttpPort => GetField<int>("LantedorServer_Authentication_HttpPort");

        /// <inheritdoc/>
        public int HttpsPort => GetField<int>("LantedorServer_Authentication_HttpsPort");

        /// <inheritdoc/>
        public string CertificateThumbprint => GetField("LantedorServer_General_CertificateThumbprint");

        /// <inheritdoc/>
        public string CollectionPolicy => GetField("LantedorServer_CollectionPolicy");

        /// <inheritdoc/>
        public bool Running
        {
            // The getter and setter use the same field name, so a value set here is read back from
            // that field; renaming one string without the other would split them.
            get => GetField<bool>("Directory_General_Running");
            set => SetField("Directory_General_Running", value);
        }

        /// <inheritdoc/>
        public int SignalRDisconnectTimeout
        {
            // The getter and setter share one field name and the value is handled as a plain int.
            get => GetField<int>("RestService_SignalRDisconnectTimeout");
            set => SetField("RestService_SignalRDisconnectTimeout", value);
        }

        /// <inheritdoc/>
        public int SignalRKeepAlive
        {
            get => GetField<int>("RestService_SignalRKeepAlive");
            set => SetField("RestService_SignalRKeepAlive", value);
        }

        /// <inheritdoc/>
        public override bool CanExecuteRelations => true;

        #endregion

        /// <summary>
        /// Create a new instance of ServerAdmin.
        /// </summary>
        public ServerAdmin() : base("v2/ServerAdmin")
        {
        }

        /// <inheritdoc/>
        public Task<ObservableCollection<ICertificate>> GetAvailableCertificatesAsync()
        {
            // Each Certificate in the returned collection is identified by its "Thumbprint" field.
            // The relation name is written in lower case here, unlike the mixed-case field names
            // used by the properties.
            return GetFieldObjectRelationAsync<Certificate, ICertificate>(
                "lantedorserver_general_availablecertificates", "Thumbprint", false, true);
        }

        /// <inheritdoc/>
        public async Task<List<string>> GetFilesAsync(string remoteFolder)
        {
            // The folder is URL-encoded so that reserved characters like '&', '#', '?', '+' and
            // spaces stay inside the query parameter.
            string folder = HttpUtility.UrlEncode(remoteFolder);
            // For example, "C:\My Files" is sent as Parent=C%3a%5cMy+Files, because HttpUtility
            // encodes spaces as '+'. A null folder encodes to null, so the query ends at
            // "Parent=".
            var response = await ExecuteRequestAsync("lantedorserver_general_files?Parent=" + folder, "GET");

            // The array from the response is converted by Newtonsoft's ToObject into a list of
            // strings, one entry per file name.
            return response.GetArray().ToObject<List<string>>();
        }

        /// <inheritdoc/>
        public Task<bool> DoesFileExistAsync(string remoteFile)
        {
            // The path goes in a JSON body {"File": remoteFile}, not the URL, so it needs no
            // encoding. The callback turns the raw response into the bool result.
            return ExecuteRequestTransactionAsync("LantedorServer_General_FileExists", "POST", new JObject { { "File", remoteFile } }, response =>
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var json = JObject.Parse(response.Body);

                    // On 200 OK the body is parsed and its "exist" boolean becomes the result.
                    return Task.FromResult(json.SelectBoolToken("exist").Value);
                }

                // Any status other than 200 OK, including server errors, is reported as false and
                // no exception is raised.
                return Task.FromResult(false);
            });
        }

        /// <inheritdoc/>
        public Task<bool> DoesDirectoryExistAsync(string remoteDirectory)
        {
            // Same pattern as DoesFileExistAsync, but the body key is "Directory" and the endpoint
            // is DirectoryExists.
            return ExecuteRequestTransactionAsync("LantedorServer_General_DirectoryExists", "POST", new JObject { { "Directory", remoteDirectory } }, response =>
             {
                 if (response.StatusCode == HttpStatusCode.OK)
                 {
                     var json = JObject.Parse(response.Body);

                     return Task.FromResult(json.SelectBoolToken("exist").Value);
                 }

                 return Task.FromResult(false);
             });
        }

        /// <inheritdoc/>
        public Task<IRestResponse> CreateDirectoryAsync(string remoteDirectory)
        {
            // The raw IRestResponse is returned without checking its status, so the caller must
            // inspect it to know whether the directory was created.
            return ExecuteRequestTransactionAsync("LantedorServer_General_Directories", "POST", new JObject { { "Directory", remoteDirectory } });
        }

        /// <summary>
        /// The Certificate object describes the content of a certificate
        /// </summary>
        public class Certificate : FieldObject, ICertificate
        {
            /// <inheritdoc/>
            public string Thumbprint
            {
                // Each Certificate property reads and writes the field with its own name, so these
                // strings must match the server's field names exactly.
                get => GetField("Thumbprint");
                set => SetField("Thumbprint", value);
            }

            /// <inheritdoc/>
            public string FriendlyName
            {
                get => GetField("FriendlyName");
                set => SetField("FriendlyName", value);
            }

            /// <inheritdoc/>
            public string IssuedTo
            {
                get => GetField("IssuedTo");
                set => SetField("IssuedTo", value);
            }

            /// <inheritdoc/>
            public string IssuedBy
            {
                get => GetField("IssuedBy");
                set => SetField("IssuedBy", value);
            }

            /// <inheritdoc/>
            public DateTime ValidFrom
            {
                // ValidFrom and ValidTo are converted to DateTime by GetField<DateTime>, and the
                // setters store the DateTime value as given.
                get => GetField<DateTime>("ValidFrom");
                set => SetField("ValidFrom", value);
            }

            /// <inheritdoc/>
            public DateTime ValidTo
            {
                get => GetField<DateTime>("ValidTo");
                set => SetField("ValidTo", value);
            }

            /// <inheritdoc/>
            public string RawData
            {
                get => GetField("RawData");
                set => SetField("RawData", value);
            }
        }
    }
}
