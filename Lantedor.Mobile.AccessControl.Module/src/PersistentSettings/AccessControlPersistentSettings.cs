/*
 * Exposes the access-control page's display preferences as typed properties that persist through
 * the base class's ReadSetting and WriteSetting, each stored under its own fixed key. Most getters
 * pass a fallback, so a preference that was never saved still reads as a sensible value. The three
 * status flags start from the shared cardholder access status filter, and the sort order starts at
 * first name ascending.
 */
using Lantedor.Mobile.AccessControl.Data;
using Lantedor.Mobile.AccessControl.Services;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Windows.Controls;

namespace Lantedor.Mobile.AccessControl.PersistentSettings;

internal sealed class AccessControlPersistentSettings : PersistentSettingsBase, IAccessControlPersistentSettings
{
    /// <summary>
    /// These keys are how saved values are found again, so renaming one leaves the earlier value
    /// unreachable and the property reads its fallback instead.
    /// </summary>
    private const string AccessControlPageViewingModeKey = "{6abd02a7-b7f1-4113-b338-af7e75d6a920}";

    private const string AccessControlPageAccessStatusShowActiveKey =
        "{42f3bb61-5d55-4da6-9d59-a024156f0a5b}";

    private const string AccessControlPageAccessStatusShowInactiveKey =
        "{5edba542-8aae-4ffe-9297-0205dfd5623c}";

    private const string AccessControlPageAccessStatusShowExpiredKey =
        "{687bd433-dc8d-4fd3-aa10-8983dd3f7ff1}";

    private const string AccessControlPageSortingOptionsKey = "{8bcce1b8-9479-4a29-8da0-026aeb97709d}";

    public CollectionViewingMode AccessControlPageViewingMode
    {
        // Unlike the other getters, this one passes no fallback, so ReadSetting alone decides what
        // comes back when nothing has been stored.
        get => ReadSetting<CollectionViewingMode>(AccessControlPageViewingModeKey);
        set => WriteSetting(AccessControlPageViewingModeKey, value);
    }

    public bool AccessControlPageAccessStatusShowActive
    {
        // Until a value is written, this reads the default filter's ShowActive, so the page starts
        // out showing what DefaultCardholderAccessStatusFilter shows.
        get => ReadSetting(AccessControlPageAccessStatusShowActiveKey,
            AccessControlDisplayOptionsService.DefaultCardholderAccessStatusFilter.ShowActive);
        set => WriteSetting(AccessControlPageAccessStatusShowActiveKey, value);
    }

    public bool AccessControlPageAccessStatusShowInactive
    {
        get => ReadSetting(AccessControlPageAccessStatusShowInactiveKey,
            AccessControlDisplayOptionsService.DefaultCardholderAccessStatusFilter.ShowInactive);
        set => WriteSetting(AccessControlPageAccessStatusShowInactiveKey, value);
    }

    public bool AccessControlPageAccessStatusShowExpired
    {
        get => ReadSetting(AccessControlPageAccessStatusShowExpiredKey,
            AccessControlDisplayOptionsService.DefaultCardholderAccessStatusFilter.ShowExpired);
        set => WriteSetting(AccessControlPageAccessStatusShowExpiredKey, value);
    }

    public CardholderSortingOptions AccessControlPageSortingOptions
    {
        // When no sort order has been saved, the list sorts by first name ascending.
        get => ReadSetting(AccessControlPageSortingOptionsKey, CardholderSortingOptions.FirstNameAscending);
        set => WriteSetting(AccessControlPageSortingOptionsKey, value);
    }

    /// <summary>
    /// The storage service goes to the base class, which does the actual reads and writes for every
    /// property here.
    /// </summary>
    public AccessControlPersistentSettings(IPersistentStorageService persistentStorageService) : base(persistentStorageService)
    {
    }
}
