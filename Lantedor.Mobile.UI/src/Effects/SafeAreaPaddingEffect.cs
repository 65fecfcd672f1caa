namespace Lantedor.Mobile.UI.Effects
{
    /// <summary>
    /// This class provides attached properties to control the padding on the top and bottom of a page to comply with the system padding.
    /// </summary>
    /// <see href="https://learn.microsoft.com/en-us/dotnet/communitytoolkit/maui/behaviors/safearea"/>
    public class SafeAreaPaddingEffect : RoutingEffect
    {
        /// <summary>
        /// Top padding is on by default and bottom padding off, so a view with neither set is
        /// padded at the top only.
        /// </summary>
        public static readonly BindableProperty ApplyTopPaddingProperty = BindableProperty.CreateAttached("ApplyTopPadding", typeof(bool), typeof(SafeAreaPaddingEffect), true);
        /// <summary>
        /// These flags only hold values; nothing here adds or removes an effect when they change.
        /// </summary>
        public static readonly BindableProperty ApplyBottomPaddingProperty = BindableProperty.CreateAttached("ApplyBottomPadding", typeof(bool), typeof(SafeAreaPaddingEffect), false);

        public static bool GetApplyTopPadding(BindableObject view)
        {
            return (bool)view.GetValue(ApplyTopPaddingProperty);
        }

        public static void SetApplyTopPadding(BindableObject view, bool value)
        {
            view.SetValue(ApplyTopPaddingProperty, value);
        }

        public static bool GetApplyBottomPadding(BindableObject view)
        {
            return (bool)view.GetValue(ApplyBottomPaddingProperty);
        }

        public static void SetApplyBottomPadding(BindableObject view, bool value)
        {
            view.SetValue(ApplyBottomPaddingProperty, value);
        }
    }
}
