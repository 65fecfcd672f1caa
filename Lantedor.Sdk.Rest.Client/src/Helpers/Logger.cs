/*
 * Sends log messages at a given level to the client's DiagnosticManager under the logger's name.
 * The Information, Debug and Warning methods pass their text straight through. The error methods
 * add the calling member name, filled in by the compiler, and for exceptions the caller's file
 * path, with the exception text as details. Dispose drops the client, after which every call
 * returns a completed task without sending.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    public class Logger : IDisposable
    {
        ISecurityCenterClient _client;

        #region Constructor

        /// <summary>
        /// Names the logger after the runtime type of parent, not its declared type.
        /// </summary>
        public Logger(ISecurityCenterClient client, object parent)
            : this(client, parent.GetType().FullName)
        {
            
        }

        public Logger(ISecurityCenterClient client, string loggerName)
        {
            _client = client;
            LoggerName = loggerName;
        }

        public void Dispose()
        {
            _client = null;
        }

        #endregion

        #region Public Properties
        public string LoggerName { get; set; }

        #endregion

        #region Public Methods

        public Task LogEventAsync(string msg, string details = "")
        {
            return SendTraceAsync("Information", msg, details);
        }

        public Task LogDebugAsync(string msg, string details = "")
        {
            return SendTraceAsync("Debug", msg, details);
        }

        public Task LogWarningAsync(string msg, string details = "")
        {
            return SendTraceAsync("Warning", msg, details);
        }

        public Task LogErrorAsync(string message, Exception ex, [System.Runtime.CompilerServices.CallerMemberName] string methodName = "", [System.Runtime.CompilerServices.CallerFilePath] string filePath = "")
        {
            // Example: message "Load failed" from method Start in file F, for logger L, sends
            // "L::Start() Load failed => Exception at F" with the exception text plus CRLF as
            // details.
            return LogErrorAsync(message + " => Exception at " + filePath, $"{ex}\r\n", methodName);
        }

        public Task LogErrorAsync(Exception ex, [System.Runtime.CompilerServices.CallerMemberName] string methodName = "", [System.Runtime.CompilerServices.CallerFilePath] string filePath = "")
        {
            return LogErrorAsync("Exception at " + filePath, $"{ex}\r\n", methodName);
        }

        public Task LogErrorAsync(string msg, string details, [System.Runtime.CompilerServices.CallerMemberName] string methodName = "")
        {
            string message = "";

            // An empty methodName leaves the message without the name prefix.
            if(!string.IsNullOrEmpty(methodName))
            {
                message = $"{LoggerName}::{methodName}() {msg}";
            }
            else
            {
                message = msg;
            }
            return SendTraceAsync("Error", message, details);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Only exceptions thrown while starting the call are caught and written to the console; a
        /// returned task that later faults reaches the caller's await.
        /// </summary>
        private Task SendTraceAsync(string level, string message, string details)
        {
            // Do not crash for logging issues
            try
            {
                if (_client != null)
                    return _client.DiagnosticManager.SendTraceAsync(level, LoggerName, message, details);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return Task.CompletedTask;
        }
        #endregion 
    }
}
