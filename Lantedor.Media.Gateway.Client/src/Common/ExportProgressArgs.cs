using System;
using static Lantedor.Media.Gateway.Client.Common.SignalREvent;

namespace Lantedor.Media.Gateway.Client.Common
{
    /// <summary>
    /// Represents the <see cref="ExportStatus"/> status.
    /// </summary>
    public class ExportProgressArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the status of the export.
        /// </summary>
        public ExportStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the export progress, -1 for indeterminate progress.
        /// </summary>
        public float Progress { get; set; }

        /// <summary>
        /// Overload constructor
        /// </summary>
        /// <param name="status">the export status</param>
        /// <param name="progress">Progress 0-1, -1 for indeterminate</param>
        public ExportProgressArgs(ExportStatus status, float progress)
        {
            Status = status;
            Progress = progress;
        }
    }
}
