/*
 * Names five preview positions as identifier-equal string constants: four corners plus Custom.
 * Values lists them in declaration order, with TopRight at index 0 and Custom last at index 4.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class PreviewDefaultPosition {
    public static List<string> Values { get; private set; } = new List<string> { 
            TopRight,
            TopLeft,
            BottomRight,
            BottomLeft,
            Custom,
    };

    public const string TopRight = "TopRight";
    public const string TopLeft = "TopLeft";
    public const string BottomRight = "BottomRight";
    public const string BottomLeft = "BottomLeft";
    public const string Custom = "Custom";
}
