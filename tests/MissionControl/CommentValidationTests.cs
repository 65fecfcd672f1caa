using Lantedor.Mobile.MissionControl.Extension;

namespace Lantedor.Tests.MissionControl;

/// <summary>
/// A comment is sent only when it is empty (optional) or within the length limit and does not
/// start with a character a spreadsheet would read as a formula.
/// </summary>
public class CommentValidationTests
{
    [Theory]
    [InlineData(null, true)]
    [InlineData("", true)]
    [InlineData("Guard on site", true)]
    [InlineData("=HYPERLINK(\"x\")", false)]
    [InlineData("+1 guard", false)]
    [InlineData("-1 guard", false)]
    [InlineData("@guard", false)]
    [InlineData("a=b", true)]
    public void Comments_starting_with_a_formula_character_are_refused(string comment, bool valid)
    {
        var (isValid, message) = comment.Validate();

        Assert.Equal(valid, isValid);
        Assert.Equal(valid, string.IsNullOrEmpty(message));
    }

    [Theory]
    [InlineData(CommentValidationExtensions.MaxCommentLength, true)]
    [InlineData(CommentValidationExtensions.MaxCommentLength + 1, false)]
    public void Comments_longer_than_the_limit_are_refused(int length, bool valid)
    {
        Assert.Equal(valid, new string('x', length).Validate().IsValid);
    }
}
