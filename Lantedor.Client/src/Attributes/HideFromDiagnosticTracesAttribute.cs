/*
 * Marker attribute with no members; no AttributeUsage restricts where it can be applied.
 */
using System;

namespace Lantedor.Client.Attributes;

public class HideFromDiagnosticTracesAttribute : Attribute
{
}
