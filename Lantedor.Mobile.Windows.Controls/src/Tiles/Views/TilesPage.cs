/*
 * A page that inherits AreaViewPage behavior unchanged, with no setup of its own.
 */
using Lantedor.Mobile.Windows.Controls.EntityBrowser.Views;

namespace Lantedor.Mobile.Windows.Controls.Tiles.Views
{
    public class TilesPage: AreaViewPage
   {
        public TilesPage()
        {
          
        }
   }
}
