namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client;
/// <summary>
/// A generated entity interface representing a RestObject Dynamic Content Info.
/// </summary>
/// <remarks>
/// Generated from: DynamicContentInfo.cs
/// 
/// The implementation is <see cref="DynamicContentInfo"/>.
/// </remarks>
public interface IDynamicContentInfo : IFieldObject
{
/// <summary>
/// Gets or sets list of GUID identifiers that create context with the content.
/// </summary>
        IList<Guid> AttachedEntities { get; set; }
/// <summary>
/// Gets or sets dynamic content context.
/// </summary>
        string Context { get; set; }
/// <summary>
/// Gets or sets an optional list of GUIDs that will receive the notification.
/// </summary>
        IList<Guid> ForwardedRecipients { get; set; }
/// <summary>
/// Gets or sets numeric value identifying the priority of the request.
/// </summary>
        byte Priority { get; set; }
/// <summary>
/// Gets or sets list of dynamic URLs to display to the dynamic content recipients.
/// </summary>
        IList<string> Urls { get; set; }}
