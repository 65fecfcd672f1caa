/*
 * Get-only record: a System Guid, ReceivedResult and Successful flags, and three error strings.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using System;

    public interface ISubResult
    {
        Guid System { get; }

        bool ReceivedResult { get; }

        bool Successful { get; }

        string ErrorDetails { get; }

        string Error { get; }

        string ErrorSeverity { get; }
    }
}
