/*
 * Provides the diagnostic result strings Success, Error and Warning and a Values list holding them
 * in that order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// Indicates the result of a diagnostic step.
    /// </summary>
    public class DiagnosticResult
    {
        public const string Success = "Success";

        public const string Error = "Error";

        public const string Warning = "Warning";

        /// <summary>
        /// Warning comes last in Values, at index 2, after Error at index 1.
        /// </summary>
        public static List<string> Values { get; private set; } = new List<string> { Success, Error, Warning };
    }
}
