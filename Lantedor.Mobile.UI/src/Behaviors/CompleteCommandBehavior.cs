/*
 * Runs a bound command when the attached GenEntry raises Completed, as long as Enabled is true;
 * Command and Enabled are both bindable, so either can be driven by a binding.
 */
using Lantedor.Mobile.Core.Mvvm;
using System;
using System.Windows.Input;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.UI.Behaviors;

public class CompleteCommandBehavior : BehaviorBase<GenEntry>
{
    public static BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CompleteCommandBehavior));

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    /// <summary>
    /// Defaults to true, so the command fires unless a binding or setter turns it off.
    /// </summary>
    public static BindableProperty EnabledProperty = BindableProperty.Create(nameof(Enabled), typeof(bool), typeof(CompleteCommandBehavior), true);

    public bool Enabled
    {
        get => (bool)GetValue(EnabledProperty);
        set => SetValue(EnabledProperty, value);
    }

    protected override void OnAttachedTo(GenEntry bindable)
    {
        bindable.Completed += OnEntryCompleted;
        base.OnAttachedTo(bindable);
    }

    private void OnEntryCompleted(object sender, EventArgs e)
    {
        // The command is executed with a null parameter and without consulting CanExecute; a null
        // Command does nothing.
        if(Enabled)
            Command?.Execute(null);
    }

    protected override void OnDetachingFrom(GenEntry bindable)
    {
        bindable.Completed -= OnEntryCompleted;
        base.OnDetachingFrom(bindable);
    }
}
