/*
 * Base for the PTZ command interfaces, where Type names which kind each command is.
 */
using Lantedor.Media.Gateway.Client.Common;

namespace Lantedor.Media.Gateway.Client.Interfaces
{
    public interface IPtzCommand
    {
        PtzCommandType Type { get; }
    }
}
