namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

using System.Diagnostics.CodeAnalysis;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client;
/// <summary>
/// A generated entity interface representing a RestObject Encryption Certificate.
/// </summary>
/// <remarks>
/// Generated from: EncryptionCertificate.cs
/// 
/// The implementation is <see cref="EncryptionCertificate"/>.
/// </remarks>
public interface IEncryptionCertificate : IFieldObject
{
/// <summary>
/// Public key Id in uint32.
/// </summary>
        int Id { get; set; }
/// <summary>
/// Encoded public key in base64 string.
/// </summary>
        string Cert { get; set; }}
