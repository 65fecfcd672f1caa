namespace Lantedor.Mobile.AccessControl.Pages.AccessControl.Templates
{
    using Lantedor.Mobile.AccessControl.Converters;
    using Lantedor.Mobile.UI.Behaviors;
    using Lantedor.Mobile.Windows.Controls.Controls;
    using Lantedor.Mobile.Windows.Controls.Data;
    using Microsoft.Maui.Graphics;

    /// <summary>
    /// Represents the value selection template for a <see cref="AccessRuleItem"/>.
    /// </summary>
    public sealed partial class AccessRuleItemValueSelectionTemplate : DataTemplate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccessRuleItemValueSelectionTemplate"/> class.
        /// </summary>
        public AccessRuleItemValueSelectionTemplate()
        {
            // Builds the grid from the XAML; without it the template has no content. Its bindings
            // are one-time, so later changes to the item's name, description or rule type are not
            // shown.
            InitializeComponent();
        }
    }
}
