using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Windows.Controls.DataTemplates;
using Microsoft.Maui.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Windows.Controls.Pages
{
  /// <summary>
  /// ViewModel for a page with a list of items.
  /// </summary>
  public sealed class ListContentPageViewModel : PageViewModelBase
  {
    private ICollection? _items;
    private IEnumerable<ToolbarItem>? _toolbarItems;
    private DataTemplate? _itemTemplate;
    /// <summary>
    /// Created once per view model and used whenever the parameters give no template, so repeated
    /// initialization reuses the same instance.
    /// </summary>
    private readonly DefaultListContentTemplate _defaultTemplate = new();

    /// <summary>
    /// Gets the items being displayed in the list.
    /// This is an observable list. If it changes, the content of the list will update automatically.
    /// </summary>
    public ICollection? Items
    {
      get => _items;
      private set => SetProperty(ref _items, value);
    }

    /// <summary>
    /// Gets the toolbar items being displayed.
    /// It is highly recommended that you do not make these observable, as they cannot be updated in real-time.
    /// </summary>
    public IEnumerable<ToolbarItem>? ToolbarItems
    {
      get => _toolbarItems;

      set => SetProperty(ref _toolbarItems, value);
    }

    /// <summary>
    /// Gets the template to use for each item.
    /// </summary>
    public DataTemplate? ItemTemplate
    {
      get => _itemTemplate;
      private set => SetProperty(ref _itemTemplate, value);
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="navigationService">Service controlling navigation.</param>
    /// <param name="commandBuilder">CommandBuilder.</param>
    public ListContentPageViewModel(INavigationService navigationService, ICommandBuilder commandBuilder)
      : base(navigationService, commandBuilder)
    {
    }

    /// <inheritdoc />
    public override Task InitializeAsync(NavigationParameters parameters)
    {
      // Other parameter types leave the list, template and toolbar unchanged, but base
      // initialization still runs.
      if (parameters is ListContentParameters p)
      {
        Title = p.Title;
        // Assign items BEFORE ItemTemplate to avoid a GC deadlock that can occurr on Android when
        // attempting to create a Fragment (which results from assigning ItemTemplate) while the
        // UI thread is blocked setting ItemsSource.
        Items = p.Items;
        // A null template falls back to the default, so ItemTemplate is never null after
        // initialization with these parameters.
        ItemTemplate = p.ItemTemplate ?? _defaultTemplate;
        ToolbarItems = p.ToolbarItems;
      }

      return base.InitializeAsync(parameters);
    }

    /// <inheritdoc />
    protected override void Destroy(bool destroying)
    {
      base.Destroy(destroying);

      // Only a destroying call drops the references, after the base has run; a non-destroying call
      // keeps the list, template and toolbar as they are.
      if (destroying)
      {
        Items = null;
        ItemTemplate = null;
        ToolbarItems = null;
      }
    }
  }
}
