namespace Lantedor.Mobile.AlprImageManager.Resources;

using Lantedor.Mobile.AlprImageManager.Data.Models;

/// <summary>
/// Resource constants for accessing Alpr Image Manager Resources.
/// </summary>
public sealed class ResourcesConstant
{
    #region Resources.Image
    /// <summary>
    /// Contains all the image resources.
    /// </summary>
    public sealed class Images
    {
        /// <summary>
        /// Read Hit Image Path.
        /// </summary>
        public const string ReadHitIcon = "read_hit.png";

        /// <summary>
        /// No Plate No Permit Image Path.
        /// </summary>
        public const string ReadNoPermitIcon = "read_no_permit.png";

        /// <summary>
        /// No Plate Image Path.
        /// </summary>
        public const string ReadNoPlateIcon = "read_no_plate.png";

        /// <summary>
        /// Permit Validtion Success Image Path.
        /// </summary>
        public const string ReadValidIcon = "read_valid.png";
    }
    #endregion Resources.Image

    #region Resources.String
    /// <summary>
    /// Contains all the locale resources.
    /// </summary>
    public sealed class Locales
    {
        /// <summary>
        /// Read Result Hit Locale.
        /// </summary>
        public const string ReadResultHit = "STE_LABEL_READRESULT_HIT";

        /// <summary>
        /// Read Result No Permit Locale.
        /// </summary>
        public const string ReadResultNoPermit = "STE_LABEL_READRESULT_NOPERMIT";

        /// <summary>
        /// Read Result No Plate Locale.
        /// </summary>
        public const string ReadResultNoPlate = "STE_LABEL_READRESULT_NOPLATE";

        /// <summary>
        /// Read Result Valid Locale.
        /// </summary>
        public const string ReadResultValid = "STE_LABEL_READRESULT_VALID";

        /// <summary>
        /// PlateFinder Read Result: No Validation.
        /// </summary>
        public const string ReadResultNoValidation = "STE_LABEL_READRESULT_NOVALIDATION";

        /// <summary>
        /// Editable Search Filter Title.
        /// </summary>
        public const string SearchFilterTitle = "STE_LABEL_SEARCH_RESULTS";

        #region Error Dialog Locales

        /// <summary>
        /// Error Title Bad Request Locale.
        /// </summary>
        public const string ErrorTitleBadRequest = "STE_TITLE_ERROR_ALPR_IMAGE_MANAGER_BADREQUEST";

        /// <summary>
        /// Error Title Unauthorized Locale.
        /// </summary>
        public const string ErrorTitleUnauthorized = "STE_TITLE_ERROR_ALPR_IMAGE_MANAGER_UNAUTHORIZED";

        /// <summary>
        /// Error Title Internal Server Error Locale.
        /// </summary>
        public const string ErrorTitleInternalServerError = "STE_TITLE_ERROR_ALPR_IMAGE_MANAGER_INTERNAL_SERVER_ERROR";

        /// <summary>
        /// Error Title Unknown Locale.
        /// </summary>
        public const string ErrorTitleUnknown = "STE_TITLE_ERROR_ALPR_IMAGE_MANAGER_UNKNOWN";

        /// <summary>
        /// Error Alert Bad Request Locale.
        /// </summary>
        public const string ErrorAlertBadRequest = "STE_MESSAGE_ERROR_ALPR_IMAGE_MANAGER_BADREQUEST";

        /// <summary>
        /// Error Alert Unauthorized Locale.
        /// </summary>
        public const string ErrorAlertUnauthorized = "STE_MESSAGE_ERROR_ALPR_IMAGE_MANAGER_UNAUTHORIZED";

        /// <summary>
        /// Error Alert Internal Server Error Locale.
        /// </summary>
        public const string ErrorAlertInternalServerError = "STE_MESSAGE_ERROR_ALPR_IMAGE_MANAGER_INTERNAL_SERVER_ERROR";

        /// <summary>
        /// Error Alert Unknown Locale.
        /// </summary>
        public const string ErrorAlertUnknown = "STE_MESSAGE_ERROR_ALPR_IMAGE_MANAGER_UNKNOWN";

        #endregion Error Dialog Locales

        /// <summary>
        /// Select Parking Permit Button Label.
        /// </summary>
        public const string SelectParkingPermitButtonLabel = "STE_BUTTON_ALPR_IMAGE_MANAGER_ZONE_SELECTION";

        /// <summary>
        /// Need Validation Warning Message.
        /// </summary>
        public const string NeedValidationWarningMessage = "STE_MESSAGE_ACCEPT_OR_DISCARD_READ";

        /// <summary>
        /// Select Plate State Title.
        /// </summary>
        public const string SelectPlateStateTitle = "STE_LABEL_PLATESTATE_SELECTION_TITLE";

        /// <summary>
        /// Current.
        /// </summary>
        public const string CurrentLabel = "STE_LABEL_CURRENT";

        /// <summary>
        /// Others.
        /// </summary>
        public const string OthersLabel = "STE_LABEL_OTHERS";
    }
    #endregion Resources.String

