/*
 * Contract for destroying a tree of UI elements, starting from its root.
 */
namespace Lantedor.Mobile.UI.Services;

public interface IElementCleanupService
{
    void Destroy(Element rootElement);
}
