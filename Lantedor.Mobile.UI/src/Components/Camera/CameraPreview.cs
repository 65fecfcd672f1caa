using System.Windows.Input;

namespace Lantedor.Mobile.UI.Components.Camera;

/// <summary>
/// Live preview of the device camera that takes still pictures. The platform handler shows the
/// preview, reports its state through IsBusy, IsAvailable and HasPermission, and hands each
/// picture taken to ImageCapturedCommand.
/// </summary>
public class CameraPreview : View
{
    public static readonly BindableProperty FlashModeProperty =
        BindableProperty.Create(nameof(FlashMode), typeof(CameraFlashMode), typeof(CameraPreview), CameraFlashMode.Off);

    public static readonly BindableProperty IsBusyProperty =
        BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(CameraPreview), false, BindingMode.OneWayToSource);

    public static readonly BindableProperty IsAvailableProperty =
        BindableProperty.Create(nameof(IsAvailable), typeof(bool), typeof(CameraPreview), false, BindingMode.OneWayToSource);

    public static readonly BindableProperty HasPermissionProperty =
        BindableProperty.Create(nameof(HasPermission), typeof(bool), typeof(CameraPreview), false, BindingMode.OneWayToSource);

    public static readonly BindableProperty ImageCapturedCommandProperty =
        BindableProperty.Create(nameof(ImageCapturedCommand), typeof(ICommand), typeof(CameraPreview));

    /// <summary>
    /// Flash used for the preview and the next picture; the handler applies a change at once.
    /// </summary>
    public CameraFlashMode FlashMode
    {
        get => (CameraFlashMode)GetValue(FlashModeProperty);
        set => SetValue(FlashModeProperty, value);
    }

    /// <summary>
    /// Set by the handler while the camera opens or a picture is being taken.
    /// </summary>
    public bool IsBusy
    {
        get => (bool)GetValue(IsBusyProperty);
        set => SetValue(IsBusyProperty, value);
    }

    /// <summary>
    /// Set by the handler once a camera was opened.
    /// </summary>
    public bool IsAvailable
    {
        get => (bool)GetValue(IsAvailableProperty);
        set => SetValue(IsAvailableProperty, value);
    }

    /// <summary>
    /// Set by the handler once the camera permission is known.
    /// </summary>
    public bool HasPermission
    {
        get => (bool)GetValue(HasPermissionProperty);
        set => SetValue(HasPermissionProperty, value);
    }

    /// <summary>
    /// Executed with an <see cref="ImageCapturedEventArgs"/> for each picture taken.
    /// </summary>
    public ICommand ImageCapturedCommand
    {
        get => (ICommand)GetValue(ImageCapturedCommandProperty);
        set => SetValue(ImageCapturedCommandProperty, value);
    }

    /// <summary>
    /// Asks the handler to take a picture; does nothing while no handler is attached.
    /// </summary>
    public void Shutter() => Handler?.Invoke(nameof(Shutter));
}
