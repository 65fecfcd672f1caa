using System.Threading.Tasks;
using Lantedor.Mobile.Core.Diagnostics;

namespace Lantedor.Mobile.Application.Services
{
    public interface IUnsupportedOSVersionService
    {
        /// <summary>
        /// Indicates whether the found support configuration issue(s) require a message to be sent.
        /// </summary>
        bool ShouldShowMessage { get; }

        /// <summary>
        /// Indicates whether this OS is supported or not according to the support configuration.
        /// </summary>
        bool IsOSVersionUnsupported { get; }

        /// <summary>
        /// Shows the unsupported-OS popup; callers should check ShouldShowMessage first.
        /// </summary>
        Task ShowMessagePopupAsync();

        /// <summary>
        /// Full text of the detected issues; the summary is its short form.
        /// </summary>
        string GetFullMessage();

        string GetSummaryMessage();
    }
}
