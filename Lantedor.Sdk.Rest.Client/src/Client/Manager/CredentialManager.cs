/*
 * CredentialManager posts three credential workflow requests through the inherited
 * ExecuteRequestTransactionAsync. Each call supplies a workflow name, a JSON body and a handler
 * lambda. The handler turns a 201 Created or 200 OK response into a result, and any other status
 * into Guid.Empty or null rather than an exception. Request bodies are FieldObject subclasses
 * serialized with ToJson(false). The nested classes define the field-backed shapes for
 * manual-entry input, its per-field values and the two decoded result types.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Manager
{
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Attributes;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// The credential manager is used to manage credentials.
    /// </summary>
    public class CredentialManager : EntityManager, ICredentialManager
    {
        /// <summary>
        /// Hands the credentials entity path to EntityManager; the workflow names below are passed
        /// separately to the same inherited request helper.
        /// </summary>
        public CredentialManager():base("v2/entities/Credentials")
        {
        }

        /// <summary>
        /// Posts the manual entry's JSON to the manual-entry workflow and resolves to the Id the
        /// server returns for the created credential.
        /// </summary>
        public Task<Guid> CreateFromAsync(IManualEntry value, CancellationToken? token = null)
        {
            const string uri = "credentialmanualentryworkflow";

            // The lambda contains no await, so it runs synchronously and its result, or any
            // exception thrown by Parse, is wrapped in the returned task.
            Func<IRestResponse, Task<Guid>> handler = async (response) =>
            {
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {
                    Newtonsoft.Json.Linq.JObject jo = Newtonsoft.Json.Linq.JObject.Parse(response.Body);
                    // Parses the whole response body as a JSON object and reads its Id property as
                    // the result Guid.
                    return jo.SelectGuidToken("Id").Value;
                }
                // Any status other than 201 or 200, for example 400, resolves to Guid.Empty, so
                // callers must compare against Guid.Empty to detect failure.
                return Guid.Empty;
            };

            return ExecuteRequestTransactionAsync(uri, "POST", value.ToJson(false), handler, token);
        }

        /// <summary>
        /// Sends raw XML credential data to the decoding workflow and resolves to the Format and
        /// Code the server reports, or null on a non-success status.
        /// </summary>
        public Task<IDecodedCredential> DecodeUnknownCredentialAsync(string xmlData, CancellationToken? token = null)
        {
            const string uri = "decodeunknowncredential";

            Func<IRestResponse, Task<IDecodedCredential>> handler = async (response) =>
            {
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {
                    IDecodedCredential decodedCredential = new DecodedCredential();
                    // Copies the fields returned by response.Get() into the new DecodedCredential,
                    // replacing its empty-string defaults where the response supplies them.
                    decodedCredential.LoadFields(response.Get());
                    return decodedCredential;
                }
                return null;
            };

            // The XML string travels as the single field XmlData of an ad hoc FieldObject, not as
            // the request body itself.
            FieldObject fieldObject = new FieldObject();
            fieldObject.SetField("XmlData", xmlData);

            return ExecuteRequestTransactionAsync(uri, "POST", fieldObject.ToJson(false), handler, token);
        }

        /// <summary>
        /// Packs the format Guid, facility and card number into one JSON body and resolves to the
        /// unique id the workflow returns, or null on a non-success status.
        /// </summary>
        public Task<IUndecodedWeigandInfo> GetUndecodedWiegandUniqueWorkflowAsync(Guid format, long facility, long cardNumber, CancellationToken? token = null)
        {
            const string uri = "undecodedwieganduniqueworkflow";

            Func<IRestResponse, Task<IUndecodedWeigandInfo>> handler = async (response) =>
            {
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {
                    IUndecodedWeigandInfo info = new UndecodedWeigandInfo();
                    info.LoadFields(response.Get());
                    return info;
                }
                return null;
            };


            FieldObject fieldObject = new FieldObject();
            fieldObject.SetField("Format", format);
            fieldObject.SetField("Facility", facility);
            fieldObject.SetField("CardNumber", cardNumber);

            return ExecuteRequestTransactionAsync(uri, "POST", fieldObject.ToJson(false), handler, token);
        }

        /// <summary>
        /// Result of the undecoded Wiegand workflow, holding only UniqueId.
        /// </summary>
        public class UndecodedWeigandInfo : FieldObject, IUndecodedWeigandInfo
        {
            [Field("UniqueId")]
            public string UniqueId
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Defaults UniqueId to an empty string.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("UniqueId", "");
            }
        }

        /// <summary>
        /// Result of credential decoding: the format and code, both kept as strings.
        /// </summary>
        public class DecodedCredential : FieldObject, IDecodedCredential
        {
            [Field("Format")]
            public string Format
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            [Field("Code")]
            public string Code
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            /// <summary>
            /// Both fields default to empty strings, so a response that omits either still leaves a
            /// non-null value.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("Format", "");
                SetField("Code", "");
            }
        }

        /// <summary>
        /// One field name and value pair, an element of ManualEntry.Values.
        /// </summary>
        public class FormatFieldValue : FieldObject, IFormatFieldValue
        {
            [Field("FieldName")]
            public string FieldName
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            [Field("Value")]
            public string Value
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            public override void InitializeAllFields()
            {
                SetField("FieldName", "");
                SetField("Value", "");
            }
        }

        /// <summary>
        /// Input for CreateFromAsync, serialized whole with ToJson(false) as the request body.
        /// </summary>
        public class ManualEntry : FieldObject, IManualEntry
        {
            [Field("Name")]
            public string Name
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            [Field("AccessStatus")]
            public string AccessStatus
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            [Field("Cardholder")]
            public Guid Cardholder
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            [Field("ExpirationMode")]
            public string ExpirationMode
            {
                get { return GetField(); }
                set { SetField(value); }
            }

            [Field("ExpirationDate")]
            public DateTime ExpirationDate
            {
                get { return GetField<DateTime>(); }
                set { SetField(value); }
            }

            [Field("ActivationDate")]
            public DateTime ActivationDate
            {
                get { return GetField<DateTime>(); }
                set { SetField(value); }
            }

            [Field("ExpirationDuration")]
            public int ExpirationDuration
            {
                get { return GetField<int>(); }
                set { SetField(value); }
            }

            [Field("Format")]
            public Guid Format
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            [Field("Partition")]
            public Guid Partition
            {
                get { return GetField<Guid>(); }
                set { SetField(value); }
            }

            [Field("Values")]
            public IList<IFormatFieldValue> Values
            {
                // Builds the list as FormatFieldValue instances exposed through IFormatFieldValue,
                // so callers can read or set entries through the interface.
                get { return GetFieldObjectArray<FormatFieldValue, IFormatFieldValue>(); }
                set { SetFieldArray(value); }
            }

            /// <summary>
            /// Unset Guids default to Guid.Empty, dates to DateTime.MinValue, the duration to 0 and
            /// strings to empty strings.
            /// </summary>
            public override void InitializeAllFields()
            {
                SetField("Name", "");
                SetField("AccessStatus", "");
                SetField("Cardholder", Guid.Empty);
                SetField("ExpirationMode", "");
                SetField("ExpirationDate", DateTime.MinValue);
                SetField("ActivationDate", DateTime.MinValue);
                SetField("ExpirationDuration", 0);
                SetField("Format", Guid.Empty);
                SetField("Partition", Guid.Empty);
                // Values starts as an empty list rather than null, so callers can add entries
                // without assigning a list first.
                SetFieldArray("Values", new List<IFormatFieldValue>());

            }
        }
    }
}
