namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

using System;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client;
/// <summary>
/// A generated entity interface representing a RestObject Enroll Access Control Unit.
/// </summary>
/// <remarks>
/// Generated from: EnrollAccessControlUnit.cs
/// 
/// The implementation is <see cref="EnrollAccessControlUnit"/>.
/// </remarks>
public interface IEnrollAccessControlUnit : IFieldObject
{
/// <summary>
/// Gets or sets the role Guid.
/// </summary>
        Guid Role { get; set; }
/// <summary>
/// Gets or sets the extension identifier.
/// </summary>
        Guid ExtensionId { get; set; }
/// <summary>
/// Gets or sets the address.
/// </summary>
        string Address { get; set; }
/// <summary>
/// Gets or sets the username.
/// </summary>
        string Username { get; set; }
/// <summary>
/// Gets or sets the password.
/// </summary>
        string Password { get; set; }
/// <summary>
/// Gets or sets a value indicating whether to use secured connection between server and ACU.
/// </summary>
        bool? SecureMode { get; set; }
/// <summary>
/// Gets or sets the Translated Host IP.
/// </summary>
        string TranslatedHostIP { get; set; }}
