/*
 * Maps view model types to view types; each selected template creates the mapped view and
 * registers it with its view model through the injected builder.
 */
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Windows.Controls.Template;

public class ViewLocatorTemplateSelector(IViewModelBuilder viewModelBuilder) : DataTemplateSelector
{
    private readonly IViewModelBuilder _viewModelBuilder = viewModelBuilder;

    protected Dictionary<Type, Type> Mappings { get; } = new();

    public virtual void AddMapping(Type viewModelType, Type viewType)
    {
        // A duplicate view model type throws instead of replacing the bound view.
        if (Mappings.TryGetValue(viewModelType, out var foundViewType))
        {
            var errorMessage = $"View Model type {viewModelType} already exists in the dictionary. It is bound to {foundViewType}";
            throw new ArgumentException(errorMessage, nameof(viewModelType));
        }
        Mappings.Add(viewModelType, viewType);
    }

    public virtual void RemoveMapping(Type viewModelType)
    {
        Mappings.Remove(viewModelType);
    }

    protected override DataTemplate? OnSelectTemplate(object item, BindableObject container)
    {
        // Matches only the item's exact runtime type; base or derived types find nothing and yield
        // null.
        if (Mappings.TryGetValue(item.GetType(), out var viewType))
        {
            return new DataTemplate(() =>
            {
                // Runs per instantiation, so each use gets a new view built through its public
                // parameterless constructor.
                var builtView = Activator.CreateInstance(viewType);

                if (item is ViewModelBase viewModelBase && builtView is Element element)
                {
                    _viewModelBuilder.RegisterView(viewModelBase, element);
                }

                return builtView;
            });
        }
        else
        {
            return null;
        }
    }
}
