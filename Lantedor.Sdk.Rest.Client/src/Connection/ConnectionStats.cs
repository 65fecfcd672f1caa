using System;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Connection
{
    /// <summary>
    /// The class Http Method save all information relative to an Http method done during a connection.
    /// </summary>
    public class HttpMethod
    {
        /// <summary>
        /// Gets or sets the uri used for this action.
        /// </summary>
        /// <value>The uri.</value>
        public string Uri { get; set; }

        /// <summary>
        /// Gets or sets the HTTP method used (GET, POST, PUT ...).
        /// </summary>
        /// <value>The method.</value>
        public string Method { get; set; }

        /// <summary>
        /// Gets or sets the body of the request if it has been sent.
        /// </summary>
        /// <value>The message sent.</value>
        public string Body { get; set; }

        /// <summary>
        /// Gets or sets the number of Bytes received relative to this request.
        /// </summary>
        /// <value>The received.</value>
        public long Received { get; set; }

        /// <summary>
        /// Gets or sets the received message timestamp T1.
        /// </summary>
        /// <value>The start.</value>
        public DateTime Start { get; set; }

        /// <summary>
        /// Gets or sets the request acknowledged timestamp T2.
        /// </summary>
        /// <value>The end.</value>
        public DateTime End { get; set; }
    }

    /// <summary>
    /// The class ConnectionStats is part of the debugging interface.
    /// It allows the user to have access to some runtime details on the connection.
    /// This object gives general information on the connection but also the statistics related to the last method called (see HttpMethod).
    /// </summary>
    public class ConnectionStats
    {
        /// <summary>
        /// Gets the total sent bytes.
        /// </summary>
        /// <value>The total sent bytes.</value>
        public long TotalSentBytes { get; private set; }

        /// <summary>
        /// Gets the total received bytes.
        /// </summary>
        /// <value>The total received bytes.</value>
        public long TotalReceivedBytes { get; private set; }

        /// <summary>
        /// Gets the session sent bytes.
        /// </summary>
        /// <value>The session sent bytes.</value>
        public long SessionSentBytes { get; private set; }

        /// <summary>
        /// Gets the session received bytes.
        /// </summary>
        /// <value>The session received bytes.</value>
        public long SessionReceivedBytes { get; private set; }

        /// <summary>
        /// Gets the last methods that have been called.
        /// </summary>
        public List<HttpMethod> LastCommands { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionStats" /> class.
        /// </summary>
        public ConnectionStats()
        {
            LastCommands = new List<HttpMethod>();
        }

        /// <summary>
        /// Adds the HTTP method information to the connection.
        /// </summary>
        /// <param name="uri">The uri used for this action.</param>
        /// <param name="method">The HTTP method used (GET, POST, PUT ...).</param>
        /// <param name="body">The body of the request if it has been sent.</param>
        /// <param name="received">The number of Bytes received relative to this request.</param>
        /// <param name="start">The received message timestamp T1.</param>
        /// <param name="end">The request acknowledged timestamp.</param>
        public void AddHttpMethod(string uri, string method, string body, long received, DateTime start, DateTime end)
        {
            var httpMethod = new HttpMethod();
            httpMethod.Uri = uri;
            httpMethod.Method = method;
            if (body != null)
            {
                // Line breaks are removed first so the stored body is one line, then it is cut to
                // 100 characters.
                httpMethod.Body = body.Replace("\r\n", "").Replace("\n", "");
                if (httpMethod.Body.Length > 100)
                {
                    httpMethod.Body = httpMethod.Body.Substring(0, 100);
                }
            }
            else
            {
                // A missing body is stored as an empty string, so readers never see null.
                httpMethod.Body = "";
            }

            httpMethod.Received = received;
            httpMethod.Start = start;
            httpMethod.End = end;

            // The list itself is the lock, so readers enumerating LastCommands must take the same
            // lock to avoid changes mid-iteration.
            lock (LastCommands)
            {
                LastCommands.Add(httpMethod);
                // Keeps at most the 25 newest entries; the oldest is dropped first.
                if (LastCommands.Count > 25)
                {
                    LastCommands.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Adds the sent byte.
        /// </summary>
        /// <param name="size">The size.</param>
        public void AddSendByte(long size)
        {
            // Counters are updated without a lock, so concurrent callers can lose increments.
            TotalSentBytes += size;
            SessionSentBytes += size;
        }

        /// <summary>
        /// Adds the received byte.
        /// </summary>
        /// <param name="size">The size.</param>
        public void AddReceivedByte(long size)
        {
            TotalReceivedBytes += size;
            SessionReceivedBytes += size;
        }

        /// <summary>
        /// Resets the session stats.
        /// </summary>
        public void ResetSessionStats()
        {
            // Only session counters reset; totals keep growing for the object's lifetime.
            SessionReceivedBytes = 0;
            SessionSentBytes = 0;
        }
    }
}
