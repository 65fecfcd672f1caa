namespace Lantedor.Mobile.AutoVu.Pages.Views {
    
    
    public partial class HitDetailsPage : global::Microsoft.Maui.Controls.ContentPage {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        private global::Microsoft.Maui.Controls.TableSection _sectionGeneral;
        
        public HitDetailsPage() {
            this.InitializeComponent();
        }
    }
}
