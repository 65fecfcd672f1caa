/*
 * Exposes server-sent events to subscribers through a single MessageReceived event.
 */
using Lantedor.Workspace.Services;

using System;

namespace Lantedor.Mobile.Sipelia.Services.API.Interfaces;

public interface ISipeliaServerSentEventListener
{
    event EventHandler<ServerSentEvent> MessageReceived;
}
