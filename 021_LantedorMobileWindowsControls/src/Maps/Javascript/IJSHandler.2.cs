using System;
using System.Collections.Generic;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript
{
    /// <summary>
    /// Runs script in the map page and optionally returns its result as a string.
    /// </summary>
    public interface IJSHandler
    {
        IJSBridge Bridge { get; }

        /// <summary>
        /// Each parameter is passed as one argument of the named script function.
        /// </summary>
        void ExecuteJavascript(string methodName, IEnumerable<object> parameters, Action<string> callback = null, string scriptAfter = null);

        void ExecuteJavascript(string methodName, Action<string> callback = null, string scriptAfter = null);

        /// <summary>
        /// With three optional arguments this overload and the parameterless one can be ambiguous,
        /// so pass a named argument when needed.
        /// </summary>
        void ExecuteJavascript(string methodName, object parameter = null, Action<string> callback = null, string scriptAfter = null);

        /// <summary>
        /// Content is run as given, without wrapping in a function call; scriptAfter runs
        /// afterwards.
        /// </summary>
        void ExecuteRawJavascript(string content, Action<string> callback = null, string scriptAfter = null);
    }
}
