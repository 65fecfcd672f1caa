using Lantedor.Mobile.UI.Components.Camera;

namespace Lantedor.Mobile.UI.Resources;

/// <summary>
/// Collection of constants that are used in the application.
/// </summary>
public sealed class ResourcesConstant
{
    /// <summary>
    /// Collection of constants that are images that can be loaded.
    /// </summary>
    public sealed class Images
    {
        #region Camera Flash Mode
        /// <summary>  
        /// Flash On Icon for camera
        /// </summary>
        public const string FlashOnIcon = "flash_on.png";

        /// <summary>
        /// Flash Off Icon for camera
        /// </summary>
        public const string FlashOffIcon = "flash_off.png";

        /// <summary>
        /// Flash Auto Icon for camera
        /// </summary>
        public const string FlashAutoIcon = "flash_auto.png";
        #endregion

        #region Torch Mode
        /// <summary>
        /// Torch On Icon for torch
        /// </summary>
        public const string TorchOnIcon = "torch_on.png";

        /// <summary>
        /// Torch Off Icon for torch
        /// </summary>
        public const string TorchOffIcon = "torch_off.png";
        #endregion
    }
}
