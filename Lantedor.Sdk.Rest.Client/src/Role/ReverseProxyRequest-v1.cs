namespace Lantedor.Sdk.Rest.Client.Role
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Lantedor.Sdk.Rest.Client.Role.Config;
    using Lantedor.Sdk.Rest.Client.Role.Helpers;


    /// <summary>
    /// Attribute used to mark a method as a ReverseProxy request method handler.
    /// 
    /// It will be invoked when there is a request made to a the URL: {Role Id}:{Secured Port}/{Path}
    /// </summary>
    public class ReverseProxyRequestAttribute : Attribute
    {
        /// <summary>
        /// Both single-verb overloads wrap their arguments in one-element arrays and chain to the
        /// array constructor, so all three forms end up with the same list-based state.
        /// </summary>
        public ReverseProxyRequestAttribute(bool secure, string handlerName, int priority, string verb, string path)
            : this(secure, handlerName, priority, new[] { verb }, new[] { path })
        {
        }

        public ReverseProxyRequestAttribute(bool secure, string handlerName, int priority, string verb, string[] paths)
            : this(secure, handlerName, priority, new[] { verb }, paths)
        {
        }

        /// <summary>
        /// Verbs and paths are copied into new lists, so changing the caller's arrays afterwards
        /// does not change the attribute; a null array throws here when the attribute is
        /// constructed.
        /// </summary>
        public ReverseProxyRequestAttribute(bool secure, string handlerName, int priority, string[] verbs, string[] paths)
        {
            HandlerName = handlerName;
            Priority = priority;
            Verbs = new List<string>();
            Paths = new List<string>();
            Secure = secure;

            foreach (string p in paths)
            {
                Paths.Add(p);
            }

            foreach (string v in verbs)
            {
                Verbs.Add(v);
            }
        }

        /// <summary>
        /// True marks the handler for the secured port named in the summary above.
        /// </summary>
        public bool Secure { get; private set; }
        public int Priority { get; private set; }
        public List<string> Verbs { get; private set; }
        public List<string> Paths { get; private set; }

        public string HandlerName { get; private set; }
    }


    /// <summary>
    /// Represents a forwarded request on the target server
    /// </summary>
    public class ReverseProxyRequest<U>
        where U : RestRoleConfigToolData, new()
    {
        /// <summary>
        /// Send the request.
        /// 
        /// Override this method to change the requests headers.
        /// </summary>
        public virtual Task<HttpResponseMessage> SendAsync(IService<U> service, HttpClient client, HttpRequestMessage originalRequest, HttpRequestMessage clonedRequest, string localPath, string remotePath, CancellationToken cancellationToken)
        {
            // ResponseHeadersRead returns as soon as the headers arrive, so the body can be
            // streamed to the caller without being buffered first. An override that swaps this
            // option changes that behaviour.
            return client.SendAsync(clonedRequest, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
        }

        /// <summary>
        /// Modify the content from the response into a json object.
        /// </summary>
        public async Task<HttpResponseMessage> ModifyRestResponseAsync(HttpResponseMessage httpResponseMessage, Func<JObject, JObject> resolver)
        {
            // Responses without content or without a Content-Type header are returned unchanged.
            if (httpResponseMessage.Content?.Headers?.ContentType != null)
            {
                // Only an exact "application/json" media type is rewritten; other types, such as
                // "application/problem+json", pass through untouched.
                if (httpResponseMessage.Content.Headers.ContentType.MediaType == "application/json")
                {
                    var content = await httpResponseMessage.Content.ReadAsByteArrayAsync();

                    var stringContent = Encoding.UTF8.GetString(content);

                    // A body that is not a JSON object, such as an array or invalid JSON, throws
                    // here and the response is not replaced.
                    JObject obj = JObject.Parse(stringContent);

                    // The new content carries only the JSON media type and UTF-8; any other
                    // content headers on the original content are not copied over.
                    httpResponseMessage.Content = new StringContent(resolver(obj).ToString(), Encoding.UTF8, System.Net.Mime.MediaTypeNames.Application.Json);
                }
            }

            return httpResponseMessage;
        }
    };
}
