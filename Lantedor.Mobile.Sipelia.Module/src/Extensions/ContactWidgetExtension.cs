/*
 * Builds a ContactModel by copying a contact widget's id, name, extension, type and both statuses,
 * with the last constructor argument fixed to false.
 */
using Lantedor.Mobile.Sipelia.Data.Models;
using Lantedor.Mobile.Sipelia.Widgets;

namespace Lantedor.Mobile.Sipelia.Extensions;

public static class ContactWidgetExtension
{
    public static ContactModel ToContactModel(this ContactWidgetViewModel contactWidget) =>
        new ContactModel(contactWidget.Id, contactWidget.Name, contactWidget.Extension, contactWidget.Type, contactWidget.ContactStatus, contactWidget.MobileStatus, false);
}