    #region Global Plate States
    /// <summary>
    /// Contains all the predefine essential plates resources.
    /// </summary>
    public sealed class GlobalPlateStates
    {
        // US and Canada Plate States
        private const string UsaCountryName = "United States";
        /// <summary>
        /// Both country names are used as the country field of each entry, so list entries are
        /// grouped by these exact strings.
        /// </summary>
        private const string CanadaCountryName = "Canada";

        /// <summary>
        /// The predefined plate states.
        /// </summary>
        public static readonly IList<PlateState> PlateStates =
        [
            new PlateState("-", "Unknown", "-"),
            new PlateState(UsaCountryName, "Alaska", "AK"),
            new PlateState(UsaCountryName, "Alabama", "AL"),
            new PlateState(UsaCountryName, "Arkansas", "AR"),
            new PlateState(UsaCountryName, "Arizona", "AZ"),
            new PlateState(UsaCountryName, "California", "CA"),
            new PlateState(UsaCountryName, "Colorado", "CO"),
            new PlateState(UsaCountryName, "Connecticut", "CT"),
            new PlateState(UsaCountryName, "District of Columbia", "DC"),
            new PlateState(UsaCountryName, "Delaware", "DE"),
            new PlateState(UsaCountryName, "Florida", "FL"),
            new PlateState(UsaCountryName, "Georgia", "GA"),
            new PlateState(UsaCountryName, "Government", "GOV"),
            new PlateState(UsaCountryName, "Hawaii", "HI"),
            new PlateState(UsaCountryName, "Iowa", "IA"),
            new PlateState(UsaCountryName, "Idaho", "ID"),
            new PlateState(UsaCountryName, "Illinois", "IL"),
            new PlateState(UsaCountryName, "Indiana", "IN"),
            new PlateState(UsaCountryName, "Kansas", "KS"),
            new PlateState(UsaCountryName, "Kentucky", "KY"),
            new PlateState(UsaCountryName, "Louisiana", "LA"),
            new PlateState(UsaCountryName, "Massachusetts", "MA"),
            new PlateState(UsaCountryName, "Maryland", "MD"),
            new PlateState(UsaCountryName, "Maine", "ME"),
            new PlateState(UsaCountryName, "Michigan", "MI"),
            new PlateState(UsaCountryName, "Minnesota", "MN"),
            new PlateState(UsaCountryName, "Missouri", "MO"),
            new PlateState(UsaCountryName, "Mississippi", "MS"),
            new PlateState(UsaCountryName, "Montana", "MT"),
            new PlateState(UsaCountryName, "North Carolina", "NC"),
            new PlateState(UsaCountryName, "North Dakota", "ND"),
            new PlateState(UsaCountryName, "Nebraska", "NE"),
            new PlateState(UsaCountryName, "New Hampshire", "NH"),
            new PlateState(UsaCountryName, "New Jersey", "NJ"),
            new PlateState(UsaCountryName, "New Mexico", "NM"),
            new PlateState(UsaCountryName, "Nevada", "NV"),
            new PlateState(UsaCountryName, "New York", "NY"),
            new PlateState(UsaCountryName, "Ohio", "OH"),
            new PlateState(UsaCountryName, "Oklahoma", "OK"),
            new PlateState(UsaCountryName, "Oregon", "OR"),
            new PlateState(UsaCountryName, "Pennsylvania", "PA"),
            new PlateState(UsaCountryName, "Rhode Island", "RI"),
            new PlateState(UsaCountryName, "South Carolina", "SC"),
            new PlateState(UsaCountryName, "South Dakota", "SD"),
            new PlateState(UsaCountryName, "Tennessee", "TN"),
            new PlateState(UsaCountryName, "Texas", "TX"),
            new PlateState(UsaCountryName, "Utah", "UT"),
            new PlateState(UsaCountryName, "Virginia", "VA"),
            new PlateState(UsaCountryName, "Vermont", "VT"),
            new PlateState(UsaCountryName, "Washington", "WA"),
            new PlateState(UsaCountryName, "Wisconsin", "WI"),
            new PlateState(UsaCountryName, "West Virginia", "WV"),
            new PlateState(UsaCountryName, "Wyoming", "WY"),
            new PlateState(CanadaCountryName, "Alberta", "AB"),
            new PlateState(CanadaCountryName, "British Columbia", "BC"),
            new PlateState(CanadaCountryName, "Manitoba", "MB"),
            new PlateState(CanadaCountryName, "New Brunswick", "NB"),
            new PlateState(CanadaCountryName, "Newfoundland and Labrador", "NF"),
            new PlateState(CanadaCountryName, "Nova Scotia", "NS"),
            new PlateState(CanadaCountryName, "Northwest Territories", "NT"),
            new PlateState(CanadaCountryName, "Nunavut", "NU"),
            new PlateState(CanadaCountryName, "Ontario", "ON"),
            new PlateState(CanadaCountryName, "Prince Edward Island", "PE"),
            new PlateState(CanadaCountryName, "Quebec", "QC"),
            new PlateState(CanadaCountryName, "Saskatchewan", "SK"),
            new PlateState(CanadaCountryName, "Yukon", "YT"),
        ];
    }
    #endregion Global Plate States
}
