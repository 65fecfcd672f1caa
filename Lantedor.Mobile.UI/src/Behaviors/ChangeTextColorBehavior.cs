/*
 * Sets an element's text color to TextColor while the inherited condition holds. When the
 * condition stops holding, it restores the color read at attach time. Reads and writes go through
 * Label.TextColorProperty on any VisualElement, and failures while setting it are swallowed.
 */
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.UI.Behaviors;
public class ChangeTextColorBehavior : ConditionnalBehavior<VisualElement>
{
	public static readonly BindableProperty TextColorProperty =
		BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ChangeTextColorBehavior));

	private Color _originalTextColor;

	public Color TextColor
	{
		get => (Color)GetValue(TextColorProperty);
		set => SetValue(TextColorProperty, value);
	}

	protected override void OnAttachedTo(VisualElement element)
	{
		base.OnAttachedTo(element);
		// Captured once, so a color changed after attaching is not what gets restored.
		_originalTextColor = (Color)element.GetValue(Label.TextColorProperty);
	}

	protected override void ConditionMatched(VisualElement element)
	{
		base.ConditionMatched(element);
		try
		{
			element.SetValue(Label.TextColorProperty, TextColor);
		}
		catch (Exception)
		{

		}
	}

	protected override void ConditionUnmatched(VisualElement element)
	{
		base.ConditionUnmatched(element);

		try
		{
			element.SetValue(Label.TextColorProperty, _originalTextColor);
		}
		catch (Exception)
		{

		}
	}
}
