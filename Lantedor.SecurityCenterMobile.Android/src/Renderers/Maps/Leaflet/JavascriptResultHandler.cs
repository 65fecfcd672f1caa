/*
 * Adapts an Action<string> to Android's IValueCallback so EvaluateJavascript results reach managed
 * code.
 */
using System;
using Android.Webkit;

namespace Lantedor.SecurityCenterMobile.Android.Renderers.Maps.Leaflet
{
    /// <summary>
    /// An IValueCallback to process the result of javascript.
    /// </summary>
    public class JavascriptResultHandler : Java.Lang.Object, IValueCallback
    {
        private Action<string> _callback;

        public JavascriptResultHandler(Action<string> callback)
        {
            _callback = callback;
        }

        public void OnReceiveValue(Java.Lang.Object result)
        {
            // Results arrive JSON-encoded, so a string "abc" comes wrapped in quotes; Trim strips
            // them. A null result becomes an empty string.
            string value = Convert.ToString(result).Trim('"');
            _callback?.Invoke(value);
        }
    }
}
