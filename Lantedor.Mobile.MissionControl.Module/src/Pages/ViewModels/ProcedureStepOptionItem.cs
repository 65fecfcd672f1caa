/*
 * A bindable option row for a procedure step: it has a fixed id and name, plus two
 * change-notifying flags, IsSelected (driven by the page's single-selection command) and IsLast
 * (set on the final row of a list).
 */
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.MissionControl.Pages.ViewModels;

public class ProcedureStepOptionItem : Bindable
{
    private bool _isSelected;
    private bool _isLast;

    public Guid Id { get; }

    public string Name { get; }

    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value);
    }

    public bool IsLast
    {
        get => _isLast;
        set
        {
            SetProperty(ref _isLast, value);
        }
    }

    public ProcedureStepOptionItem(Guid id, string name)
    {
        Id = id;
        Name = name;
    }
}
