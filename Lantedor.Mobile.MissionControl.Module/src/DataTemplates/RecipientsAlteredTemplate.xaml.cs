/*
 * Backs a MAUI resource dictionary whose XAML-declared entries load on construction.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.MissionControl.DataTemplates
{
    public partial class RecipientsAlteredTemplate : ResourceDictionary
    {
        public RecipientsAlteredTemplate()
        {
            // Without this call, the XAML entries never reach the dictionary.
            InitializeComponent();
        }
    }
}
