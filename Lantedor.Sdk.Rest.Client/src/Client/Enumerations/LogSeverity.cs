/*
 * Names nine log severity levels as string constants, each equal to its own identifier, and
 * gathers all nine in alphabetical order into the static Values list, against which a received
 * string can be checked with a case-sensitive Contains.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class LogSeverity {
    public static List<string> Values { get; private set; } = new List<string> { 
            All,
            Debug,
            Error,
            Fatal,
            Full,
            Information,
            None,
            Performance,
            Warning,
    };

    public const string All = "All";
    public const string Debug = "Debug";
    public const string Error = "Error";
    public const string Fatal = "Fatal";
    public const string Full = "Full";
    public const string Information = "Information";
    public const string None = "None";
    public const string Performance = "Performance";
    public const string Warning = "Warning";
}
