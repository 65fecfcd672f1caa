/*
 * Bundles the display choices for a cardholder list: viewing mode, access status filter and
 * sorting option. Both constructors store their own copy of the filter and listen to its
 * PropertyChanged. Any change inside the filter is raised again as a change of
 * CardholderAccessStatusFilter, so toggling one status notifies bindings on the whole options
 * object. Equality and hashing go by value, including the filter's flags. Destroy detaches from
 * the current filter and marks the object destroyed.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Windows.Controls;
using System;
using System.ComponentModel;

namespace Lantedor.Mobile.AccessControl.Data
{
    public sealed class DisplayOptionsData : Bindable, IEquatable<DisplayOptionsData>, IDestructible
    {
        public bool IsDestroyed { get; private set; }

        public CollectionViewingMode CollectionViewingMode
        {
            get => _collectionViewingMode;
            set => SetProperty(ref _collectionViewingMode, value);
        }

        public CardholderAccessStatusFilter CardholderAccessStatusFilter
        {
            get => _cardholderAccessStatusFilter;
            // Handlers move to whichever filter is assigned here, and Destroy detaches from the current one.
            set
            {
                if (_cardholderAccessStatusFilter != null)
                {
                    _cardholderAccessStatusFilter.PropertyChanged -= OnCardholderAccessStatusFilterPropertyChanged;
                }

                // Unlike the constructors, the setter keeps the given instance itself, so changes
                // made later through the caller's reference are seen here and forwarded.
                SetProperty(ref _cardholderAccessStatusFilter, value);

                if (_cardholderAccessStatusFilter != null)
                {
                    _cardholderAccessStatusFilter.PropertyChanged += OnCardholderAccessStatusFilterPropertyChanged;
                }
            }
        }

        public CardholderSortingOptions CardholderSortingOptions
        {
            get => _cardholderSortingOptions;
            set => SetProperty(ref _cardholderSortingOptions, value);
        }

        public DisplayOptionsData(CollectionViewingMode collectionViewingMode, CardholderAccessStatusFilter cardholderAccessStatusFilter, CardholderSortingOptions cardholderSortingOptions)
        {
            _collectionViewingMode = collectionViewingMode;
            // Because the filter is copied, later toggles on the caller's filter don't reach this
            // object; a null filter throws inside the copy constructor.
            _cardholderAccessStatusFilter = new CardholderAccessStatusFilter(cardholderAccessStatusFilter);
            _cardholderSortingOptions = cardholderSortingOptions;
            _cardholderAccessStatusFilter.PropertyChanged += OnCardholderAccessStatusFilterPropertyChanged;
        }

        public DisplayOptionsData(DisplayOptionsData other)
        {
            _collectionViewingMode = other.CollectionViewingMode;
            _cardholderAccessStatusFilter = new CardholderAccessStatusFilter(other.CardholderAccessStatusFilter);
            _cardholderSortingOptions = other.CardholderSortingOptions;
            _cardholderAccessStatusFilter.PropertyChanged += OnCardholderAccessStatusFilterPropertyChanged;
        }

        public bool Equals(DisplayOptionsData other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The filter compares by its flags, not by reference, so two options objects holding
            // separate filters with matching flags are equal.
            return _collectionViewingMode == other._collectionViewingMode
                && _cardholderAccessStatusFilter.Equals(other._cardholderAccessStatusFilter)
                && _cardholderSortingOptions == other.CardholderSortingOptions;
        }

        public override bool Equals(object obj)
            => ReferenceEquals(this, obj) || (obj is DisplayOptionsData other && Equals(other));

        /// <summary>
        /// The hash follows the filter's value hash, so it changes whenever one of the filter's
        /// flags is toggled.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(CollectionViewingMode, CardholderAccessStatusFilter, CardholderSortingOptions);
        }

        /// <summary>
        /// Whichever property changed inside the filter, listeners are told that the whole filter
        /// property changed.
        /// </summary>
        private void OnCardholderAccessStatusFilterPropertyChanged(object sender, PropertyChangedEventArgs e) => RaisePropertyChanged(nameof(CardholderAccessStatusFilter));

        public void Destroy()
        {
            _cardholderAccessStatusFilter.PropertyChanged -= OnCardholderAccessStatusFilterPropertyChanged;
            IsDestroyed = true;
        }


        #region Private fields

        private CollectionViewingMode _collectionViewingMode;
        private CardholderAccessStatusFilter _cardholderAccessStatusFilter;
        private CardholderSortingOptions _cardholderSortingOptions;

        #endregion Private fields
    }
}
