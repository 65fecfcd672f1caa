using System.Reflection;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.SecurityCenterMobile.Common.Services;

/// <summary>
/// Finds, in the application's own loaded assemblies, the concrete views (not pages) that name
/// their view model with the AttachedViewModel attribute. A view model keeps the first view found.
/// </summary>
internal sealed class ViewLocatorService : IViewLocatorService
{
    private const string OwnAssemblyPrefix = "Lantedor.";

    public List<ViewMapping> Views { get; private set; } = [];

    public Task RefreshViews()
    {
        return Task.Run(() =>
        {
            var views = new List<ViewMapping>();
            var mappedViewModels = new HashSet<Type>();
            var assemblies = AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => !assembly.IsDynamic && assembly.GetName().Name?.StartsWith(OwnAssemblyPrefix, StringComparison.Ordinal) == true);

            foreach (var type in assemblies.SelectMany(GetLoadableTypes))
            {
                if (type.IsAbstract || !typeof(View).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) is null)
                {
                    continue;
                }

                // Only the attribute the view declares itself: a derived view does not take over
                // its base's view model.
                var attribute = type.GetCustomAttribute<AttachedViewModelAttribute>(inherit: false);
                if (attribute?.ViewModelType is { } viewModelType && mappedViewModels.Add(viewModelType))
                {
                    views.Add(new ViewMapping(viewModelType, type));
                }
            }

            Views = views;
        });
    }

    private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
    {
        try
        {
            return assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException exception)
        {
            return exception.Types.Where(type => type is not null);
        }
    }
}
