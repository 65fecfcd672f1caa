/*
 * Names four privilege states as identifier-equal string constants and lists them in Values. None
 * and Undefined are separate strings, so code that checks one does not match the other.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class PrivilegeStates {
    public static List<string> Values { get; private set; } = new List<string> { 
            None,
            Denied,
            Granted,
            Undefined,
    };

    public const string None = "None";
    public const string Denied = "Denied";
    public const string Granted = "Granted";
    public const string Undefined = "Undefined";
}
