using Lantedor.Mobile.AlprImageManager.Data.Models;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.AlprImageManager.Pages.ViewModels
{
    /// <summary>
    /// Parameters for navigating to the edit read page.
    /// </summary>
    public sealed class EditReadNavigationParameters : TaskCompletionNavigationParameters<ParkingInfoModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditReadNavigationParameters"/> class.
        /// </summary>
        public EditReadNavigationParameters(ParkingInfoModel parkingInfoModel)
        {
            // The page edits this instance in place and hands the same instance back through the
            // task completion when saving or cancelling.
            ParkingInfoModel = parkingInfoModel;
        }

        /// <summary>
        /// Gets the model representing the current parked vehicle.
        /// </summary>
        public ParkingInfoModel ParkingInfoModel { get; }
    }
}
