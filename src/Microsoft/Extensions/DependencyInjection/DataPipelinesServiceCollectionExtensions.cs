/*
 * Extension methods that register data pipeline pieces with dependency injection: a step
 * implementation paired with its editor driver, the scoped DataSourceManager, and data sources.
 * Steps and sources are added as scoped multiple registrations, so DataPipelineManager receives
 * every registered step through its IEnumerable.
 */
using OrchardCore.DataSources;

namespace Microsoft.Extensions.DependencyInjection;

public static class DataPipelinesServiceCollectionExtensions
{
    /// <summary>
    /// Both halves are needed: the step is what DataPipelineManager runs, and the driver renders
    /// and binds its settings.
    /// </summary>
    public static IServiceCollection AddDataPipelineStep<TStep, TDriver>(this IServiceCollection services)
        where TStep : class, IDataPipelineStep
        where TDriver : DisplayDriver<DataPipelineStep>
        => services.AddScoped<IDataPipelineStep, TStep>().AddDisplayDriver<DataPipelineStep, TDriver>();

    public static IServiceCollection AddDataSourcesCore(this IServiceCollection services)
        => services.AddScoped<DataSourceManager>();

    public static IServiceCollection AddDataSource<T>(this IServiceCollection services)
        where T : class, IDataSource
        => services.AddScoped<IDataSource, T>();
}
