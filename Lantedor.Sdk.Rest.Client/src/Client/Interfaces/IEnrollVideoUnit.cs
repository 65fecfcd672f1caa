namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

using System;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client;
/// <summary>
/// A generated entity interface representing a RestObject Enroll Video Unit.
/// </summary>
/// <remarks>
/// Generated from: EnrollVideoUnit.cs
/// 
/// The implementation is <see cref="EnrollVideoUnit"/>.
/// </remarks>
public interface IEnrollVideoUnit : IFieldObject
{
/// <summary>
/// Gets or sets the extension identifier.
/// </summary>
        Guid? ExtensionId { get; set; }
/// <summary>
/// Gets or sets the Role.
/// </summary>
        Guid Role { get; set; }
/// <summary>
/// Gets or sets a value indicating whether to use default connection setting.
/// </summary>
        bool UseDefaultConnection { get; set; }
/// <summary>
/// Gets or sets the Address.
/// </summary>
        string Address { get; set; }
/// <summary>
/// Gets or sets the PortNumber.
/// </summary>
        int? Port { get; set; }
/// <summary>
/// Gets or sets the Username.
/// </summary>
        string Username { get; set; }
/// <summary>
/// Gets or sets the Password.
/// </summary>
        string Password { get; set; }
/// <summary>
/// Gets or sets the DiscoveryPort.
/// </summary>
        int? DiscoveryPort { get; set; }
/// <summary>
/// Gets or sets a value indicating whether to use SSL.
/// </summary>
        bool? UseSsl { get; set; }
/// <summary>
/// Gets or sets the secure http port.
/// </summary>
        int? SecureHttpPort { get; set; }
/// <summary>
/// Gets or sets the ref to device enrollment area.
/// </summary>
        Guid? Area { get; set; }
/// <summary>
/// Gets or sets string representing device specific configuration fields separated by a ,.
/// </summary>
        string SpecificConfiguration { get; set; }
/// <summary>
/// Gets or sets the guid for a UnitAssistant in the system.
/// </summary>
        Guid? UnitAssistantId { get; set; }
/// <summary>
/// Gets or sets string representing Manufacturer.
/// </summary>
        string Manufacturer { get; set; }
/// <summary>
/// Gets or sets string representing ProductType name instead of the exact ProductType enumeration.
/// </summary>
        string ProductType { get; set; }
/// <summary>
/// Gets or sets string representing device specific configuration fields separated by a ,.
/// </summary>
        string SpecialFeatures { get; set; }}
