/*
 * Names three map engine choices as identifier-equal string constants and lists them in Values,
 * with None first.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class MapEngine {
    public static List<string> Values { get; private set; } = new List<string> { 
            None,
            Bing,
            BeNomad,
    };

    public const string None = "None";
    public const string Bing = "Bing";
    public const string BeNomad = "BeNomad";
}
