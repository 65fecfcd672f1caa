/*
 * Holds a key and a value as two untyped properties that raise change notifications through
 * SetProperty, so a view bound to either sees later reassignments.
 */
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Application.Pages.ViewModels;

public class BindableKeyValuePair : Bindable
{
    private object _key;

    public object Key
    {
        get => _key;
        set => SetProperty(ref _key, value);
    }

    private object _value;

    public object Value
    {
        get => _value;
        set => SetProperty(ref _value, value);
    }

    public BindableKeyValuePair(object key, object value)
    {
        Key = key;
        Value = value;
    }
}
