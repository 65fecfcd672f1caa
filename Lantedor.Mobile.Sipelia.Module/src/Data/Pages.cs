/*
 * Fixed string identifiers for the address book and call content pages, one nested class each.
 */
namespace Lantedor.Mobile.Sipelia.Data;

public static class Pages
{
    public static class AddressBook
    {
        public static String Id = "{3C5FCFD6-F0B6-495B-ACE6-C1073C50548B}";
    }

    public static class CallContent
    {
        public static String Id = "{33382716-5381-4789-8056-C90BE887790B}";
    }
}
