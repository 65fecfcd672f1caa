/*
 * One tab of the address book page, holding its title, icon and view model and building its view
 * from a factory on first request. GetView binds that view to the view model and starts any async
 * initialization without awaiting it, logging any failure. Contact-selection calls are forwarded
 * to the view model only when it supports them; otherwise they do nothing.
 */
using Lantedor.Mobile.Sipelia.Data.Models.Interfaces;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Sipelia.Pages.ViewModels.Interfaces;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Components;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia.Data.Models;

public sealed class AddressBookPageTabbedItemModel : Bindable, IAddressBookPageTabbedItemModel, ITabItemSource
{
    private readonly ILogger _logger;
    private Func<View> _createViewFunc;
    private View _view;

    public string Title { get; }
    public string IconXamlUnicode { get; }
    public IViewModel ViewModel { get; }

    public AddressBookPageTabbedItemModel(string title, Icons icon, IViewModel viewModel, Func<View> createControlFunc)
    {
        Title = title;

        IconXamlUnicode = icon.GetIcon(true);
        
        ViewModel = viewModel;
        _createViewFunc = createControlFunc;

        // The logger is resolved from the container during construction, so it must already be
        // registered when a tab is created.
        _logger = InstanceResolver.Resolve<ILogger<AddressBookPageTabbedItemModel>>();
    }

    public IView GetView()
    {
        // The first call builds and caches the view, and later calls return the same instance, so
        // binding and initialization happen once per tab.
        if (_view is null)
        {
            _view = _createViewFunc();
            _view.BindingContext = ViewModel;

            // InitializeAsync receives null and is not awaited, so GetView returns before it
            // completes and any exception it throws is only logged.
            if (ViewModel is IInitializeAsync initializableViewModel)
                initializableViewModel.InitializeAsync(null).OnException(exception => 
                    _logger.LogError(exception, "Couldn't initialize {ViewModel} for {View}", ViewModel.GetType(), _view.GetType()))
                    .FireAndForget();
        }

        return _view;
    }

    public void SetContactSelectionAction(Action<ContactModel> onContactSelectedDelegate)
    {
        if (ViewModel is IContactSelectionActionDelegate viewModel)
        {
            viewModel.SetContactSelectionAction(onContactSelectedDelegate);
        }
    }

    public void ClearContactSelection()
    {
        if (ViewModel is IContactSelectionActionDelegate viewModel)
        {
            viewModel.ClearSelection();
        }
    }
}
