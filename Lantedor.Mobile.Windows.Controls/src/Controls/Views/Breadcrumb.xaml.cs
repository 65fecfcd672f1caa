namespace Lantedor.Mobile.Windows.Controls.Controls.Views
{
    public partial class Breadcrumb
    {
        /// <summary>
        /// Bindings are compiled against a BreadcrumbViewModel binding context.
        /// </summary>
        public Breadcrumb()
        {
            InitializeComponent();
        }
    }
}
