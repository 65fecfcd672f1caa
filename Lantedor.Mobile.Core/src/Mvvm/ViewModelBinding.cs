namespace Lantedor.Mobile.Core.Mvvm
{
    /// <summary>
    /// Hands the view model of a view to its parent's view model. Set on a view through
    /// <see cref="ViewModelHelper.ViewModelBindingProperty"/>: the view gets its own view model (as
    /// for <see cref="ViewModelHelper.AutowireViewModelProperty"/>), which is then stored in the
    /// property <see cref="PropertyName"/> of the view model of the element given as
    /// <see cref="BindableObject.BindingContext"/> (the page or view holding the view). With no
    /// element given, the view's parent is used. A type given as binding context is the type of the
    /// view model to create for the view.
    /// </summary>
    public class ViewModelBinding : BindableObject
    {
        /// <summary>
        /// Name of the property that receives the view model.
        /// </summary>
        public string PropertyName { get; set; }
    }
}
