/*
 * Checks that ShutterExecutorBehavior forwards a published shutter event to its preview's handler
 * only while it is attached to that preview. The preview's handler only records the command names
 * it is given.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.UI.Components.Camera;
using Lantedor.Mobile.UI.Event;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Tests.UI;

/// <summary>
/// Taking a plate picture: the capture page publishes ExecuteShutterEvent, and the camera preview
/// it shows must pass it on to its platform handler as the "Shutter" command.
/// </summary>
public sealed class CameraShutterTests
{
    /// <summary>
    /// Every member except Invoke and the virtual view does nothing; Invoke keeps the command name
    /// and ignores the args.
    /// </summary>
    private sealed class RecordingHandler : IViewHandler
    {
        public List<string> Commands { get; } = new();
        public IView VirtualView { get; private set; }
        IElement IElementHandler.VirtualView => VirtualView;
        public object PlatformView => null;
        public IMauiContext MauiContext => null;
        public bool HasContainer { get; set; }
        public object ContainerView => null;
        public void SetMauiContext(IMauiContext mauiContext) { }
        public void SetVirtualView(IElement view) => VirtualView = (IView)view;
        public void UpdateValue(string property) { }
        public void Invoke(string command, object args = null) => Commands.Add(command);
        public void DisconnectHandler() => VirtualView = null;
        public Size GetDesiredSize(double widthConstraint, double heightConstraint) => Size.Zero;
        public void PlatformArrange(Rect frame) { }
    }

    [Fact]
    public void The_shutter_event_reaches_the_attached_preview_handler_and_stops_once_detached()
    {
        // The event must be registered for broadcasting before it is resolved and published.
        InstanceResolver.ContainerRegistry.RegisterForEventBroadcasting<ExecuteShutterEvent>();
        var handler = new RecordingHandler();
        var preview = new CameraPreview { Handler = handler };
        var behavior = new ShutterExecutorBehavior();
        preview.Behaviors.Add(behavior);

        InstanceResolver.Resolve<ExecuteShutterEvent>().Publish();
        // Exactly one Shutter command after the first publish.
        Assert.Single(handler.Commands, command => command == "Shutter");

        preview.Behaviors.Remove(behavior);
        InstanceResolver.Resolve<ExecuteShutterEvent>().Publish();
        // Still exactly one after the behavior is removed, so the second publish reached no
        // handler.
        Assert.Single(handler.Commands, command => command == "Shutter");
    }
}
