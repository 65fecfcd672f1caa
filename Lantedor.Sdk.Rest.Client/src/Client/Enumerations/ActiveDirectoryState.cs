/*
 * Defines the synchronization states as string constants whose text equals each identifier, plus
 * Values, a list of the constants in declaration order. Callers compare a received state string
 * against these constants or check its membership in Values.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    public class ActiveDirectoryState
    {
        public const string NotRunning = "NotRunning";

        public const string Initializing = "Initializing";

        /// <summary>
        /// Error has the same text as DatabaseState.Error, so a bare string alone does not show
        /// which of the two sets it came from.
        /// </summary>
        public const string Error = "Error";

        public const string DownloadingFromActiveDirectory = "DownloadingFromActiveDirectory";

        public const string SynchronizingUsers = "SynchronizingUsers";

        public const string SynchronizingCardholders = "SynchronizingCardholders";

        public const string SynchronizingCredentials = "SynchronizingCredentials";

        public const string CleaningUsers = "CleaningUsers";

        public const string CleaningCardholders = "CleaningCardholders";

        public const string CleaningCredentials = "CleaningCredentials";

        /// <summary>
        /// Idle sits at index 10 of Values, because ten constants precede it, from NotRunning
        /// through CleaningCredentials.
        /// </summary>
        public const string Idle = "Idle";

        public const string DeletingExternalSystem = "DeletingExternalSystem";

        public const string SynchronizingUserGroup = "SynchronizingUserGroup";

        public const string SynchronizingCardholderGroup = "SynchronizingCardholderGroup";

        public const string DeletingUserGroup = "DeletingUserGroup";

        public const string DeletingCardholderGroup = "DeletingCardholderGroup";

        public const string LoginNormal = "LoginNormal";

        public const string LoginSlow = "LoginSlow";

        public const string IncrementalSyncWarning = "IncrementalSyncWarning";

        public const string IncrementalSyncNormal = "IncrementalSyncNormal";

        /// <summary>
        /// Values.Contains compares strings case-sensitively, so "Idle" matches but "idle" does
        /// not. Only code in this class can assign a new list, and none here does.
        /// </summary>
        public static List<string> Values { get; private set; } = new List<string> { NotRunning, Initializing, Error, DownloadingFromActiveDirectory, SynchronizingUsers, SynchronizingCardholders, SynchronizingCredentials, CleaningUsers, CleaningCardholders, CleaningCredentials, Idle, DeletingExternalSystem, SynchronizingUserGroup, SynchronizingCardholderGroup, DeletingUserGroup, DeletingCardholderGroup, LoginNormal, LoginSlow, IncrementalSyncWarning, IncrementalSyncNormal };
    }
}
