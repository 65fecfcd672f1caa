#nullable enable
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Core.Extensions;
namespace Microsoft.Maui.Controls;
#nullable disable
[GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "1.0.0.0")]
[ExcludeFromCodeCoverage]
internal static class ColorAnimationExtensions_SearchBar
{
    public static Task<bool> TextColorTo(this SearchBar element, Microsoft.Maui.Graphics.Color color, uint rate = 16, uint length = 250, Easing? easing = default, CancellationToken token = default)
    {
        ArgumentNullException.ThrowIfNull(element, nameof(element));
        ArgumentNullException.ThrowIfNull(color, nameof(color));
        if (element is not ITextStyle)
        {
            throw new ArgumentException("Element must implement ITextStyle", nameof(element));
        }

        if (element.TextColor is null)
        {
            element.TextColor = Microsoft.Maui.Graphics.Colors.Transparent;
        }

        var animationCompletionSource = new TaskCompletionSource<bool>();
        try
        {
            var animation = new Animation();
            animation.Add(0, 1, GetRedAnimation(element, color.Red));
            animation.Add(0, 1, GetGreenAnimation(element, color.Green));
            animation.Add(0, 1, GetBlueAnimation(element, color.Blue));
            animation.Add(0, 1, GetAlphaAnimation(element, color.Alpha));
            animation.Commit(element, "TextColorTo", rate, length, easing, (d, b) => animationCompletionSource.SetResult(true));
        }
        catch (ArgumentException argumentException)
        {
            Trace.WriteLine($"{argumentException.GetType().Name} thrown in {typeof(ColorAnimationExtensions_SearchBar).FullName}: {argumentException.Message}");
            animationCompletionSource.SetResult(false);
        }

        return animationCompletionSource.Task.WaitAsync(token);
    }

    internal static Animation GetRedAnimation(SearchBar element, float targetRed) => new(v => element.TextColor = element.TextColor.WithRed(v), element.TextColor.Red, targetRed);
    internal static Animation GetGreenAnimation(SearchBar element, float targetGreen) => new(v => element.TextColor = element.TextColor.WithGreen(v), element.TextColor.Green, targetGreen);
    internal static Animation GetBlueAnimation(SearchBar element, float targetBlue) => new(v => element.TextColor = element.TextColor.WithBlue(v), element.TextColor.Blue, targetBlue);
    internal static Animation GetAlphaAnimation(SearchBar element, float targetAlpha) => new(v => element.TextColor = element.TextColor.WithAlpha((float)v), element.TextColor.Alpha, targetAlpha);
}
