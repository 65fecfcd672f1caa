using Lantedor.Sdk.Rest.Client.Client.Args;
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Raises CertificateValidationRequested so that subscribers can decide whether a certificate
    /// is accepted.
    /// </summary>
    public interface ICertificateValidationSource
    {
        /// <summary>
        /// Occurs when a certificate needs to be validated.
        /// </summary>
        event EventHandler<ValidateCertificateEventArgs> CertificateValidationRequested;
    }
}
