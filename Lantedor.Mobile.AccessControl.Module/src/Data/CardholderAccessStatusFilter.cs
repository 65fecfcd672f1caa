/*
 * Holds which access statuses (active, inactive, expired) a cardholder list should show, as three
 * bindable flags that raise change notification through SetProperty. ShowAll is computed from them
 * and is true only when all three are set. Equality and hashing go by value over the three flags,
 * so two filters built separately with the same choices compare equal. The copy constructor gives
 * an independent instance whose later changes don't touch the source.
 */
using Lantedor.Mobile.Core.Mvvm;
using System;

namespace Lantedor.Mobile.AccessControl.Data
{
    public sealed class CardholderAccessStatusFilter : Bindable, IEquatable<CardholderAccessStatusFilter>
    {
        public bool ShowAll => ShowActive && ShowInactive && ShowExpired;

        public bool ShowActive
        {
            get => _showActive;
            set => SetProperty(ref _showActive, value);
        }

        public bool ShowInactive
        {
            get => _showInactive;
            set => SetProperty(ref _showInactive, value);
        }

        public bool ShowExpired
        {
            get => _showExpired;
            set => SetProperty(ref _showExpired, value);
        }

        public CardholderAccessStatusFilter(bool showActive, bool showInactive, bool showExpired)
        {
            _showActive = showActive;
            _showInactive = showInactive;
            _showExpired = showExpired;
        }

        /// <summary>
        /// Copies the flags straight into the fields, so no change notifications are raised; a null
        /// source throws NullReferenceException.
        /// </summary>
        public CardholderAccessStatusFilter(CardholderAccessStatusFilter other)
        {
            _showActive = other.ShowActive;
            _showInactive = other.ShowInactive;
            _showExpired = other.ShowExpired;
        }

        public bool Equals(CardholderAccessStatusFilter other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return _showActive == other._showActive
                && _showInactive == other._showInactive
                && _showExpired == other._showExpired;
        }

        public override bool Equals(object obj)
            => ReferenceEquals(this, obj) || (obj is CardholderAccessStatusFilter other && Equals(other));

        /// <summary>
        /// Hashes the same three flags that Equals compares, so equal filters always produce equal
        /// hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(ShowActive, ShowInactive, ShowExpired);
        }

        private bool _showActive;
        private bool _showInactive;
        private bool _showExpired;
    }
}
