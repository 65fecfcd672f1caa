/*
 * Creating an incident page initializes its components inside the constructor.
 */
using Lantedor.Mobile.UI;
namespace Lantedor.Mobile.MissionControl.Pages.Views;

public partial class IncidentPage
{
    public IncidentPage()
    {
        // Runs before the constructor returns, so the page arrives already initialized.
        InitializeComponent();
    }
}
