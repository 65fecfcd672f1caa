/*
 * View model for an overlay whose information items can be added or cleared, and which can be
 * shown or hidden.
 */
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Windows.Controls.Interfaces;

public interface IOverlayInformationViewModel : IViewModel
{
    bool IsVisible { get; set; }

    void AddInformations(IEnumerable<IInformationItem> informations);
    void Clear();
}
