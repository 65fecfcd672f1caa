using System;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Lantedor.Sdk.Rest.Client.Connection
{
    /// <summary>
    /// Represents additional certificate validation data for when using verification mode with connection
    /// </summary>
    public class CertificateValidationData
    {
        /// <summary>
        /// The certificate being validated
        /// </summary>
        public X509Certificate2 Certificate { get; }

        /// <summary>
        /// The certificate chain for the certificate being validated
        /// </summary>
        public X509Chain Chain { get; }

        /// <summary>
        /// The certificate chain elements
        /// </summary>
        public X509ChainElement[] ChainElements { get; }

        /// <summary>
        /// Errors related to the certificate
        /// </summary>
        public SslPolicyErrors Errors { get; }

        /// <summary>
        /// Certificate's hex thumbprint
        /// </summary>
        public string Thumbprint { get; }

        /// <summary>
        /// Certificate's issuer name
        /// </summary>
        public string IssuerName { get; }

        /// <summary>
        /// Certificate's subject (this is the hostname)
        /// </summary>
        public string SubjectName { get; }

        /// <summary>
        /// Certificate's beginning validity date
        /// </summary>
        public DateTime EffectiveDate { get; }

        /// <summary>
        /// Certificate's ending validity date
        /// </summary>
        public DateTime ExpirationDate { get; }

        /// <summary>
        /// Determines whether the certificate is self-signed
        /// </summary>
        public bool IsSelfSigned() => (IssuerName == SubjectName) && (ChainElements.Count() == 1);

        /// <summary>
        /// Constructor to create this structures from provided specifications
        /// </summary>
        /// <param name="certificate">Server certificate being verified</param>
        /// <param name="chain">Server certificate chain as it sits in the operating system</param>
        /// <param name="sslPolicyErrors">Errors related to the certificate</param>
        public CertificateValidationData(X509Certificate2 certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            this.Certificate = certificate;
            this.Thumbprint = certificate.Thumbprint;
            // Distinguished names are compared as strings in IsSelfSigned, so differing formatting
            // of the same name counts as not self-signed.
            this.IssuerName = certificate.IssuerName.Name;
            this.SubjectName = certificate.SubjectName.Name;
            this.EffectiveDate = certificate.NotBefore;
            this.ExpirationDate = certificate.NotAfter;
            this.Chain = chain;
            this.Errors = sslPolicyErrors; 
            // Copied into an array so the elements stay readable even if the chain is reset or
            // disposed later.
            this.ChainElements = new X509ChainElement[chain.ChainElements.Count];
            // An unbuilt chain has no elements; the copy is skipped and the array stays empty.
            if(this.ChainElements.Length > 0)
            {
                chain.ChainElements.CopyTo(this.ChainElements, 0);
            }
        }
    }
}
