namespace Lantedor.Mobile.AlprImageManager.Pages;

/// <summary>
/// Collection of all the pages static definitions.
/// </summary>
public static class Pages
{
    /// <summary>
    /// Definitions of the Alpr Image Manager pages.
    /// </summary>
    public static class AlprImageManager
    {
        /// <summary>
        /// Alpr Image Manager default page.
        /// </summary>
        public static string Id = "{29C24180-839D-4A10-BCDE-F6D75195003D}";
    }

    /// <summary>
    /// Definitions for the Image Capture page.
    /// </summary>
    public static class ImageCapture
    {
        /// <summary>
        /// Image Capture System Page.
        /// </summary>
        public static string Id = "{1F6585AA-BF85-40E7-930E-E45CC51E6EC8}";
    }

    /// <summary>
    /// Definitions for the ReadHistory page.
    /// </summary>
    public static class ReadHistory
    {
        /// <summary>
        /// ReadHistory System Page.
        /// </summary>
        public static string Id = "{F2B1AAF9-7A92-4C0E-A1CC-7FA8807B1D72}";
    }

    /// <summary>
    /// Definitions for the EditReadPage.
    /// </summary>
    public static class EditReadPage
    {
        /// <summary>
        /// EditReadPage Id.
        /// </summary>
        public static string Id = "{23CAE831-EA21-4A31-B15C-8B61EE6EA6D0}";
    }

    /// <summary>
    /// Permit selection drawer page.
    /// </summary>
    public static class PermitSelectionDrawer
    {
        /// <summary>
        /// Page Id;.
        /// </summary>
        public static string Id = "{A10A1574-A789-4D17-A3EF-A591BBC0F145}";
    }

    /// <summary>
    /// Plate read result drawer page.
    /// </summary>
    public static class PlateReadResultDrawer
    {
        /// <summary>
        /// Page Id;.
        /// </summary>
        public static string Id = "{FD3C7C5F-5282-4886-8BEC-9B826B1597A8}";
    }

    /// <summary>
    /// Searchable Dropdown Popup page.
    /// </summary>
    public static class SearchableDropDownPopup
    {
        /// <summary>
        /// Page Id.
        /// </summary>
        public static string Id = "{3D9F2020-8054-49BB-820B-B923E54E66C2}";
    }
}
