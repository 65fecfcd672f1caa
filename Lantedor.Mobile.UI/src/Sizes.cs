namespace Lantedor.Mobile.UI;

/// <summary>
/// Spacings, font sizes and widths the views share.
/// </summary>
public static class Sizes
{
    public const double MarginDefault = 8d;

    public const double MarginLarger = 16d;

    public const double FontSizeSmall = 12d;

    public const double FontSizeHeader1 = 20d;

    public const double ButtonMaxWidthRequest = 400d;
}
