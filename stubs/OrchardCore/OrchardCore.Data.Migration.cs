// Stand-in: the host's data migrations.
using YesSql.Sql;

namespace OrchardCore.Data.Migration;

public abstract class DataMigration
{
    public SchemaBuilder SchemaBuilder { get; set; }
}

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddDataMigration<T>(this IServiceCollection services)
        where T : DataMigration
        => services.AddScoped<DataMigration, T>();
}
