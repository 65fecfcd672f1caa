namespace Lantedor.Mobile.Core.Services.DataMigration
{
    public interface IDataMigratorBuilderFactory
    {
    }
}
