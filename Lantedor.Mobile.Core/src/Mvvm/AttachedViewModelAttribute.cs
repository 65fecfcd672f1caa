namespace Lantedor.Mobile.Core.Mvvm
{
    /// <summary>
    /// Names the view model that <see cref="ViewModelHelper"/> creates for the view it decorates.
    /// Without it, the view model is found by name: the view <c>X.Views.FooPage</c> gets
    /// <c>X.ViewModels.FooPageViewModel</c> (or <c>X.FooPageViewModel</c> beside a view outside a
    /// Views namespace).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class AttachedViewModelAttribute : Attribute
    {
        public AttachedViewModelAttribute(Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        /// <summary>
        /// Type of the view model.
        /// </summary>
        public Type ViewModelType { get; }
    }
}
