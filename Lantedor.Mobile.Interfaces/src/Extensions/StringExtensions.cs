/*
 * Masks a string for display by hiding most of its characters.
 */
namespace Lantedor.Mobile.Interfaces.Extensions;

public static class StringExtensions
{
    public static string Obfuscate(this string value)
    {
        // Strings under ten characters become five asterisks; longer ones keep four characters at
        // each end, so "abcdefghijkl" becomes "abcd**..**ijkl".
        return string.IsNullOrEmpty(value) ? string.Empty :
               value.Length < 10 ? "*****" : value[..4] + "**..**" + value[^4..];
    }
}
