namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

using System.Diagnostics.CodeAnalysis;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client;
/// <summary>
/// A generated entity interface representing a RestObject Dynamic Encryption Configuration.
/// </summary>
/// <remarks>
/// Generated from: DynamicEncryptionConfiguration.cs
/// 
/// The implementation is <see cref="DynamicEncryptionConfiguration"/>.
/// </remarks>
public interface IDynamicEncryptionConfiguration : IFieldObject
{
/// <summary>
/// Gets or sets a value indicating whether to enable dynamic encryption.
/// </summary>
        bool DynamicEncryptionEnabled { get; set; }
/// <summary>
/// Gets or sets a value indicating whether the encryption key rotation is enabled.
/// </summary>
        bool KeyRotationEnabled { get; set; }
/// <summary>
/// Gets or sets number of days to rotate encryption key.
/// </summary>
        int KeyRotationPeriod { get; set; }
/// <summary>
/// Gets or sets the mode for dynamic encryption.
/// </summary>
        string DynamicEncryptionMode { get; set; }}
