using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Maui.Core.Extensions;

#pragma warning disable IDE0130 // Namespace does not match folder structure, we need the namespace to be Microsoft.Maui.Controls
namespace Microsoft.Maui.Controls;
#pragma warning restore IDE0130 // Namespace does not match folder structure, we need the namespace to be Microsoft.Maui.Controls
/// <summary>
/// Adds animation for Text Color to <see cref="TimePicker"/>.
/// </summary>
[ExcludeFromCodeCoverage]
[GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "1.0.0.0")]
static class ColorAnimationExtensions_TimePicker
{
	/// <summary>
	/// Animates the Text Color to.
	/// </summary>
	/// <param name="element">The visual element.</param>
	/// <param name="color">Color of the text.</param>
	/// <param name="rate">The timing of each animation frame measured in milliseconds. Default is 16 ms.</param>
	/// <param name="length">The total duration of the animation measured in milliseconds. Default is 250 ms.</param>
	/// <param name="easing">
	/// The desired type of easing to be associated with this animation. Default is <see cref="Easing.Linear"/>.
	/// See here for more information on how custom easings are implemented  <see cref="Easing"/>.
	/// </param>
	/// <param name="token">The cancellation token.</param>
	/// <returns>True, if the animation finished. False, if the animation got aborted.</returns>
	/// <exception cref="ArgumentNullException">element or color is null.</exception>
	/// <exception cref="ArgumentException">Element must implement ITextStyle.</exception>
	public static Task<bool> TextColorTo(this TimePicker element, Color color, uint rate = 16, uint length = 250, Easing? easing = null, CancellationToken token = default)
	{
		ArgumentNullException.ThrowIfNull(element);
		ArgumentNullException.ThrowIfNull(color);

		if (element is not ITextStyle)
		{
			throw new ArgumentException("Element must implement ITextStyle", nameof(element));
		}

		element.TextColor ??= Colors.Transparent;

		var animationCompletionSource = new TaskCompletionSource<bool>();

		try
		{
			var animation = new Animation();

			animation.Add(0, 1, element.RedAnimation(color.Red));
			animation.Add(0, 1, element.GreenAnimation(color.Green));
			animation.Add(0, 1, element.BlueAnimation(color.Blue));
			animation.Add(0, 1, element.AlphaAnimation(color.Alpha));
			
			animation.Commit(element, "TextColorTo", rate, length, easing, (_, cancelled) => animationCompletionSource.SetResult(!cancelled));
		}
		catch (ArgumentException exception)
		{
			Trace.WriteLine($"{exception.GetType().Name} thrown in {typeof(ColorAnimationExtensions_TimePicker).FullName}: {exception.Message}");
			animationCompletionSource.SetResult(false);
		}

		return animationCompletionSource.Task.WaitAsync(token);
	}
	
	internal static Animation RedAnimation(this TimePicker element, float targetRed) => new Animation(v => element.TextColor = element.TextColor.WithRed(v), element.TextColor.Red, targetRed);

	internal static Animation GreenAnimation(this TimePicker element, float targetGreen) => new Animation(v => element.TextColor = element.TextColor.WithGreen(v), element.TextColor.Green, targetGreen);

	internal static Animation BlueAnimation(this TimePicker element, float targetBlue) => new Animation(v => element.TextColor = element.TextColor.WithBlue(v), element.TextColor.Blue, targetBlue);

	internal static Animation AlphaAnimation(this TimePicker element, float targetAlpha) => new Animation(v => element.TextColor = element.TextColor.WithAlpha((float)v), element.TextColor.Alpha, targetAlpha);
}
