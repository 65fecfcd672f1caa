/*
 * Runs a named script method without arguments; the callback and the trailing script both default
 * to null.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript
{
    public partial interface IJSHandler
    {
        void ExecuteJavascript(string methodName, Action<string> callback = null, string scriptAfter = null);
    }
}
