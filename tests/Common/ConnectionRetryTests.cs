using System.Net;
using Lantedor.Mobile.Client;
using Lantedor.Sdk.Rest.Client.Connection;

namespace Lantedor.Tests.Common;

/// <summary>
/// A failed automatic sign-in is retried only when the server could not be reached or failed for a
/// while; a refused logon sends the user back to the sign-in page.
/// </summary>
public class ConnectionRetryTests
{
    [Theory]
    [InlineData(WebExceptionStatus.ConnectFailure, HttpStatusCode.OK, true)]
    [InlineData(WebExceptionStatus.Timeout, HttpStatusCode.OK, true)]
    [InlineData(WebExceptionStatus.TrustFailure, HttpStatusCode.OK, false)]
    [InlineData(WebExceptionStatus.Success, HttpStatusCode.ServiceUnavailable, true)]
    [InlineData(WebExceptionStatus.Success, HttpStatusCode.Unauthorized, false)]
    [InlineData(WebExceptionStatus.Success, HttpStatusCode.Forbidden, false)]
    public void Retries_unreachable_or_failing_servers_only(WebExceptionStatus transport, HttpStatusCode status, bool expected)
    {
        var response = new RestResponse { WebExceptionStatus = transport, StatusCode = status };

        Assert.Equal(expected, response.CanRetryConnection());
    }

    [Fact]
    public void A_logon_the_server_refused_is_not_retried()
    {
        var response = new RestResponse { StatusCode = HttpStatusCode.InternalServerError, LogonResult = "PasswordExpired" };

        Assert.False(response.CanRetryConnection());
    }
}
