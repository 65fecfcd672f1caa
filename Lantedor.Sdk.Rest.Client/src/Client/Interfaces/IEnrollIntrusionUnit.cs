namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

using System;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client;
/// <summary>
/// A generated entity interface representing a RestObject Enroll Intrusion Unit.
/// </summary>
/// <remarks>
/// Generated from: EnrollIntrusionUnit.cs
/// 
/// The implementation is <see cref="EnrollIntrusionUnit"/>.
/// </remarks>
public interface IEnrollIntrusionUnit : IFieldObject
{
/// <summary>
/// Gets or sets the Role.
/// </summary>
        Guid Role { get; set; }
/// <summary>
/// Gets or sets the ExtensionId.
/// </summary>
        Guid ExtensionId { get; set; }
/// <summary>
/// Gets or sets the Ip address.
/// </summary>
        string Address { get; set; }
/// <summary>
/// Gets or sets the Serial.
/// </summary>
        string Serial { get; set; }
/// <summary>
/// Gets or sets a value indicating whether the new alarm panel will be created in pending mode, even with a failed connection.
/// </summary>
        bool? CreateEvenWhenUnconnected { get; set; }
/// <summary>
/// Gets or sets the Manufacturer.
/// </summary>
        string Manufacturer { get; set; }
/// <summary>
/// Gets or sets the Product.
/// </summary>
        string Product { get; set; }
/// <summary>
/// Gets or sets the Settings.
/// </summary>
        string Settings { get; set; }
/// <summary>
/// Gets or sets the AlarmPanelName.
/// </summary>
        string AlarmPanelName { get; set; }
/// <summary>
/// Gets or sets the intrusion Partition.
/// </summary>
        Guid? Partition { get; set; }
/// <summary>
/// Gets or sets the Port.
/// </summary>
        int? Port { get; set; }}
