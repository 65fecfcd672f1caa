/*
 * Gives views their view models through two attached properties. AutowireViewModel creates the
 * view's view model from the container and makes it the binding context. ViewModelBinding does the
 * same when needed, then writes that view model into a named property of another view model. When
 * that target is not there yet, it waits through ParentChanged and BindingContextChanged events.
 * The view model type comes from an attribute or from naming conventions, and writes go through
 * reflection; a write is skipped with a debug message when the property does not fit.
 */
using System.Diagnostics;
using System.Reflection;
using Lantedor.Mobile.Core.Container;

namespace Lantedor.Mobile.Core.Mvvm
{
    /// <summary>
    /// Attached properties that give views their view models.
    /// </summary>
    public static class ViewModelHelper
    {
        /// <summary>
        /// Set to true on a view or page whose binding context is not set yet: its view model is
        /// created from the application's container and becomes its binding context. The view model
        /// type is the one named by <see cref="AttachedViewModelAttribute"/> on the view class, or
        /// else the one found by name (see <see cref="AttachedViewModelAttribute"/>).
        /// </summary>
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelHelper), null, propertyChanged: OnAutowireViewModelChanged);

        /// <summary>
        /// <see cref="ViewModelBinding"/> that hands the view's view model to the view model of the
        /// element holding it.
        /// </summary>
        public static readonly BindableProperty ViewModelBindingProperty =
            BindableProperty.CreateAttached("ViewModelBinding", typeof(ViewModelBinding), typeof(ViewModelHelper), null, propertyChanged: OnViewModelBindingChanged);

        public static bool? GetAutowireViewModel(BindableObject bindable) => (bool?)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);

        public static ViewModelBinding GetViewModelBinding(BindableObject bindable) => (ViewModelBinding)bindable.GetValue(ViewModelBindingProperty);

        public static void SetViewModelBinding(this BindableObject bindable, ViewModelBinding value) => bindable.SetValue(ViewModelBindingProperty, value);

        /// <summary>
        /// Type of the view model of <paramref name="viewType"/>: the one named by
        /// <see cref="AttachedViewModelAttribute"/>, else the one found by name; null when there is none.
        /// </summary>
        public static Type GetViewModelType(Type viewType)
        {
            // The attribute is also searched on base classes, so a view derived from an attributed
            // view gets the same view model unless it names its own.
            var attribute = viewType.GetCustomAttribute<AttachedViewModelAttribute>(true);
            if (attribute?.ViewModelType != null)
            {
                return attribute.ViewModelType;
            }

            // For the view type My.App.Views.LoginPage, the candidates in order are
            // My.App.ViewModels.LoginPageViewModel, My.App.Views.ViewModels.LoginPageViewModel and
            // My.App.Views.LoginPageViewModel.
            var viewNamespace = viewType.Namespace ?? string.Empty;
            var viewModelName = viewType.Name + "ViewModel";
            var candidates = new List<string>();
            if (viewNamespace.EndsWith(".Views", StringComparison.Ordinal))
            {
                candidates.Add(viewNamespace[..^".Views".Length] + ".ViewModels." + viewModelName);
            }

            candidates.Add(viewNamespace + ".ViewModels." + viewModelName);
            candidates.Add(viewNamespace + "." + viewModelName);
            // Only the view's own assembly is searched. The first candidate that exists wins, and
            // the result is null when none does.
            return candidates.Select(name => viewType.Assembly.GetType(name)).FirstOrDefault(type => type != null);
        }

        private static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A binding context that is already set is never replaced. False or null do nothing.
            if (newValue is true && bindable.BindingContext == null)
            {
                AttachViewModel(bindable, null);
            }
        }

        private static void OnViewModelBindingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is not ViewModelBinding viewModelBinding)
            {
                return;
            }

            // A non-null binding context set on the view is reused as its view model. Otherwise
            // one is created, and a Type given as the ViewModelBinding's BindingContext overrides
            // the lookup.
            var viewModel = bindable.IsSet(BindableObject.BindingContextProperty) && bindable.BindingContext != null
                ? bindable.BindingContext
                : AttachViewModel(bindable, viewModelBinding.BindingContext as Type);
            // Without a property name, the view model is only attached and stored nowhere.
            if (viewModel == null || string.IsNullOrEmpty(viewModelBinding.PropertyName))
            {
                return;
            }

            // A BindableObject is matched first, and its own binding context is the target. Null
            // or a Type means the binding context of the view's parent. Any other object is itself
            // the target view model. When the view is not an Element and the value is null or a
            // Type, no case matches and nothing is stored.
            switch (viewModelBinding.BindingContext)
            {
                case BindableObject holder:
                    StoreWhenAvailable(holder, viewModelBinding.PropertyName, viewModel);
                    break;
                case null or Type when bindable is Element element:
                    StoreInParentViewModel(element, viewModelBinding.PropertyName, viewModel);
                    break;
                case { } target and not Type:
                    Store(target, viewModelBinding.PropertyName, viewModel);
                    break;
            }
        }

        private static object AttachViewModel(BindableObject view, Type viewModelType)
        {
            viewModelType ??= GetViewModelType(view.GetType());
            if (viewModelType == null)
            {
                Debug.WriteLine($"No view model found for {view.GetType().FullName}.");
                return null;
            }

            // The view model becomes the binding context before it is returned, so the view's
            // bindings and the caller see the same instance.
            var viewModel = InstanceResolver.ContainerProvider.Resolve(viewModelType);
            view.BindingContext = viewModel;
            return viewModel;
        }

        private static void StoreWhenAvailable(BindableObject holder, string propertyName, object viewModel)
        {
            // Stores at once when the holder already has a binding context. Otherwise it stores on
            // the first non-null binding context and then unsubscribes, so the store happens only
            // once. If none ever arrives, the handler stays subscribed.
            if (holder.BindingContext != null)
            {
                Store(holder.BindingContext, propertyName, viewModel);
                return;
            }

            void OnHolderBindingContextChanged(object sender, EventArgs e)
            {
                if (holder.BindingContext == null)
                {
                    return;
                }

                holder.BindingContextChanged -= OnHolderBindingContextChanged;
                Store(holder.BindingContext, propertyName, viewModel);
            }

            holder.BindingContextChanged += OnHolderBindingContextChanged;
        }

        private static void StoreInParentViewModel(Element element, string propertyName, object viewModel)
        {
            // Waits in the same way for the parent to be set, then hands over to
            // StoreWhenAvailable on that parent.
            if (element.Parent != null)
            {
                StoreWhenAvailable(element.Parent, propertyName, viewModel);
                return;
            }

            void OnParentSet(object sender, EventArgs e)
            {
                if (element.Parent == null)
                {
                    return;
                }

                element.ParentChanged -= OnParentSet;
                StoreWhenAvailable(element.Parent, propertyName, viewModel);
            }

            element.ParentChanged += OnParentSet;
        }

        private static void Store(object target, string propertyName, object viewModel)
        {
            // Public and non-public instance properties of the target's runtime type are looked
            // up. The property type only has to accept the instance, so a property typed as a base
            // class or an interface works.
            var property = target.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (property == null || !property.CanWrite || !property.PropertyType.IsInstanceOfType(viewModel))
            {
                Debug.WriteLine($"{target.GetType().FullName} has no settable property {propertyName} for {viewModel.GetType().FullName}.");
                return;
            }

            property.SetValue(target, viewModel);
        }
    }
}
