/*
 * Bindable selectable value whose command toggles IsSelected when CanExecuteSelectDelegate allows
 * it. OnWillBeSelected is called before the toggle and OnSelected after it. Payload carries the
 * value, and the label comes from DisplayName or from the payload's text.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using System;
using System.Windows.Input;

namespace Lantedor.Mobile.Windows.Controls.Data;

public sealed class ValueSelectionItem : Bindable, IValueSelection
{
    private bool _isSelected;
    private string _icon;

    public ICommand SelectValueCommand { get; }

    public bool IsSelectable { get; init; } = true;

    public object Payload { get; }

    public string DisplayName { get; init; }

    public Func<IValueSelection, bool> CanExecuteSelectDelegate { get; set; }

    public Action OnSelected { get; set; }
    public Action<IValueSelection> OnWillBeSelected { get; set; }

    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value);
    }

    public string Icon
    {
        get => _icon;
        set => SetProperty(ref _icon, value);
    }

    public ValueSelectionItem(ICommandBuilder commandBuilder, bool isChecked, object payload)
    {
        IsSelected = isChecked;
        Payload = payload;
        SelectValueCommand = commandBuilder.Build(ExecuteSelectValueCommand);
    }

    private void ExecuteSelectValueCommand()
    {
        // An unset delegate allows the toggle. Because this toggles rather than sets, OnSelected
        // also runs when the item is deselected.
        if (CanExecuteSelectDelegate?.Invoke(this) ?? true)
        {
            OnWillBeSelected?.Invoke(this);
            IsSelected = !IsSelected;
            OnSelected?.Invoke();
        }
    }

    public override string ToString()
    {
        // Falls back from DisplayName to the payload's text, then to an empty string.
        return DisplayName ?? Payload?.ToString() ?? string.Empty;
    }
}
