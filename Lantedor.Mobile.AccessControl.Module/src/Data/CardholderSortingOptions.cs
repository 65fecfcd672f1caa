namespace Lantedor.Mobile.AccessControl.Data
{
    /// <summary>
    /// Defines cardholder sorting options.
    /// </summary>
    public enum CardholderSortingOptions
    {
        /// <summary>
        /// Sort the cardholders first by first name and then by last name in ascending order.
        /// </summary>
        FirstNameAscending,

        /// <summary>
        /// Sort the cardholders first by first name and then by last name in descending order.
        /// </summary>
        FirstNameDescending,

        /// <summary>
        /// Sort the cardholders first by last name and then by first name in ascending order.
        /// </summary>
        LastNameAscending,

        /// <summary>
        /// Sort the cardholders first by last name and then by first name in descending order.
        /// </summary>
        LastNameDescending
    }
}
