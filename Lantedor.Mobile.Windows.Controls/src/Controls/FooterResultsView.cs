/*
 * A MAUI content view that exposes a result count, two flags and a filter command as bindable
 * properties, so a page can bind them to its view model. Each value lives in the BindableProperty
 * system rather than in a field. Each property defaults to two-way binding, so a change made on
 * this view is written back to the bound source.
 */
namespace Lantedor.Mobile.Windows.Controls.Controls
{
    public partial class FooterResultsView : global::Microsoft.Maui.Controls.ContentView
    {
        public FooterResultsView()
        {
            // Builds the view's content from its markup definition.
            InitializeComponent();
        }
        /// <summary>
        /// Registered under the name ResultsCount with a default of 0; the name string matches the
        /// CLR property so bindings by name resolve to it.
        /// </summary>
        public static global::Microsoft.Maui.Controls.BindableProperty ResultsCountProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("ResultsCount", typeof(global::System.Int32), typeof(global::Lantedor.Mobile.Windows.Controls.Controls.FooterResultsView), default(global::System.Int32), global::Microsoft.Maui.Controls.BindingMode.TwoWay);
        public int ResultsCount
        {
            // Reads go through GetValue, so a value set by a binding or style is returned even
            // without a backing field.
            get => (int)GetValue(ResultsCountProperty);
            set => SetValue(ResultsCountProperty, value);
        }
        /// <summary>
        /// Defaults to false, so nothing is flagged until a binding or caller sets it.
        /// </summary>
        public static global::Microsoft.Maui.Controls.BindableProperty TooManyResultsProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("TooManyResults", typeof(global::System.Boolean), typeof(global::Lantedor.Mobile.Windows.Controls.Controls.FooterResultsView), default(global::System.Boolean), global::Microsoft.Maui.Controls.BindingMode.TwoWay);
        public bool TooManyResults
        {
            get => (bool)GetValue(TooManyResultsProperty);
            set => SetValue(TooManyResultsProperty, value);
        }
        public static global::Microsoft.Maui.Controls.BindableProperty ForceShowUseFiltersProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("ForceShowUseFilters", typeof(global::System.Boolean), typeof(global::Lantedor.Mobile.Windows.Controls.Controls.FooterResultsView), default(global::System.Boolean), global::Microsoft.Maui.Controls.BindingMode.TwoWay);
        public bool ForceShowUseFilters
        {
            get => (bool)GetValue(ForceShowUseFiltersProperty);
            set => SetValue(ForceShowUseFiltersProperty, value);
        }
        /// <summary>
        /// Defaults to null, so FilterCommand returns null until a command is bound or assigned.
        /// </summary>
        public static global::Microsoft.Maui.Controls.BindableProperty FilterCommandProperty = global::Microsoft.Maui.Controls.BindableProperty.Create("FilterCommand", typeof(global::System.Windows.Input.ICommand), typeof(global::Lantedor.Mobile.Windows.Controls.Controls.FooterResultsView), default(global::System.Windows.Input.ICommand), global::Microsoft.Maui.Controls.BindingMode.TwoWay);
        public global::System.Windows.Input.ICommand FilterCommand
        {
            get => (global::System.Windows.Input.ICommand)GetValue(FilterCommandProperty);
            // SetValue raises property-change notifications, which lets bound elements react to a
            // new command.
            set => SetValue(FilterCommandProperty, value);
        }
    }
}
