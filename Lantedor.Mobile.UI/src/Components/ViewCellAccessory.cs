namespace Lantedor.Mobile.UI.Components;

/// <summary>Specifies an accessory icon that can be displayed in a <see cref="ViewCell"/> object.</summary>
public enum ViewCellAccessory
{
    /// <summary>No accessory icon is displayed. This is the default value.</summary>
    None,
    /// <summary>Specifies a checkmark be displayed in the cell. Used to indicate to the user that the current value is the one selected from a list of options.</summary>
    Checkmark,
    /// <summary>Specifies a latin lowercase letter i button be displayed in the cell. The button generates the clicked event to request more information about the row.</summary>
    Detail,
    /// <summary>Specifies a circled latin lowercase letter i and right chevron button be displayed in the cell. The button generates the clicked event to request more information about the row.</summary>
    DetailDisclosure,
    /// <summary>Specifies a right chevron icon be positioned inside the cell on the right hand side. Indicates that tapping on the cell will navigate to a detail table view.</summary>
    Disclosure
}
