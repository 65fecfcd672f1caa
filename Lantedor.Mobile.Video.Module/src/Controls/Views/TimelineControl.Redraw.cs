namespace Lantedor.Mobile.Video.Controls.Views
{
    public partial class TimelineControl
    {
        /// <summary>
        /// The view model changed what the timeline shows: the canvas paints itself again, on the
        /// UI thread.
        /// </summary>
        private void OnViewModelNeedsRedraw(object sender, EventArgs e)
        {
            Dispatcher.Dispatch(() => _canvasView.InvalidateSurface());
        }
    }
}
