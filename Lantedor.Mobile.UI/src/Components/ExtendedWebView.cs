/*
 * Extends the web view with a bindable string Uri. Nothing here links it to Source, so loading
 * depends on other code reading it.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.UI.Components
{
    public class ExtendedWebView : WebView
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create(nameof(Uri), typeof(string), typeof(ExtendedWebView), null, BindingMode.TwoWay);

        public string Uri
        {
            get => (string)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }
    }
}
