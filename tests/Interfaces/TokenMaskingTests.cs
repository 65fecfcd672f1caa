/*
 * Checks the string masking extension and the token record built on it. Null and empty give an
 * empty string, values of five to nine characters all become five stars, and an eighteen-character
 * value keeps four characters at each end around "**..**".
 */
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Extensions;

namespace Lantedor.Tests.Interfaces;

public class TokenMaskingTests
{
    [Theory]
    [InlineData(null, "")]
    [InlineData("", "")]
    [InlineData("short", "*****")]
    [InlineData("123456789", "*****")]
    [InlineData("abcd0123456789wxyz", "abcd**..**wxyz")]
    public void Shows_at_most_the_first_and_last_four_characters(string value, string expected)
    {
        Assert.Equal(expected, value.Obfuscate());
    }

    [Fact]
    public void Token_info_never_prints_the_whole_token_and_expires_in_utc()
    {
        const string token = "eyJhbGciOiJIUzI1NiJ9.secret-payload.signature";
        var info = new TokenInfo(token, DateTime.UtcNow.AddMinutes(5));

        Assert.DoesNotContain(token, info.ToString());
        Assert.Contains("eyJh**..**ture", info.ToString());
        Assert.True(info.IsTokenValid);
        // The with copy moves the expiry one second into the past, which must make the token
        // invalid.
        Assert.False((info with { TokenValidUntil = DateTime.UtcNow.AddSeconds(-1) }).IsTokenValid);
    }
}
