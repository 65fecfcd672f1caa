using System.Linq;
using System.Windows.Input;

namespace Lantedor.Mobile.UI.Effects;

/// <summary>
/// Carries the start and end values of the visible range, copied as plain integers.
/// </summary>
public sealed record ItemsVisibilityChangedArgs(int StartIndex, int EndIndex);

/// <summary>
/// Provides attached properties to track the index of bindable items visible on screen.
/// </summary>
public class VisibleItemEffect : RoutingEffect
{
	/// <summary>
	/// Index value callers can use to mean no valid item.
	/// </summary>
	public const int InvalidIndex = -1;

	public static readonly BindableProperty IsEnabledProperty = BindableProperty.CreateAttached("IsEnabled", typeof(bool), typeof(VisibleItemEffect), default(bool), propertyChanged: OnIsEnabledChanged);

	public static void SetIsEnabled(BindableObject view, bool value) => view.SetValue(IsEnabledProperty, value);

	public static bool GetIsEnabled(BindableObject view) => (bool)view.GetValue(IsEnabledProperty);

	public static BindableProperty ItemsVisibilityChangedCommandProperty = BindableProperty.CreateAttached("ItemsVisibilityChangedCommand", typeof(ICommand), typeof(VisibleItemEffect), default(ICommand));

	/// <summary>
	/// Set the start and end indexes of items that are visible on screen.
	/// </summary>
	public static void SetVisibleIndexes(BindableObject view, Range value) => VisibleIndexesChanged(view, value);

	/// <summary>
	/// Set the command to execute when the visible item indexes change. The command must accept a <see cref="ItemsVisibilityChangedArgs"/> parameter.
	/// </summary>
	public static void SetItemsVisibilityChangedCommand(BindableObject view, ICommand value) => view.SetValue(ItemsVisibilityChangedCommandProperty, value);

	public static ICommand GetItemsVisibilityChangedCommand(BindableObject view) => (ICommand)view.GetValue(ItemsVisibilityChangedCommandProperty);

	/// <summary>
	/// OneWayToSource lets the platform side push a function out to a bound view model, which can
	/// then ask for the visible range on demand; null from the function means no range.
	/// </summary>
	public static BindableProperty GetItemsVisibilityProperty = BindableProperty.CreateAttached("GetItemsVisibility", typeof(Func<Range?>), typeof(VisibleItemEffect), default(Func<Range?>), BindingMode.OneWayToSource);

	/// <summary>
	/// Set the <see cref="Func{TResult}"/> that can be called to return the visible indexes of items on screen when requested.
	/// </summary>
	public static void SetGetItemsVisibility(BindableObject view, Func<Range?> value) => view.SetValue(GetItemsVisibilityProperty, value);

	public static Func<Range?> GetGetItemsVisibility(BindableObject view) => (Func<Range?>)view.GetValue(GetItemsVisibilityProperty);

	#region Event handlers

	private static void OnIsEnabledChanged(BindableObject bindable, object oldValue, object newValue)
	{
		// Only ItemsView views take this effect; other bindables are ignored.
		if (bindable is not ItemsView view)
		{
			return;
		}

		var isEnabled = (bool)newValue;

		var effect = view.Effects
			.OfType<VisibleItemEffect>()
			.FirstOrDefault();

		// At most one effect is added, however often true is set.
		if (isEnabled && effect is null)
		{
			view.Effects.Add(new VisibleItemEffect());
		}

		if (!isEnabled && effect is not null)
		{
			view.Effects.Remove(effect);
		}
	}

	/// <summary>
	/// Called from SetVisibleIndexes; the range is not kept in any property, it only feeds the
	/// command.
	/// </summary>
	private static void VisibleIndexesChanged(BindableObject view, Range range)
	{
		// Start and End are read with Value only, so an index counted from the end such as ^1
		// arrives as 1 with no sign of that.
		var args = new ItemsVisibilityChangedArgs(range.Start.Value, range.End.Value);

		// With no command set the update is dropped; CanExecute is never consulted before Execute.
		if (view.GetValue(ItemsVisibilityChangedCommandProperty) is not ICommand command) return;
		command.Execute(args);
	}

	#endregion Event handlers
}
