using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    /// <summary>
    /// Provides methods for retrieving server information, including access to required X.509 certificates.
    /// </summary>
    public class ServerInformation
    {
        /// <summary>
        /// Represents information about an X.509 certificate, including details such as its name, issuer,
        /// thumbprint, friendly name, validity dates, and raw data.
        /// </summary>
        public class RemoteCertificateSummary
        {
            /// <summary>
            /// Gets or sets the friendly name associated with the x509 certificate.
            /// </summary>
            public string FriendlyName { get; set; }

            /// <summary>
            /// Gets or sets the entity to which the certificate was issued.
            /// </summary>
            public string IssuedTo { get; set; }

            /// <summary>
            /// Gets or sets the entity that issued the certificate.
            /// </summary>
            public string IssuedBy { get; set; }

            /// <summary>
            /// Gets or sets a unique identifier of the x509 certificate.
            /// </summary>
            public string Thumbprint { get; set; }

            /// <summary>
            /// Gets or sets the valid from.
            /// </summary>
            public System.DateTime ValidFrom { get; set; }

            /// <summary>
            /// Gets or sets the valid to.
            /// </summary>
            public System.DateTime ValidTo { get; set; }

            /// <summary>
            /// Gets or sets the data.
            /// </summary>
            public byte[] RawData { get; set; }

            /// <summary>
            /// Creates a new instance of the <see cref="RemoteCertificateSummary"/> class using the specified X509 certificate.
            /// </summary>
            /// <param name="certificate">The X509 certificate from which to extract summary information.</param>
            /// <returns>A <see cref="RemoteCertificateSummary"/> instance containing details such as issuer, subject, thumbprint, friendly name, validity period, and raw data.</returns>
            public static RemoteCertificateSummary Create(X509Certificate2 certificate)
            {
                // IssuedBy and IssuedTo both use the simple name form; the boolean picks issuer
                // (true) or subject (false). RawData is the DER encoding and can rebuild the
                // certificate on the other side.
                return new RemoteCertificateSummary
                {
                    IssuedBy = certificate.GetNameInfo(X509NameType.SimpleName, true),
                    IssuedTo = certificate.GetNameInfo(X509NameType.SimpleName, false),
                    Thumbprint = certificate.Thumbprint,
                    FriendlyName = certificate.FriendlyName,
                    ValidTo = certificate.NotAfter,
                    ValidFrom = certificate.NotBefore,
                    RawData = certificate.RawData
                };
            }
        }

        /// <summary>
        /// Asynchronously retrieves a list of available X.509 certificates from the local machine store.
        /// </summary>
        /// <returns>A Task resulting in a list of RemoteCertificateSummary objects representing available certificates.</returns>
        public static Task<List<RemoteCertificateSummary>> GetAvailableX509CertificatesAsync()
        {
            // Only the local machine store is searched; adding locations here extends the loop
            // without other changes.
            var storeLocations = new[]
            {
                StoreLocation.LocalMachine
            };

            var certificates = new List<RemoteCertificateSummary>();

            foreach (var storeLocation in storeLocations)
            {
                // Declared outside the try so the finally block can close a store that was created
                // even when opening it fails.
                X509Store store = null;

                try
                {
                    store = new X509Store(StoreName.My, storeLocation);

                    try
                    {
                        // OpenExistingOnly stops the store from being created when it is absent; a
                        // missing or unreadable store throws CryptographicException instead.
                        store.Open(OpenFlags.OpenExistingOnly);
                    }
                    catch (CryptographicException)
                    {
                        // A store that cannot be opened is skipped rather than failing the whole
                        // listing; the finally block still runs and closes it.
                        continue;
                    }

                    // Summaries are built while the store is open, so every field is read before
                    // Close runs in the finally block.
                    certificates.AddRange(store.Certificates.Cast<X509Certificate2>().Select(certificate => RemoteCertificateSummary.Create(certificate)));
                }
                finally
                {
                    store?.Close();
                }
            }

            // The work is synchronous; the result is only wrapped in a completed task, so callers
            // block for the whole store scan.
            return Task.FromResult(certificates);
        }

        /// <summary>
        /// Retrieves an X509 certificate matching the specified thumbprint from the local certificate stores.
        /// </summary>
        /// <param name="thumbprint">The thumbprint of the certificate to retrieve.</param>
        /// <returns>The matching X509 certificate, or null if no certificate with the given thumbprint is found.</returns>
        public static X509Certificate2 GetCertificate(string thumbprint)
        {
            // Same single search location as the listing method, so both methods see the same
            // certificates.
            var storeLocations = new[]
            {
                StoreLocation.LocalMachine
            };

            foreach (var storeLocation in storeLocations)
            {
                X509Store store = null;

                try
                {
                    store = new X509Store(StoreName.My, storeLocation);

                    try
                    {
                        store.Open(OpenFlags.OpenExistingOnly);
                    }
                    catch (CryptographicException)
                    {
                        // An unopenable store counts as "not found here", and the search moves to
                        // the next location.
                        continue;
                    }

                    // validOnly is false, so expired or untrusted certificates are still returned
                    // when their thumbprint matches.
                    var certificates = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
                    if (certificates.Count > 0)
                    {
                        // With duplicate thumbprints, only the first match is returned.
                        return certificates[0];
                    }
                }
                finally
                {
                    store?.Close();
                }
            }

            // Null means no opened store held the thumbprint, including when no store could be
            // opened at all.
            return null;
        }
    }
}
