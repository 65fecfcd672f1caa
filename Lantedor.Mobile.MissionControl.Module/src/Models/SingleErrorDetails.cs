/*
 * Immutable error description with a status code, message and details text, built by Json.NET
 * through the three-argument constructor or directly with two arguments.
 */
using Lantedor.Mobile.Core.Extensions;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;

namespace Lantedor.Mobile.MissionControl.Models
{    public class SingleErrorDetails
    {
        public int StatusCode { get; }

        public string Message { get; }

        public string Details { get; }

        [JsonConstructor]
        public SingleErrorDetails(int statusCode, string message, string details)
        {
            StatusCode = statusCode;
            Message = message;
            // A null details becomes an empty string, and the two-argument constructor passes an
            // empty string, so Details is never null.
            Details = details ?? string.Empty;
        }

        public SingleErrorDetails(int statusCode, string message)
            : this(statusCode, message, string.Empty)
        {
        }
    }
}
