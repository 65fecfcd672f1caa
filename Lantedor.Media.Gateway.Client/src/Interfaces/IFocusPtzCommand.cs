/*
 * Describes a focus PTZ command whose speed and distance may each be absent.
 */
using Lantedor.Media.Gateway.Client.Common;

namespace Lantedor.Media.Gateway.Client.Interfaces
{
    public interface IFocusPtzCommand : IPtzCommand
    {
        int? Speed { get; }
        FocusPtzCommand.FocusDistance? Distance { get; }
    }
}
