/*
 * Immutable record of whether a cardholder search has run and whether any search text was entered.
 */
namespace Lantedor.Mobile.AccessControl.Data
{

    public sealed class CardholderSearchStatus
    {
        public CardholderSearchStatus(bool hasSearched, bool hasSearchText)
        {
            HasSearched = hasSearched;
            HasSearchText = hasSearchText;
        }

        public bool HasSearched { get; }

        public bool HasSearchText { get; }
    }
}
