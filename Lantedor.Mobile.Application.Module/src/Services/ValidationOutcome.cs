/*
 * Results of validating a server certificate: success, needs permission, not rooted, or invalid
 * time.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Lantedor.Mobile.Application.Services;

public enum ValidationOutcome
{
    Ok,
    CertificateNeedsPermission,
    NotRooted,
    TimeNotValid,
}
