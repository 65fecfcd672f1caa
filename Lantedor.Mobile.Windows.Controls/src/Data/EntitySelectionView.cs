/*
 * Selectable row wrapping one entity for a selection page, whose command flips IsSelected.
 * Equality goes by entity Id. HeaderItem is a list entry that can never be selected or
 * multi-selected.
 */
using System.Windows.Input;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

class EntitySelectionView : Bindable, IElementView
{
    private bool _isSelected;

    public ICommand SelectItemCommand { get; set; }

    /// <summary>
    /// Empty when Element is null or not an IEntity.
    /// </summary>
    public string GroupName =>
        Entity == null 
        ? String.Empty 
        : Entity.EntityType.GetFriendlyName();

    public IEntity Entity => Element as IEntity;
    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value);
    }
    public object Element { get; set; }
    public bool IsMultiSelectable { get; set; }

    public EntitySelectionView(IEntity entity, bool isSelected, bool isMultiSelectable = false)
    {
        Element = entity;
        IsSelected = isSelected;
        IsMultiSelectable = isMultiSelectable;

        var commandBuilder = InstanceResolver.Resolve<ICommandBuilder>();
        SelectItemCommand = commandBuilder.Build(OnSelectItemCommandExecuted);
    }

    private void OnSelectItemCommandExecuted()
    {
        IsSelected = !IsSelected;
    }

    public bool Equals(IElementView elementView)
    {
        if (elementView is EntitySelectionView item)
        {
            // Compares by entity Id only; two views whose Element isn't an IEntity compare equal,
            // since null equals null.
            return item.Entity?.Id == Entity?.Id;
        }

        return false;
    }
    public void Dispose()
    {
    }
}

class HeaderItem : IListBaseItem
{
    public string Name { get; private set; }

    /// <summary>
    /// The setters discard the assigned value, so a header stays unselected.
    /// </summary>
    public bool IsSelected { get => false; set { } }
    public bool IsSelectable { get => false; }
    public bool IsMultiSelected { get => false; set { } }
    public bool IsMultiSelectable { get => false; set { } }

    public HeaderItem(string name)
    {
        Name = name;
    }
}
