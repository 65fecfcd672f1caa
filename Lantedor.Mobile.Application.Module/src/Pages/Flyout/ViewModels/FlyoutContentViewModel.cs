/*
 * Keeps a flyout menu tree in step with the workspace's page collection and turns taps on that
 * tree into navigation. The constructor builds the root node from the factory, then subscribes to
 * page additions and removals, to the bootstrap service's default-mode restoration and to the
 * flyout navigation request event; Destroy detaches all three. An added page becomes a node that
 * goes under a parent already in the tree, is folded with a root-level sibling into a held-back
 * group node, or goes at the root. Removing a page takes its node out and collapses a parent left
 * with one child. Taps and navigation requests both go through SelectItemCommand.
 */
using Lantedor.Mobile.Application.Events;
using Lantedor.Mobile.Application.Extensions;
using Lantedor.Mobile.Application.Pages.Flyout.DataTemplates;
using Lantedor.Mobile.Application.Pages.Flyout.Data;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using NavigationType = Lantedor.Mobile.Core.Services.NavigationType;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Workspace.Pages;
using Microsoft.Extensions.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Lantedor.Workspace;

namespace Lantedor.Mobile.Application.Pages.Flyout.ViewModels
{
	public sealed class FlyoutContentViewModel : ViewModelBase
	{
		#region Fields

		private readonly IWorkspace _workspace;
		private readonly INavigationService _navigationService;
		private readonly IFlyoutItemFactory _flyoutItemFactory;
		private readonly ILogger _logger;
		private readonly IFlyoutPresenter _flyoutPresenter;
		private readonly IApplicationBootstrapService _applicationBootstrapService;
		private readonly FlyoutNavigationRequestEvent _flyoutNavigationRequestEvent;
		private IFlyoutNodeItem _flyoutRoot;
		private IFlyoutNodeItem _selectedItem;

		#endregion

		#region Properties

		public IFlyoutNodeItem FlyoutRoot
		{
			get => _flyoutRoot;
			set => SetProperty(ref _flyoutRoot, value);
		}

		/// <summary>
		/// The old node is captured before SetProperty overwrites the field, so the callback can
		/// clear IsSelected on it and set IsSelected on the new node.
		/// </summary>
		public IFlyoutNodeItem SelectedItem
		{
			get => _selectedItem;
			private set
			{
				var oldNode = _selectedItem;
				SetProperty(ref _selectedItem, value, () =>
				{
					if (oldNode != null)
					{
						oldNode.IsSelected = false;
					}
					if (value != null)
					{
						value.IsSelected = true;
					}
				});
			}
		}

		public ICommand SelectItemCommand { get; }

		/// <summary>
		/// Group nodes from the factory that are not yet in the tree. AddItems takes one out when
		/// it becomes a parent, and RemoveItems puts it back when it collapses.
		/// </summary>
		private readonly IList<IFlyoutNodeItem> _groups = [];

		public DataTemplateSelector FlyoutItemTemplateSelector { get; } = new FlyoutItemTemplateSelector();

		#endregion

		public FlyoutContentViewModel(IWorkspace workspace,
									INavigationService navigationService,
									IFlyoutItemFactory flyoutItemFactory,
									ILogger<FlyoutContentViewModel> logger,
									IFlyoutPresenter flyoutPresenter,
									IApplicationBootstrapService applicationBootstrapService,
									FlyoutNavigationRequestEvent flyoutNavigationRequestEvent,
									ICommandBuilder commandBuilder) : base(commandBuilder)
		{
			_workspace = workspace;
			_navigationService = navigationService;
			_flyoutItemFactory = flyoutItemFactory;
			_logger = logger;
			_flyoutPresenter = flyoutPresenter;
			_applicationBootstrapService = applicationBootstrapService;
			_flyoutNavigationRequestEvent = flyoutNavigationRequestEvent;
			// The root is built before the handlers are attached, so they never see a null
			// FlyoutRoot.
			_flyoutRoot = _flyoutItemFactory.GetRootNodeItem();

			_workspace.Pages.CollectionChanged += OnPageCollectionChanged;
			_applicationBootstrapService.DefaultModeRestored += OnLoadHomePage;

			SelectItemCommand = CreateCommandThatObserveAndChangeIsBusy<IFlyoutNodeItem>(OnSelectItemCommandExecute);
			_flyoutNavigationRequestEvent.Subscribe(OnNavigationRequested);
		}

		#region Methods

