namespace Lantedor.Mobile.Core;

/// <summary>
/// An application the back button can close, when there is no page left to go back to.
/// </summary>
public interface IBackButtonExitApp
{
    void ExitApp();
}
