/*
 * Code-behind for a XAML resource dictionary; its constructor loads the markup.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Video.DataTemplates {
    public partial class VideoTileTemplate : ResourceDictionary {
        public VideoTileTemplate() {
            InitializeComponent();
        }
    }
}
