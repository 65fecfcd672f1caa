/*
 * Holds attribution margins as CSS pixel strings built once in the constructor.
 */
namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Options;

public class AttributionMargin
{
    private static readonly string _pxSuffix = "px";

    public string Left { get; }

    public string Right { get; }

    public string Bottom { get; }

    public string Top { get; }

    public AttributionMargin(double left = 0, double top = 0, double right = 0,
        double bottom = 0)
    {
        // Each side defaults to 0, giving "0px".
        Left = MarginToString(left);
        Top = MarginToString(top);
        Right = MarginToString(right);
        Bottom = MarginToString(bottom);
    }

    /// <summary>
    /// Uses the current culture, so 12.5 becomes "12.5px", or "12,5px" where a comma is the decimal
    /// mark.
    /// </summary>
    private string MarginToString(double margin) => $"{margin}{_pxSuffix}";
}
