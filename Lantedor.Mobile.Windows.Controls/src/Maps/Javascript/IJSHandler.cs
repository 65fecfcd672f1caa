namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript
{

    /// <summary>
    /// An interface for an handler that will execute javascripts on the hybrid webview
    /// </summary>
    public partial interface IJSHandler : IDisposable
    {
        #region Properties
        /// <summary>
        /// Supplies the prefix that generated callbacks use to call back into .NET.
        /// </summary>
        public IJSBridge Bridge { get; }
        #endregion
        #region Methods

        /// <summary>
        /// Execute a javascript string
        /// </summary>
        /// <param name="methodName">The name of the method to be called: full path is not required: GenMap.setView = setView</param>
        /// <param name="parameters">The parameters</param>
        /// <param name="callback">Optional javascript result callback</param>
        /// <param name="scriptAfter">Script to execute after the javascript one</param>
        void ExecuteJavascript(string methodName, IEnumerable<object> parameters, Action<string> callback = null, string scriptAfter = null);

        /// <summary>
        /// Execute a javascript string
        /// </summary>
        /// <param name="methodName">The name of the method to be called: full path is not required: GenMap.setView = setView</param>
        /// <param name="callback">Optional javascript result callback</param>
        /// <param name="scriptAfter">Script to execute after the javascript one</param>
        /// <param name="parameter">The parameter</param>
        void ExecuteJavascript(string methodName, object parameter = null, Action<string> callback = null, string scriptAfter = null);

        /// <summary>
        /// Execute a raw javascript (without any modifications to the string)
        /// </summary>
        /// <param name="content">Content of the javascript command to be executed</param>
        /// <param name="callback">Optional javascript result callback</param>
        /// <param name="scriptAfter">Script to execute after the javascript one</param>
        void ExecuteRawJavascript(string content, Action<string> callback = null, string scriptAfter = null);
        #endregion
    }
}
