using Lantedor.Resources;

namespace Lantedor.Mobile.MissionControl.Extension;

/// <summary>
/// Rules a comment must follow before it is sent to Mission Control.
/// </summary>
public static class CommentValidationExtensions
{
    /// <summary>
    /// Longest comment the incident editors accept.
    /// </summary>
    public const int MaxCommentLength = 1024;

    /// <summary>
    /// Characters a comment may not start with: a text starting with them is read as a formula
    /// when the incident's activities are exported to a spreadsheet.
    /// </summary>
    public static readonly char[] ForbiddenFirstCharacters = ['=', '+', '-', '@'];

    /// <summary>
    /// An empty comment is valid (callers decide whether one is required); otherwise it must not
    /// start with a forbidden character nor be longer than <see cref="MaxCommentLength"/>.
    /// The message tells the user what to change and is empty when the comment is valid.
    /// </summary>
    public static (bool IsValid, string ErrorMessage) Validate(this string comment)
    {
        if (string.IsNullOrEmpty(comment))
        {
            return (true, string.Empty);
        }

        if (ForbiddenFirstCharacters.Contains(comment[0]))
        {
            return (false, $"{ResourcesProvider.GetString("STE_MESSAGE_INFO_FIRST_CHARACTER_CANNOT_BE")} {string.Join(" ", ForbiddenFirstCharacters)}");
        }

        if (comment.Length > MaxCommentLength)
        {
            return (false, $"{comment.Length} / {MaxCommentLength}");
        }

        return (true, string.Empty);
    }
}
