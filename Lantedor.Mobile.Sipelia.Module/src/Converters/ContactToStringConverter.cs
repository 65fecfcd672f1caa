/*
 * Gives a contact's display text: its Name when non-empty, otherwise its Extension as text, and an
 * empty string for a null contact.
 */
using System;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Sipelia.Data.Models;

namespace Lantedor.Mobile.Sipelia.Converters
{
    public class ContactToStringConverter : ValueConverter<ContactModel, string>
    {
        public override string Convert(ContactModel value)
        {
            if (value == null)
            {
                return "";
            }

            return !string.IsNullOrEmpty(value.Name) ? value.Name : value.Extension.ToString();
        }
    }
}
