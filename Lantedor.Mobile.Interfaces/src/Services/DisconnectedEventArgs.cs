/*
 * Carries no data. A disconnect is signalled purely by raising an event of this type.
 */
using Lantedor.Sdk.Rest.Client.Client.Action;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Microsoft.Extensions.Logging;
using System;

namespace Lantedor.Mobile.Interfaces.Services;

public sealed class DisconnectedEventArgs : EventArgs;
