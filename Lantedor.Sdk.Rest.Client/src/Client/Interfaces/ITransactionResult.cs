/*
 * Record of one outcome: an index, HTTP status code, result string, URI, verb and an untyped
 * Context object.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using System.Net;

    public interface ITransactionResult
    {
        object Context { get; set; }

        int Index { get; set; }

        string Result { get; set; }

        HttpStatusCode StatusCode { get; set; }

        string Uri { get; set; }
        string Verb { get; set; }
    }
}
