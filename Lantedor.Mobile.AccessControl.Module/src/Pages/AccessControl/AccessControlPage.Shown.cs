using Lantedor.Mobile.Core.Extensions;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

public partial class AccessControlPage
{
    /// <summary>
    /// Runs <paramref name="onShown"/> the first time the page appears.
    /// </summary>
    private void OnShown(Func<Task> onShown)
    {
        void OnFirstAppearing(object sender, EventArgs e)
        {
            Appearing -= OnFirstAppearing;
            onShown().FireAndForget();
        }

        Appearing += OnFirstAppearing;
    }
}
