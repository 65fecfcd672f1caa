/*
 * Describes one macro instance as listed in a macro report result: its Guid identifiers,
 * instigator, start time, app domain, permission set and a telnet port that UInt16 limits to
 * 0–65535.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Contract of <see cref="MacroInstance"/>.
    /// </summary>
    public interface IMacroInstance : IReportInstanceResult
    {
        Guid Instance { get; set; }

        Guid Guid { get; set; }

        Guid Instigator { get; set; }

        DateTime StartTime { get; set; }

        string AppDomainName { get; set; }

        string PermissionSet { get; set; }

        UInt16 TelnetPort { get; set; }
    }
}
