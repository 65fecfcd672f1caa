namespace Lantedor.Mobile.AccessControl.Pages.AccessControl.Templates.ValueSelectionTemplates
{
    /// <summary>
    /// Defines a template for displaying the value of a <see cref="Windows.Controls.Data.CredentialItem"/> within a Maui.Controls UI context.
    /// </summary>
    public sealed partial class CredentialItemValueSelectionTemplate
    {
        /// <summary>
        /// Builds the row from the XAML: a 1-unit transparent spacer, the credential cell, then a
        /// 1-unit separator. Every binding is OneTime, so later changes to the item are not shown.
        /// </summary>
        public CredentialItemValueSelectionTemplate()
        {
            InitializeComponent();
        }
    }
}
