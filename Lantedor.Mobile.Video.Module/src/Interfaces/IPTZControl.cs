namespace Lantedor.Mobile.Video.Interfaces;

/// <summary>
/// Provide PTZ control capability
/// </summary>
public interface IPTZControl
{
    /// <summary>
    /// Handling ptz command and return if the command was successfully sent to the unit.
    /// </summary>
    /// <param name="ptzCommand">command to send</param>
    /// <returns></returns>
    Task HandlePTZCommand(PTZCommand ptzCommand);

    /// <summary>
    /// Goes to a specific preset of the camera's
    /// </summary>
    /// <param name="number">the preset number to go to</param>
    Task GoToPreset(int number);
}
