// Stand-in: the host's index registration.
using YesSql.Indexes;

namespace OrchardCore.Data;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddIndexProvider<T>(this IServiceCollection services)
        where T : class, IIndexProvider
        => services.AddSingleton<IIndexProvider, T>();
}
