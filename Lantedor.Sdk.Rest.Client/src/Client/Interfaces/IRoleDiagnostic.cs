using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// RoleDiagnostic interface
    /// </summary>
    public interface IRoleDiagnostic : IFieldObject
    {
        /// <summary>
        /// Source of the diagnostic.
        /// </summary>
        string Context { get; set; }

        /// <summary>
        /// Diagnostic flag (OK = false; Warning = true)
        /// </summary>
        bool Warning { get; set; }

        /// <summary>
        /// Diagnostic result type (OK, Warning, Error, Message or Unknown)
        /// </summary>
        string Result { get; set; }

        /// <summary>
        /// Diagnostic entry's message.
        /// </summary>
        string Message { get; set; }

        /// <summary>
        /// Diagnostic entry's extra details.
        /// </summary>
        string Details { get; set; }
    }
}