		/// <summary>
		/// Only Add and Remove are handled; Replace, Move and Reset leave the tree unchanged.
		/// </summary>
		private void OnPageCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					if (e.NewItems is null)
					{
						return;
					}
					AddItems(e.NewItems);
					break;
				case NotifyCollectionChangedAction.Remove:
					if (e.OldItems is null)
					{
						return;
					}
					RemoveItems(e.OldItems);
					break;
			}
		}

		private void AddItems(IList items)
		{
			// The cast is done per element, so any item that is not an IPage throws
			// InvalidCastException.
			foreach (IPage item in items)
			{
				// Get the root item node from the IPage
				IFlyoutNodeItem itemToAdd = null;
				try
				{
					itemToAdd = _flyoutItemFactory.GetFlyoutNodeItemFromPage(item);
				}
				catch (Exception e)
				{
					_logger.LogError(e, "Error occured while adding item to flyout");
				}

				// Null here means the factory returned null or threw, so the page is skipped.
				if (itemToAdd is not { })
				{
					continue;
				}

				// Groups are not placed yet; they wait until a second page with their id as
				// ParentId arrives.
				if (itemToAdd.IsGroup)
				{
					_groups.Add(itemToAdd);
					continue;
				}

				var currentNode = FlyoutRoot;

				// The given item has a parent, so we want to add it to the parent
				if (itemToAdd.ParentId != Guid.Empty)
				{
					var placedParent = FlyoutRoot.Find(itemToAdd.ParentId);
					//check if there's another child representing the parent, if so, group them together
					var childWithTheSameParentId = placedParent != null ? null : FlyoutRoot.ChildItems.SingleOrDefault(item =>
						item.ParentId == itemToAdd.ParentId);
					if (placedParent != null)
					{
						currentNode = placedParent;
					}
					else if (childWithTheSameParentId != null)
					{
						var parent = _groups.FirstOrDefault(item => item.Id == itemToAdd.ParentId);
						// If the group is missing, the new item is skipped and the sibling stays
						// at the root.
						if (parent == null)
						{
							_logger.LogWarning("Parent item with ID: {id} couldn't be found. Skipping this item", itemToAdd.ParentId);
							continue;
						}
						currentNode.Remove(childWithTheSameParentId);
						_groups.Remove(parent);
						parent.Add(childWithTheSameParentId);
						parent.Add(itemToAdd);
						itemToAdd = parent;
					}
				}

				// Add returns false for an item already present, so duplicates are logged and not
				// reselected.
				var canAdd = currentNode.Add(itemToAdd);
				if (!canAdd)
				{
					_logger.LogWarning("An item with title: {title} and {id} was already added to the flyout.", itemToAdd.Title, itemToAdd.Id);
					continue;
				}

				// A new node instance whose Id matches the current selection takes over the
				// selection.
				SelectNodeIfItWasTheLastSelectedId(itemToAdd);
			}
		}

		private void RemoveItems(IList items)
		{
			foreach (IPage item in items)
			{
				// Get the root item node from the IPage
				IFlyoutNodeItem rootItemNode = null;
				try
				{
					// The node is looked up by the page's UniqueId anywhere in the tree.
					rootItemNode = FlyoutRoot.Find(item.UniqueId);
				}
				catch (Exception e)
				{
					_logger.LogError(e, "Error occured while removing item from flyout");
				}

				if (rootItemNode is not { } || rootItemNode.IsGroup)
				{
					continue;
				}

				var currentNode = FlyoutRoot;

				// A parent with an empty Id is treated as the root, so the node is removed from
				// FlyoutRoot.
				if (rootItemNode.ParentNode != null && rootItemNode.ParentNode.Id != Guid.Empty)
				{
					currentNode = FlyoutRoot.Find(rootItemNode.ParentNode.Id);
					if (currentNode == null)
					{
						_logger.LogWarning("Parent item with ID: {id} couldn't be found. Skipping this item", rootItemNode.ParentId);
						continue;
					}
				}

				var isItemRemoved = currentNode.Remove(rootItemNode);
				if (!isItemRemoved)
				{
					_logger.LogWarning("Item with title {title} and {id} not found in the tree", rootItemNode.Title, rootItemNode.Id);
				}

				// A parent left with a single child is dissolved: the child moves to the root, and
				// a group parent returns to _groups so a later sibling can regroup it.
				if (currentNode?.ChildItems?.Count == 1)
				{
					var lastChild = currentNode.ChildItems.Single();
					currentNode.Remove(lastChild);
					FlyoutRoot.Remove(currentNode);
					FlyoutRoot.Add(lastChild);
					if (currentNode.IsGroup && !_groups.Contains(currentNode))
					{
						_groups.Add(currentNode);
					}
				}
			}
		}

		private void SelectNodeIfItWasTheLastSelectedId(IFlyoutNodeItem node)
		{
			Guid nodeId = node.Id;
			// With nothing selected this is null, and the comparison is false.
			Guid? selectedItemId = SelectedItem?.Id;
			if (nodeId == selectedItemId)
			{
				SelectedItem = node;
			}
		}

		private async Task OnSelectItemCommandExecute(IFlyoutNodeItem selectedNode)
		{
			if (selectedNode is null)
			{
				return;
			}

			// Non-leaf nodes only toggle expansion; they never navigate or change the selection.
			if (!selectedNode.IsLeaf)
			{
				selectedNode.IsExpanded = !selectedNode.IsExpanded;
				return;
			}

			// Tapping the leaf that is already selected does nothing, and the flyout stays open.
			if (SelectedItem?.Id.Equals(selectedNode.Id) == true)
			{
				return;
			}

			SelectedItem = selectedNode;
			// The route is the Id in braced "B" format, upper-cased. The flyout closes only after
			// navigation finishes.
			await _navigationService.NavigateAsync(selectedNode.Id.ToString("B").ToUpper(), null, null, false, NavigationType.Absolute);
			_flyoutPresenter.IsPresented = false;
		}

		private void OnLoadHomePage(object sender, EventArgs e)
		{
			// The task is discarded, so the handler returns without waiting for navigation.
			_ = _navigationService.NavigateAsync("UserSessionStartupPage", null, null, true, NavigationType.Absolute);
		}

		private void OnNavigationRequested(Guid guid)
		{
			// Clearing the selection first stops the already-selected check from cancelling
			// navigation. If the guid is unknown, the selection stays cleared.
			SelectedItem = null;
			if (FlyoutRoot.Find(guid) is not { } navigableNode)
			{
				_logger.LogError("Navigation Requested Page {page} doesn't exist", guid);
				return;
			}

			// Goes through the same command as a tap, so the same rules apply: non-leaf nodes
			// toggle and leaves navigate.
			SelectItemCommand.Execute(navigableNode);
		}

		protected override void Destroy(bool destroying)
		{
			base.Destroy(destroying);

			_flyoutNavigationRequestEvent.Unsubscribe();
			_workspace.Pages.CollectionChanged -= OnPageCollectionChanged;
			_applicationBootstrapService.DefaultModeRestored -= OnLoadHomePage;
		}
		#endregion
	}
}
