namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

using System;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client;
/// <summary>
/// A generated entity interface representing a RestObject Enroll LPR Unit.
/// </summary>
/// <remarks>
/// Generated from: EnrollLprUnit.cs
/// 
/// The implementation is <see cref="EnrollLprUnit"/>.
/// </remarks>
public interface IEnrollLprUnit : IFieldObject
{
/// <summary>
/// Gets or sets the Role.
/// </summary>
        Guid Role { get; set; }
/// <summary>
/// Gets or sets the name of the unit.
/// </summary>
        string UnitName { get; set; }
/// <summary>
/// Gets or sets the address of the unit.
/// </summary>
        string Address { get; set; }
/// <summary>
/// Gets or sets the port of the unit.
/// </summary>
        int Port { get; set; }
/// <summary>
/// Gets or sets the username to connect to the unit.
/// </summary>
        string Username { get; set; }
/// <summary>
/// Gets or sets the password.
/// </summary>
        string Password { get; set; }
/// <summary>
/// Gets or sets a value indicating whether gets or sets the IsOverSsh.
/// </summary>
        bool IsOverSsh { get; set; }
/// <summary>
/// Gets or sets the ssh port to connect to the unit.
/// </summary>
        int SshPort { get; set; }
/// <summary>
/// Gets or sets the Ssh username to connect.
/// </summary>
        string SshUsername { get; set; }}
