/*
 * Builds the tabs for the address book page, each pairing a localized label, an icon, a view model
 * resolved from the container, and a lambda that creates its control. Generate first assumes every
 * privilege is granted and, only when the NewAddressBookNavigation flag is on, replaces each with
 * a check against the user's claims. Tabs are added in a fixed order (contacts, favourites,
 * recents, keypad), so the returned order is the display order the caller receives. The generator
 * keeps no state between calls, and each call resolves its view models again.
 */
using System.Collections.Generic;
using System.Linq;
using Lantedor.Client;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core;
using Container = Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Sipelia.Data.Models;
using Lantedor.Mobile.Sipelia.Data.Models.Interfaces;
using Lantedor.Mobile.Sipelia.Pages.ViewModels;
using Lantedor.Mobile.Sipelia.Pages.Views;
using Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces;
using Lantedor.Resources;
using Lantedor.Workspace.Attributes;

namespace Lantedor.Mobile.Sipelia.Services.AddressBook
{
    /// <summary>
    ///     Holds all possible pages for sipelia page
    /// </summary>
    [PrivilegeUsage(new[]
    {
        "{00000999-2DDB-49E9-9C65-9E0CCDE1BE90}",
        "{00000999-F9C0-4B76-8F4E-57FE2EA0B50F}",
        "{00000999-48E7-4ABD-9EFE-81414D0D098D}",
        "{00000999-3869-45B7-BB57-8E63AFAF2EDB}"
    })]
    internal sealed class AddressBookTabsGenerator : IAddressBookTabsGenerator
    {
        private readonly IUserIdentityClaimsService _userIdentityClaimsService;
        private readonly IFeatureFlagService _featureFlagService;

        public AddressBookTabsGenerator(
            IUserIdentityClaimsService userIdentityClaimsService,
            IFeatureFlagService featureFlagService)
        {
            _userIdentityClaimsService = userIdentityClaimsService;
            _featureFlagService = featureFlagService;
        }

        public IEnumerable<IAddressBookPageTabbedItemModel> Generate()
        {
            var items = new List<AddressBookPageTabbedItemModel>();

            // With the feature flag off, every privilege is treated as granted and all four tabs
            // are shown.
            var hasAddressBookPrivilege = true;
            var hasContactsPrivilege = true;
            var hasFavoritesPrivilege = true;
            var hasKeypadPrivilege = true;

            // Each check below uses one of the privilege strings listed in the PrivilegeUsage
            // attribute on this class, and each is evaluated on its own.
            if (_featureFlagService.IsFlagEnabled(FeatureFlags.NewAddressBookNavigation))
            {
                hasAddressBookPrivilege = _userIdentityClaimsService.HasPrivilege("{00000999-48E7-4ABD-9EFE-81414D0D098D}");
                hasContactsPrivilege = _userIdentityClaimsService.HasPrivilege("{00000999-F9C0-4B76-8F4E-57FE2EA0B50F}");
                hasFavoritesPrivilege = _userIdentityClaimsService.HasPrivilege("{00000999-3869-45B7-BB57-8E63AFAF2EDB}");
                hasKeypadPrivilege = _userIdentityClaimsService.HasPrivilege("{00000999-2DDB-49E9-9C65-9E0CCDE1BE90}");
            }

            // The address book and favourites privileges are both required before any tab is
            // shown.
            if (hasAddressBookPrivilege && hasFavoritesPrivilege)
            {
                // The contacts privilege alone decides both the contacts and favourites tabs, so
                // the favourites privilege by itself never adds the favourites tab.
                if (hasContactsPrivilege)
                {
                    // The container is asked twice, and each tab expects its own view model
                    // because the two tabs set OnlyShowFavorites differently.
                    var contactViewModel = Container.InstanceResolver.Resolve<ContactListControlViewModel>();
                    var favoriteViewModel = Container.InstanceResolver.Resolve<ContactListControlViewModel>();

                    contactViewModel.OnlyShowFavorites = false;
                    favoriteViewModel.OnlyShowFavorites = true;

                    // The view model is resolved once here, while the lambda creates a new
                    // ContactListControl each time it is invoked.
                    items.Add(new AddressBookPageTabbedItemModel(ResourcesProvider.GetString("STE_LABEL_CONTACTS"), Icons.Person, contactViewModel, () => new ContactListControl()));
                    items.Add(new AddressBookPageTabbedItemModel(ResourcesProvider.GetString("STE_LABEL_FAVORITES"), Icons.FavoriteFull, favoriteViewModel, () => new ContactListControl()));
                }

                // Recents needs either the keypad or the contacts privilege.
                if (hasKeypadPrivilege || hasContactsPrivilege)
                {
                    var viewModel = Container.InstanceResolver.Resolve<RecentCallListControlViewModel>();
                    items.Add(new AddressBookPageTabbedItemModel(ResourcesProvider.GetString("STE_LABEL_RECENTS"), Icons.History, viewModel, () => new RecentCallListControl()));
                }

                // Example: with the flag on and the address book, favourites and keypad privileges
                // granted but contacts denied, the result is the recents tab followed by the
                // keypad tab.
                if (hasKeypadPrivilege)
                {
                    var viewModel = Container.InstanceResolver.Resolve<KeypadControlViewModel>();
                    items.Add(new AddressBookPageTabbedItemModel(ResourcesProvider.GetString("STE_LABEL_KEYPAD"), Icons.Keypad, viewModel, () => new KeypadControl()));
                }
            }

            // When no tab is allowed, one address book tab showing the insufficient-privilege
            // control is added, so the result is never empty.
            if (!items.Any())
            {
                // Example: with the flag on and favourites denied, the whole block above is
                // skipped, even if keypad or contacts is granted, so this tab is the only item
                // returned.
                items.Add(new AddressBookPageTabbedItemModel(ResourcesProvider.GetString("STE_LABEL_ADDRESSBOOK"), Icons.Person, null, () => new InsufficientPrivilegeControl()));
            }

            // The list is returned as the interface sequence, so callers receive the tabs in the
            // order they were added.
            return items;
        }
    }
}
