/*
 * Names four PTZ lock states as identifier-equal string constants and lists them in Values.
 * Implicit and ImplicitIdle are distinct strings, so a prefix test on "Implicit" would match both.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class PtzLockState {
    public static List<string> Values { get; private set; } = new List<string> { 
            None,
            Implicit,
            ImplicitIdle,
            Explicit,
    };

    public const string None = "None";
    public const string Implicit = "Implicit";
    public const string ImplicitIdle = "ImplicitIdle";
    public const string Explicit = "Explicit";
}
