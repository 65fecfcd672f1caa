/*
 * Names three overtime kinds, None, ShortTerm and LongTerm, as identifier-equal string constants
 * and lists them in Values.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class OvertimeType {
    public static List<string> Values { get; private set; } = new List<string> { 
            None,
            ShortTerm,
            LongTerm,
    };

    public const string None = "None";
    public const string ShortTerm = "ShortTerm";
    public const string LongTerm = "LongTerm";
}
