/*
 * Builds script text and hands it, with an optional result callback, to the platform delegate
 * given at construction. Each script gets the "javascript: " prefix, and scriptAfter is chained as
 * .then(() => { ... }), so the main expression must return a promise. Dispose clears the delegate,
 * after which every call is silently skipped.
 */
namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript
{
    /// <summary>
    /// This handler is used to execute javascript on the MAUI hybrid webview
    /// </summary>
    public sealed class JSHandler : IJSHandler
    {
        public const string JsPrefix = "javascript: ";

        public delegate void ExecuteJavascriptOnPlatform(string content, Action<string> callback = null);

        private ExecuteJavascriptOnPlatform _delegate;
        public IJSBridge Bridge { get; }

        public JSHandler(IJSBridge bridge, ExecuteJavascriptOnPlatform executeJavascriptOnPlatform)
        {
            Bridge = bridge;
            _delegate = executeJavascriptOnPlatform;
        }

        public void ExecuteJavascript(string methodName, IEnumerable<object> parameters, Action<string> callback = null, string scriptAfter = null)
        {
            var js = ComputeJavascript(methodName, parameters, scriptAfter);
            _delegate?.Invoke(js, callback);
        }

        /// <summary>
        /// This overload emits an empty argument list, e.g. "GenMap.zoomOut()".
        /// </summary>
        public void ExecuteJavascript(string methodName, Action<string> callback = null, string scriptAfter = null)
        {
            var js = ComputeRawJavascript($"{methodName}()", scriptAfter);
            _delegate?.Invoke(js, callback);
        }

        public void ExecuteJavascript(string methodName, object parameter = null, Action<string> callback = null, string scriptAfter = null)
        {
            var js = ComputeJavascript(methodName, new List<object>() { parameter }, scriptAfter);
            _delegate?.Invoke(js, callback);
        }

        public void ExecuteRawJavascript(string content, Action<string> callback = null, string scriptAfter = null)
        {
            var js = ComputeRawJavascript(content, scriptAfter);
            _delegate?.Invoke(js, callback);
        }

        public void Dispose()
        {
            _delegate = null;
        }

        /// <summary>
        /// Null parameters are dropped and the rest are joined with commas via ToString, so each
        /// must already be script text; "GenMap.setZoom" with {"5", null} gives "javascript:
        /// GenMap.setZoom(5)". Dropping a null shifts later arguments left, which is why callers
        /// pass "undefined" as a placeholder.
        /// </summary>
        private static string ComputeJavascript(string methodName, IEnumerable<object> parameters, string scriptAfter = null)
        {
            parameters = parameters.Where(x => x != null).ToList();
            var content = string.Join(",", parameters);

            return ComputeRawJavascript($"{methodName}({content})", scriptAfter);
        }

        private static string ComputeRawJavascript(string content, string scriptAfter = null)
        {
            var scriptToAddAfter = string.Empty;

            if (scriptAfter != null)
            {
                scriptToAddAfter = $".then(() => {{ {scriptAfter} }})";
            }

            return JsPrefix + content + scriptToAddAfter;
        }
    }
}
