/*
 * Field object carrying a diagnostic result, its message and further details.
 */
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

public interface IDiagnostic : IFieldObject
{
    string Result { get; set; }
    string Message { get; set; }
    string Details { get; set; }
}
