/*
 * Supplies a MAUI data template that displays each bound item as a UserGroupItem.
 */
using Lantedor.Mobile.Windows.Controls.Data;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.EntityBrowser.DataTemplates
{
    public partial class UserGroupTemplate : DataTemplate
    {
        /// <summary>
        /// The base constructor makes the template create one new UserGroupItem per bound item.
        /// </summary>
        public UserGroupTemplate() : base(typeof(UserGroupItem)) => InitializeComponent();
    }
}
