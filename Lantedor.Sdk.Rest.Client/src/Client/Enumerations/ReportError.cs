/*
 * Names 17 report error values as string constants equal to their identifiers and lists them in
 * Values, with None first at index 0. None and Unknown are distinct strings, so a check for one
 * does not catch the other. Values is matched case-sensitively, so a received "none" is not found.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class ReportError {
    public static List<string> Values { get; private set; } = new List<string> { 
            None,
            Unknown,
            TimeoutExpired,
            PartialResult,
            DispatchFailed,
            SystemNotRunning,
            EmptyQuery,
            TooManyResults,
            InsufficientPrivileges,
            NotSupportedOnTargetVersion,
            ImagesRemovedFromTooManyResults,
            MaxQueuedQueriesReached,
            QueryTooComplex,
            InvalidExportPath,
            IncompleteResults,
            MissingEvents,
            ManagedApplianceUnreachable,
    };

    public const string None = "None";
    public const string Unknown = "Unknown";
    public const string TimeoutExpired = "TimeoutExpired";
    public const string PartialResult = "PartialResult";
    public const string DispatchFailed = "DispatchFailed";
    public const string SystemNotRunning = "SystemNotRunning";
    public const string EmptyQuery = "EmptyQuery";
    public const string TooManyResults = "TooManyResults";
    /// <summary>
    /// Holds the same text as LogonResult.InsufficientPrivileges. A bare string cannot show which
    /// of the two classes it came from, so the caller must know which set it is checking against.
    /// </summary>
    public const string InsufficientPrivileges = "InsufficientPrivileges";
    public const string NotSupportedOnTargetVersion = "NotSupportedOnTargetVersion";
    /// <summary>
    /// Contains the substring TooManyResults, so a Contains("TooManyResults") test on the text
    /// matches this name as well as the TooManyResults value.
    /// </summary>
    public const string ImagesRemovedFromTooManyResults = "ImagesRemovedFromTooManyResults";
    public const string MaxQueuedQueriesReached = "MaxQueuedQueriesReached";
    public const string QueryTooComplex = "QueryTooComplex";
    public const string InvalidExportPath = "InvalidExportPath";
    public const string IncompleteResults = "IncompleteResults";
    public const string MissingEvents = "MissingEvents";
    public const string ManagedApplianceUnreachable = "ManagedApplianceUnreachable";
}
