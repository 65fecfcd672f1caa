// Stands in for the phone and MAUI's Android platform: the on-screen keyboard.
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// The host types on a real keyboard: no on-screen keyboard ever shows or takes room.
/// </summary>
public sealed class HostKeyboardService : IKeyboardService
{
    public event EventHandler KeyboardWillShow
    {
        add { }
        remove { }
    }

    public event EventHandler KeyboardShowed
    {
        add { }
        remove { }
    }

    public event EventHandler<float> KeyboardSizeChanged
    {
        add { }
        remove { }
    }

    public void HideKeyboard()
    {
        // No on-screen keyboard to hide.
    }
}
