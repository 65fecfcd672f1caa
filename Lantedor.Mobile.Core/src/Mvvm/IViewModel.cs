using System.ComponentModel;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Core.Mvvm
{
    /// <summary>
    /// View model of a page or a view: initialized with navigation parameters, told when its page
    /// is navigated to and from, asked before navigating away, and destroyed with its view.
    /// </summary>
    public interface IViewModel : INotifyPropertyChanged, IDestructible, IInitializeAsync, INavigatedAware, IConfirmNavigation
    {
    }
}
