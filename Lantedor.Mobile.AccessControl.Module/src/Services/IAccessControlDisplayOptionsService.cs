using Lantedor.Mobile.AccessControl.Data;
using Lantedor.Mobile.Interfaces;

namespace Lantedor.Mobile.AccessControl.Services
{
    /// <summary>
    /// Service allowing modifying the access control display options when browsing the entity.
    /// </summary>
    public interface IAccessControlDisplayOptionsService : IDisposable
    {
        /// <summary>
        /// Gets the current options in use in the application.
        /// </summary>
        DisplayOptionsData CurrentOptions { get; }

        /// <summary>
        /// Opens a modal page allowing the user to modify options, handling <paramref name="onDisplayOptionsChangedCallback"/>
        /// when the modal page is popped if modifications were applied.
        /// </summary>
        /// <param name="onDisplayOptionsChangedCallback">The callback to be executed if modifications were applied.</param>
        /// <param name="drawerToDisplayOptions">The drawer in which to open the modal page or <see langword="null"/> to display full page.</param>
        Task ModifyOptions(Action<DisplayOptionsData>? onDisplayOptionsChangedCallback, IDrawerViewModel? drawerToDisplayOptions);
    }
}
