using Lantedor.Sdk.Rest.Client.Connection;

namespace Lantedor.Mobile.Client
{
    /// <summary>
    /// Custom certificate validator
    /// </summary>
    public interface IMobileCertificateValidator
    {
        /// <summary>
        /// Implementation of certificate validator algorithm
        /// </summary>
        /// <param name="serverUrl">Server's address</param>
        /// <param name="validationData">Validation data, including the details of certificate in process of being validated</param>
        /// <returns>True, if certificate is valid, otherwise - false</returns>
        bool ValidateCertificate(string serverUrl, CertificateValidationData validationData);
    }
}
