using CommunityToolkit.Maui.Core.Extensions;

namespace Microsoft.Maui.Controls;

/// <summary>
/// Provides Toolkit color animation extensions.
/// </summary>
[System.CodeDom.Compiler.GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "1.0.0.0")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
static class ColorAnimationExtensions_SearchBar
{
	public static Task<bool> TextColorTo(this SearchBar element, Microsoft.Maui.Graphics.Color color, uint rate = 16U, uint length = 250U, Easing? easing = null, System.Threading.CancellationToken token = default) 
	{
		ArgumentNullException.ThrowIfNull(element);
		ArgumentNullException.ThrowIfNull(color);
	
		if (element is not Microsoft.Maui.ITextStyle) throw new ArgumentException("Element must implement ITextStyle", nameof(element)); 
		
			SearchBar textElement = element;
			if (element.TextColor is null)
			{
				textElement.TextColor = Microsoft.Maui.Graphics.Colors.Transparent; // Initialize to transparent otherwise animation won't trigger
			}
			var animationCompletionSource = new  TaskCompletionSource<bool>();
			try
			{
				Animation animation = new();
				animation.Add(0, 1, ColorAnimationExtensions_SearchBar.CreateRedAnimation(element, color.Red));
animation.Add(0, 1, ColorAnimationExtensions_SearchBar.CreateGreenAnimation(element, color.Green));
animation.Add(0, 1, ColorAnimationExtensions_SearchBar.CreateBlueAnimation(element, color.Blue));
animation.Add(0, 1, ColorAnimationExtensions_SearchBar.CreateAlphaAnimation(element, color.Alpha));

				animation.Commit(element, "TextColorTo", rate, length, easing, (d, b) => animationCompletionSource.SetResult(true));
			}
			catch (ArgumentException ex)
			{
				System.Diagnostics.Trace.WriteLine($"{ex.GetType().Name} thrown in {typeof(ColorAnimationExtensions_SearchBar).FullName}: {ex.Message}");
				animationCompletionSource.SetResult(false);
			}
			return animationCompletionSource.Task.WaitAsync(token);
	}
	
	internal static Animation CreateRedAnimation(SearchBar element, float targetRed) => new Animation(v => element.TextColor = element.TextColor.WithRed(v), element.TextColor.Red, targetRed);

	internal static Animation CreateGreenAnimation(SearchBar element, float targetGreen) => new Animation(v => element.TextColor = element.TextColor.WithGreen(v), element.TextColor.Green, targetGreen);

	internal static Animation CreateBlueAnimation(SearchBar element, float targetBlue) => new Animation(v => element.TextColor = element.TextColor.WithBlue(v), element.TextColor.Blue, targetBlue);

	internal static Animation CreateAlphaAnimation(SearchBar element, float targetAlpha) => new Animation(v => element.TextColor = element.TextColor.WithAlpha((float)v), element.TextColor.Alpha, targetAlpha);
}
