using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Maps.Data
{
    /// <summary>
    /// Select the incident.
    /// </summary>
    internal class IncidentSelectionView : Bindable, IElementView
    {
        #region Fields

        private bool _isSelected;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the command to select or deselect the incident.
        /// </summary>
        public IActionCommand SelectItemCommand { get; set; }

        /// <summary>
        /// Gets the group name for the incident selection.
        /// </summary>
        public string GroupName => Resources.ResourcesProvider.GetString("STE_LABEL_INCIDENTS");

        /// <summary>
        /// Gets or sets a value indicating whether the incident is selected.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// Gets or sets the incident.
        /// </summary>
        public new object Element { get; set; }

        /// <inheritdoc />
        public bool IsMultiSelectable { get; set; }

        /// <summary>
        /// Gets the incident item.
        /// </summary>
        public IIncidentItem Incident { get; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IncidentSelectionView"/> class
        /// with the specified incident and selection state.
        /// </summary>
        /// <param name="incident">The incident item.</param>
        /// <param name="isSelected">Indicates whether the incident is selected.</param>
        public IncidentSelectionView(IIncidentItem incident, bool isSelected)
        {
            // Element holds the same object as Incident, so Equals can cast it back to
            // IIncidentItem when comparing.
            Incident = incident;
            Element = Incident;
            IsSelected = isSelected;
            IsMultiSelectable = false;
            // The toggle command is built once per view through the resolved command builder, so
            // the resolver must be ready before any view is created.
            SelectItemCommand = InstanceResolver.Resolve<ICommandBuilder>().Build(OnSelectItemCommandExecuted);
        }

        #endregion Constructors

        #region Methods

        private void OnSelectItemCommandExecuted()
        {
            // Each execution flips the flag, so two executions in a row leave the selection as it
            // was.
            IsSelected = !IsSelected;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="elementView">The element view object instance to compare.</param>
        public bool Equals(IElementView elementView)
        {
            // Two views count as equal when their incidents share an Id, even if they are
            // different view instances.
            return elementView is IncidentSelectionView other && ((IIncidentItem)other.Element).Id == ((IIncidentItem)Element).Id;
        }

        /// <summary>
        /// Releases the allocated resources for this view.
        /// </summary>
        public new void Dispose()
        {
        }

        #endregion Methods
    }
}
