namespace Lantedor.Workspace.Services;

/// <summary>
/// How the diagnostic insights are written out.
/// </summary>
public enum DiagnosticFormat
{
    /// <summary>
    /// Readable text, as attached to a feedback.
    /// </summary>
    Text,

    PlainText,

    Json,

    Xml,
}
