using Lantedor.Mobile.AccessControl.Data;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Windows.Controls;
using System.ComponentModel;

namespace Lantedor.Mobile.AccessControl.PersistentSettings
{
    /// <summary>
    ///     Defines the persistent settings for the Access Control module.
    /// </summary>
    public interface IAccessControlPersistentSettings : IPersistentSettings, INotifyPropertyChanged
    {
        /// <summary>
        ///     Gets or sets the access control's page viewing mode.
        /// </summary>
        CollectionViewingMode AccessControlPageViewingMode { get; set; }

        /// <summary>
        /// Gets or sets whether accesses with status active are shown in the access control's page.
        /// </summary>
        bool AccessControlPageAccessStatusShowActive { get; set; }

        /// <summary>
        /// Gets or sets whether accesses with status inactive are shown in the access control's page.
        /// </summary>
        bool AccessControlPageAccessStatusShowInactive { get; set; }

        /// <summary>
        /// Gets or sets whether accesses with status expired are shown in the access control's page.
        /// </summary>
        bool AccessControlPageAccessStatusShowExpired { get; set; }

        /// <summary>
        /// Gets or sets the access control's page sorting options.
        /// </summary>
        CardholderSortingOptions AccessControlPageSortingOptions { get; set; }
    }
}
