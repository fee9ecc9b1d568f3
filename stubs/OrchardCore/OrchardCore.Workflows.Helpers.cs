// Stand-in: the host's activity registration.

namespace OrchardCore.Workflows.Helpers;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddActivity<TActivity, TDriver>(this IServiceCollection services)
        where TActivity : Activity
        where TDriver : DisplayDriver<Activity>
        => services.AddTransient<Activity, TActivity>().AddDisplayDriver<Activity, TDriver>();
}
