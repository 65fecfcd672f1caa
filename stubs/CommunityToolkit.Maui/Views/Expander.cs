// Stands in for the CommunityToolkit.Maui package, which NuGet does not serve here.
using System.Windows.Input;
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui.Views;

/// <summary>
/// A view whose content can be expanded or collapsed. Each change of IsExpanded runs Command and
/// raises ExpandedChanged, through <see cref="IExpander.ExpandedChanged"/> so a subclass that
/// re-implements it takes over.
/// </summary>
public class Expander : ContentView, IExpander
{
    public static readonly BindableProperty IsExpandedProperty =
        BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay, propertyChanged: OnIsExpandedChanged);

    public static readonly BindableProperty DirectionProperty =
        BindableProperty.Create(nameof(Direction), typeof(ExpandDirection), typeof(Expander), ExpandDirection.Down);

    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Expander));

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(Expander));

    public event EventHandler<ExpandedChangedEventArgs> ExpandedChanged;

    public bool IsExpanded
    {
        get => (bool)GetValue(IsExpandedProperty);
        set => SetValue(IsExpandedProperty, value);
    }

    public ExpandDirection Direction
    {
        get => (ExpandDirection)GetValue(DirectionProperty);
        set => SetValue(DirectionProperty, value);
    }

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    void IExpander.ExpandedChanged(bool isExpanded)
    {
        if (Command?.CanExecute(CommandParameter) is true)
        {
            Command.Execute(CommandParameter);
        }

        ExpandedChanged?.Invoke(this, new ExpandedChangedEventArgs(isExpanded));
    }

    static void OnIsExpandedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        ((IExpander)bindable).ExpandedChanged((bool)newValue);
    }
}
