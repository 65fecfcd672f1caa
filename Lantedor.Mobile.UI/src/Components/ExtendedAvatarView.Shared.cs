/*
 * Shows a fallback avatar when no image is set: initials taken from Name on a background picked
 * from a fixed palette by the name's hash. UpdateDefaultAvatar is the one place that sets Text and
 * BackgroundColor. It runs when Name changes and when ImageSource changes. When the binding
 * context changes, it is queued on the main thread through the thread service. Once an image is
 * present, the text is cleared and the background made transparent.
 */
using CommunityToolkit.Maui.Views;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Mobile.UI.Components;

public class ExtendedAvatarView : AvatarView
{
    /// <summary>
    /// Resolved once for all instances when the type is first initialized, so the resolver must be
    /// able to supply IThreadService before the first avatar is created.
    /// </summary>
    private static IThreadService _threadService = InstanceResolver.Resolve<IThreadService>();

    private static readonly Color[] _circleColors =
    {
        Colors.DarkRed,
        Colors.DarkOliveGreen,
        Colors.DeepPink,
        Colors.BlueViolet,
        Colors.DarkBlue,
        Colors.ForestGreen,
        Colors.CadetBlue,
        Colors.IndianRed,
        Colors.Teal,
        Colors.Plum,
        Colors.DarkOrange,
        Colors.Chocolate,
        Colors.DarkKhaki,
        Colors.DarkSlateBlue,
        Colors.DarkCyan,
        Colors.OrangeRed,
        Colors.DarkSlateGray,
        Colors.CornflowerBlue,
        Colors.Purple,
        Colors.YellowGreen
    };

    /// <summary>
    /// Palette size, used as the modulus when choosing a color; the array holds 20 entries.
    /// </summary>
    private static readonly int _nbrOfColors = _circleColors.Length;

    public static readonly BindableProperty NameProperty = BindableProperty.Create(nameof(Name),
                                                                                   typeof(string),
                                                                                   typeof(ExtendedAvatarView),
                                                                                   string.Empty,
                                                                                   BindingMode.OneWay,
                                                                                   null,
                                                                                   OnNameChanged);

    private static void OnNameChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is ExtendedAvatarView extendedAvatarView)
        {
            extendedAvatarView.UpdateDefaultAvatar();
        }
    }

    public string Name
    {
        get => (string)GetValue(NameProperty);
        set => SetValue(NameProperty, value);
    }

    private void UpdateDefaultAvatar()
    {
        // Initials and a colored circle are shown only while ImageSource is null.
        if (ImageSource == null)
        {
            // A null Name becomes an empty string, so ToInitials and GetHashCode always work on a
            // non-null value.
            var name = Name ?? string.Empty;

            Text = name.ToInitials();

            // The remainder of a negative hash is negative, hence Math.Abs: a hash of -47 gives
            // -47 % 20 = -7 and index 7. String hash codes are randomized per process in .NET, so
            // a name may get a different color after the app restarts.
            var circleColorIndex = Math.Abs(name.GetHashCode() % _nbrOfColors);

            var circleColor = _circleColors[circleColorIndex];

            BackgroundColor = circleColor;
        }
        else
        {
            // With an image set, the initials and the colored circle are removed so they do not
            // show behind the picture.
            Text = string.Empty;
            BackgroundColor = Colors.Transparent;
        }
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // The update is queued on the main thread rather than run inline, and the returned task is
        // not awaited, so this override returns before the avatar is refreshed.
        _threadService.InvokeOnMainThreadAsync(UpdateDefaultAvatar);
    }

    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        // ImageSource has no change callback in this class, so this check is what switches between
        // the picture and the initials when an image is set or cleared.
        if (propertyName == nameof(ImageSource))
        {
            UpdateDefaultAvatar();
        }
    }
}
