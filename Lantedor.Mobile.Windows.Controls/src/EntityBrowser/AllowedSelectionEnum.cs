/*
 * Flag values in which AllowAll (3) also contains AllowMap's bit.
 */
namespace Lantedor.Mobile.Windows.Controls.EntityBrowser;

[Flags]
public enum AllowedSelectionEnum
{
    Default = 0,
    AllowMap = 1,
    AllowAll = 1 | 2
}
