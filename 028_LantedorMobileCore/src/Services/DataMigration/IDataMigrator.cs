namespace Lantedor.Mobile.Core.Services.DataMigration
{
    public interface IDataMigrator<TFrom,TTo>
    {
    }
}
