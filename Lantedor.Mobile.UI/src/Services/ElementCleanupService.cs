/*
 * Tears down a MAUI element subtree once it has left its parent. Destroy snapshots the root plus
 * the children returned by FindElementChildren. It then schedules destruction at once if the root
 * has no parent, or waits on ParentChanged until it has none. Destruction runs through the thread
 * service on the main thread, optionally after a short delay, and always in one order: bound view
 * models are destroyed, handlers are disconnected, then the elements are stripped of behaviors,
 * effects, parent and logical children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Services;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;

namespace Lantedor.Mobile.UI.Services;

/// <inheritdoc />
internal sealed class ElementCleanupService : IElementCleanupService
{
    private const int DelayForElementToDetachFromParentInMilliSeconds = 250;

    private readonly Lantedor.Mobile.Core.Services.IMemoryLeakMonitor _memoryLeakMonitor;
    private readonly Lantedor.Mobile.Core.Services.IThreadService _threadService;

    /// <summary>
    /// Static, so it is shared by every instance; setting it to false makes the scheduled teardown
    /// run without the 250 ms wait.
    /// </summary>
    internal static bool ShouldApplyDetachDelay = true;

    public static readonly bool LeakMonitoringEnabled = false;

    /// <summary>
    /// Initializes a new instance of the <see cref="ElementCleanupService" /> class.
    /// </summary>
    /// <param name="memoryLeakMonitor">The memory leak monitor.</param>
    /// <param name="threadService">The thread service.</param>
    public ElementCleanupService(Core.Services.IMemoryLeakMonitor memoryLeakMonitor, Core.Services.IThreadService threadService)
    {
        _memoryLeakMonitor = memoryLeakMonitor;
        _threadService = threadService;
    }

    /// <summary>
    /// Does nothing for null. The element list is captured here, so children attached after this
    /// call are not destroyed. While the root still has a parent, the handler below stays
    /// subscribed through any number of parent changes. It unsubscribes only on the change that
    /// leaves Parent null, which is also when teardown is scheduled.
    /// </summary>
    public void Destroy(Element rootElement)
    {
        if (rootElement is null)
            return;

        var elements = GetElements(rootElement).ToList();
        if (IsDestroyingElementBeingDetachedFromParent(rootElement, elements))
            return;

        // Declared as null first so that the lambda can reference its own delegate when it
        // unsubscribes.
        EventHandler onParentChanged = null!;
        onParentChanged = (_, _) =>
        {
            if (IsDestroyingElementBeingDetachedFromParent(rootElement, elements))
            {
                rootElement.ParentChanged -= onParentChanged;
            }
        };

        rootElement.ParentChanged += onParentChanged;
    }

    /// <summary>
    /// Returns false with no side effects while the element still has a parent. Otherwise it queues
    /// the teardown and returns true at once; the queued task is not awaited, so the caller
    /// continues before DestroyAll runs.
    /// </summary>
    private bool IsDestroyingElementBeingDetachedFromParent(Element elementBeingDetached, IEnumerable<Element> elementsToDestroy)
    {
        if (elementBeingDetached.Parent is not null)
            return false;
        _threadService.InvokeOnMainThreadAsync(
        async () =>
       {
           if (ShouldApplyDetachDelay)
           {
               await Task.Delay(DelayForElementToDetachFromParentInMilliSeconds); //This is to ensure that the element is actually removed.
           }

           DestroyAll(elementsToDestroy);

       });


        return true;
    }

    /// <summary>
    /// Both lists are materialized before any teardown step, so the lazy queries are not re-run
    /// against elements that the later steps modify.
    /// </summary>
    private void DestroyAll(IEnumerable<Element> elementsToDestroy)
    {
        var elementsListToDestroy = elementsToDestroy!.ToList();

        var viewModels = GetViewModels(elementsListToDestroy).ToList();
        var handlers = GetHandlers(elementsListToDestroy).ToList();

        DestroyViewModels(viewModels);
        DisconnectHandlers(handlers);
        DestroyElements(elementsListToDestroy);
    }

    private IEnumerable<Element> GetElements(Element rootElement)
    {
        var childElements = rootElement.FindElementChildren<Element>();
        childElements.Add(rootElement);

        return childElements;
    }

    /// <summary>
    /// Distinct collapses a view model shared by several elements so that it is destroyed only
    /// once. Contexts that are not an IViewModel become null and are filtered out.
    /// </summary>
    private IEnumerable<IViewModel> GetViewModels(IEnumerable<Element> elements)
    {
        return elements.Select(element => element.BindingContext as IViewModel)
           .Distinct()
           .Where(viewModel => viewModel is not null)!;
    }

    private IEnumerable<IElementHandler> GetHandlers(IEnumerable<Element> elements)
    {
        return elements.Select(element => element.Handler!).Where(handler => handler is not null)!;
    }

    private IEnumerable<object> GetPlatformViews(IEnumerable<IElementHandler> handlers)
    {
        if (!LeakMonitoringEnabled)
            return Array.Empty<object>();

        return handlers
            .Select(handler => handler.PlatformView)
            .Where(platformView => platformView is not null)!;
    }

    private void DisconnectHandlers(IEnumerable<IElementHandler> handlers)
    {
        handlers.ForEach(handler => handler.DisconnectHandler());
    }

    private void DestroyElements(IEnumerable<Element> elements)
    {
        foreach (var element in elements)
        {
            if (element is IDestructible destructible)
            {
                destructible.Destroy();
            }

            if (element is VisualElement visualElement)
            {
                visualElement.Behaviors.Clear();
                visualElement.Effects.Clear();
            }

            element.Parent = null;
            element.ClearLogicalChildren();
        }
    }

    private void DestroyViewModels(IEnumerable<IViewModel> viewModels)
    {
        viewModels.ForEach(viewModel => viewModel.Destroy());
    }

    private void MonitorPageForLeaks(IEnumerable<object> objectsToMonitor)
    {
        var memoryTargets = objectsToMonitor.Select(target => new Lantedor.Mobile.Core.Services.MemoryTarget(target));
        _memoryLeakMonitor.MonitorAsync(memoryTargets).FireAndForget();
    }
}
