namespace Lantedor.Sdk.Rest.Client.Connection
{
    /// <summary>
    /// HTTP verbs of the entity action requests.
    /// </summary>
    public static class HttpRequestType
    {
        public const string GET = "GET";
        public const string POST = "POST";
        public const string PUT = "PUT";
        public const string DELETE = "DELETE";
    }
}
