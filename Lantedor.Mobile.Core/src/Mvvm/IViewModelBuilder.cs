namespace Lantedor.Mobile.Core.Mvvm
{
    /// <summary>
    /// Pairs views built outside the view model helper with their view models.
    /// </summary>
    public interface IViewModelBuilder
    {
        /// <summary>
        /// Makes <paramref name="viewModel"/> the binding context of <paramref name="view"/>.
        /// </summary>
        void RegisterView(ViewModelBase viewModel, Element view);
    }

    /// <inheritdoc />
    public sealed class ViewModelBuilder : IViewModelBuilder
    {
        /// <inheritdoc />
        public void RegisterView(ViewModelBase viewModel, Element view)
        {
            ArgumentNullException.ThrowIfNull(view);
            view.BindingContext = viewModel;
        }
    }
}
