/*
 * Describes an iris PTZ command whose operation and speed are both optional.
 */
using Lantedor.Media.Gateway.Client.Common;

namespace Lantedor.Media.Gateway.Client.Interfaces
{
    public interface IIrisPtzCommand : IPtzCommand
    {
        IrisPtzCommand.IrisOperation? Operation { get; }
        int? Speed { get; }
    }
}
