using System.Text;

using Lantedor.Media.Gateway.Client.Common;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Video.Extensions;

/// <summary>
/// Extensions methods for <see cref="IPtzCapabilitiesInfo"/>
/// </summary>
public static class PtzCapabilitiesInfoExtensions
{
    /// <summary>
    /// Validates if a command is supported by this camera PTZ capabilities.
    /// </summary>
    /// <param name="ptzCapabilitiesInfo">The <see cref="IPtzCapabilitiesInfo"/> to validate.</param>
    /// <param name="command">The <see cref="PtzCommandType"/> to validate.</param>
    /// <returns><see langword="true"/>If the command is supported, otherwise <see langword="false"/>.</returns>
    public static bool IsSupportedCommand(this IPtzCapabilitiesInfo ptzCapabilitiesInfo, PtzCommandType command)
    {
        bool supported = false;
        var ascii = new ASCIIEncoding();

        // With no capability string, every command, zoom included, is unsupported.
        if (string.IsNullOrEmpty(ptzCapabilitiesInfo.SupportedCommands)) return false;

        switch (command)
        {
            // Zoom in and zoom out are reported as supported whenever any capability string
            // exists, without reading the bit map.
            case PtzCommandType.StartZoom:
                return true;

            default:
                // The string holds one hex digit per four commands, and the first digit covers
                // commands 0 to 3.
                byte[] supportedCommands = ascii.GetBytes(ptzCapabilitiesInfo.SupportedCommands);

                // Each byte represents four commands.
                int mapIndex = (int)command / 4;

                // Commands past the end of the string are unsupported.
                if (mapIndex < supportedCommands.Length)
                {
                    byte currentCommand = supportedCommands[mapIndex];

                    // 0-9, A-F.
                    byte asciiZeroOrA = 48;
                    // Characters above '@' are treated as the letters A to F, and the others as
                    // the digits 0 to 9. For example, 'B' (66) minus 55 gives 11.
                    if (currentCommand > 64)
                        asciiZeroOrA = 55;

                    currentCommand -= asciiZeroOrA;

                    // Each byte has 4 bits representing 4 commands.
                    int bitValue = 3 - ((int)command % 4);
                    supported = (((currentCommand >> bitValue) & 0x01) == 1);
                }

                break;
        }

        return supported;
    }
}
