using System.Linq.Expressions;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Core.Commands
{
    /// <summary>
    /// What a command built by the command builder does around its execution.
    /// </summary>
    internal sealed class CommandOptions
    {
        public static readonly CommandOptions Default = new();

        public List<LambdaExpression> ObservedProperties { get; } = new();

        public List<Action> PreExecutionActions { get; } = new();

        public List<Action> PostExecutionActions { get; } = new();

        public bool PreventMultipleExecutions { get; set; }

        public bool KeepKeyboardVisible { get; set; }

        public bool OmitEventTracking { get; set; }

        /// <summary>
        /// Name logged and tracked for the command; null to name it after its execute method.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Hides the soft keyboard; called before each execution unless <see cref="KeepKeyboardVisible"/>.
        /// </summary>
        public Action HideKeyboard { get; set; }

        /// <summary>
        /// Records that a command ran (its name); called unless <see cref="OmitEventTracking"/>.
        /// </summary>
        public Action<string> TrackExecution { get; set; }

        public ILogger Logger { get; set; }
    }
}
