/*
 * Holds application-wide constants: an alias length cap and a feedback email recipient.
 */
namespace Lantedor.Mobile.Application.Data;

public static class Constants
{
    public const int AliasMaxCharLength = 30;

    public const string FeedbackEmailRecipient = "feedback@mobileapp.example";
}
