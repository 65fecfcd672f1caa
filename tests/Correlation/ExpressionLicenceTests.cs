/*
 * Checks that expression evaluation falls back when its licence is refused, both directly and
 * through colour templating, while plain hex colours still parse with the alpha digits read last.
 */
using Lantedor.Plugins.Correlation.DatumVisualization;
using Lantedor.Plugins.Correlation.Models;

namespace Lantedor.Tests.Correlation;

public class ExpressionLicenceTests
{
    [Fact]
    public void Expression_falls_back_because_the_licence_is_refused()
    {
        var values = new Dictionary<string, object> { ["Speed"] = 80 };

        // Evaluation reports failure and puts the supplied fallback into output instead of
        // throwing.
        Assert.False(ExpressionHelper.TryEvaluate("Speed > 50 ? \"red\" : \"green\"", values, "fallback", out var output));
        Assert.Equal("fallback", output);
    }

    [Fact]
    public void Expression_colour_keeps_the_default()
    {
        var datum = new CorrelatedDatum { Location = new GeoCoordinate(1, 2), AdditionalParameters = new Dictionary<string, string>() };

        // An "expression:" value returns the default passed in, while the plain hex on the next
        // line parses normally.
        Assert.Equal(DatumTemplator.DefaultBackgroundColor,
            DatumTemplator.GenerateColor("expression:\"#FF0000\"", datum, DatumTemplator.DefaultBackgroundColor));
        Assert.Equal(System.Drawing.Color.FromArgb(255, 0, 0), DatumTemplator.GenerateColor("#FF0000", datum, DatumTemplator.DefaultBackgroundColor));
    }

    [Fact]
    public void Hex_colour_reads_its_alpha_last()
    {
        Assert.Equal(System.Drawing.Color.FromArgb(0x80, 255, 0, 0), DatumTemplator.GenerateColor("#FF000080", DatumTemplator.DefaultBackgroundColor));
        // In the short form each digit is doubled, F to FF and 8 to 88, and the last digit is the
        // alpha.
        Assert.Equal(System.Drawing.Color.FromArgb(0x88, 255, 0, 0), DatumTemplator.GenerateColor("#F008", DatumTemplator.DefaultBackgroundColor));
    }
}
