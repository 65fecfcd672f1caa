/*
 * Exposes one empty static method; calling it references this assembly without doing any work.
 */
namespace Lantedor.Resources.Images
{
    public static class ImageResourcesInitializer {
        public static void ForceModuleToLoadIntoAssembly() { }
    }
}
