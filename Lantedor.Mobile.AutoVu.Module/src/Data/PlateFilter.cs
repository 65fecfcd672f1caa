/*
 * Holds the plate viewer's filter choices as bindable properties, and each setter raises change
 * notification through SetProperty. Copy takes over another filter's values and gives each set its
 * own new HashSet, so later edits to one filter's sets leave the other's alone. Equals compares
 * plate text, report type and the three sets. A new filter starts with the hit types listed in
 * HitTypesDefaultValue, no hit rules, no LPR units and an empty plate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.AutoVu.Data
{
    /// <summary>
    /// Data object that contains all plate viewer filters.
    /// </summary>
    public class PlateFilter : Bindable, IEquatable<PlateFilter>
    {
        private ISet<Guid> _hitRules = new HashSet<Guid>();
        private ISet<HitType> _hitTypes = HitTypesDefaultValue;
        private ISet<Guid> _selectedLprUnits = new HashSet<Guid>();

        private string _queriedPlate = string.Empty;
        private PlateReportType _plateReportType;

        /// <summary>
        /// Defines the initial hit type selection: hotlist, overtime, permit and shared permit.
        /// </summary>
        protected static ISet<HitType> HitTypesDefaultValue = new HashSet<HitType>()
        {
            HitType.Hotlist,
            HitType.Overtime,
            HitType.Permit,
            HitType.SharedPermit,
        };

        public ISet<Guid> HitRules
        {
            get => _hitRules;
            set => SetProperty(ref _hitRules, value);
        }

        public ISet<HitType> HitTypes
        {
            get => _hitTypes;
            set => SetProperty(ref _hitTypes, value);
        }

        public ISet<Guid> SelectedLprUnits
        {
            get => _selectedLprUnits;
            set => SetProperty(ref _selectedLprUnits, value);
        }

        public PlateReportType PlateReportType
        {
            get => _plateReportType;
            set => SetProperty(ref _plateReportType, value);
        }

        /// <summary>
        /// Gets or sets the queried plate.
        /// </summary>
        public string QueriedPlate
        {
            // String.Clone returns the same instance, so the getter yields the stored text itself.
            get => (string)_queriedPlate.Clone();
            set => SetProperty(ref _queriedPlate, value);
        }

        /// <summary>
        /// Copy an other <see cref="PlateFilter"/>
        /// </summary>
        /// <param name="otherFilters">The filter to copy from.</param>
        public void Copy(PlateFilter otherFilters)
        {
            // ToHashSet copies each set, and the null-conditional operator keeps a null set null
            // instead of throwing.
            HitRules = otherFilters.HitRules?.ToHashSet();
            HitTypes = otherFilters.HitTypes?.ToHashSet();
            SelectedLprUnits = otherFilters.SelectedLprUnits?.ToHashSet();
            PlateReportType = otherFilters.PlateReportType;
            // Each assignment goes through its property, so every changed value raises its own
            // notification.
            QueriedPlate = otherFilters.QueriedPlate;
        }

        public bool Equals(PlateFilter otherFilters)
        {
            if (otherFilters == null)
                return false;

            // The comparison is ordinal, so "abc123" and "ABC123" make different filters.
            if (!QueriedPlate.Equals(otherFilters.QueriedPlate))
                return false;

            if(!PlateReportType.Equals(otherFilters.PlateReportType))
                return false;

            ISet<Guid> leftLprUnits = otherFilters.SelectedLprUnits;
            // Two null sets count as equal; exactly one null makes the filters unequal.
            if (this.SelectedLprUnits != null || leftLprUnits != null)
            {
                if (this.SelectedLprUnits == null || leftLprUnits == null)
                    return false;

                // SequenceEqual compares the sets element by element in enumeration order, not as
                // unordered sets.
                if (!this.SelectedLprUnits.SequenceEqual(leftLprUnits))
                    return false;
            }

            ISet<Guid> leftHitrules = otherFilters.HitRules;
            if (this.HitRules != null || leftHitrules != null)
            {
                if (this.HitRules == null || leftHitrules == null)
                    return false;

                if (!this.HitRules.SequenceEqual(leftHitrules))
                    return false;
            }

            ISet<HitType> leftHitTypes = otherFilters.HitTypes;
            if (this.HitTypes != null || leftHitTypes != null)
            {
                if (this.HitTypes == null || leftHitTypes == null)
                    return false;

                if (!this.HitTypes.SequenceEqual(leftHitTypes))
                    return false;
            }

            return true;
        }
    }
}
