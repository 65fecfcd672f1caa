/*
 * Names three file properties; XmlInfoField equals the InterfaceModuleEntityFields constant.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class FileEntityFields : EntityFields
    {
        public const string CacheGuidField = "CacheGuid";
        public const string FileCategoryField = "FileCategory";
        public const string XmlInfoField = "XmlInfo";
    }
}
