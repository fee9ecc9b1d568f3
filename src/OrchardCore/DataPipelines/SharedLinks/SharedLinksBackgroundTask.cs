/*
 * Background job that deletes every shared link whose expiry has passed, finding them through the
 * ExpiresUtc column of SharedLinkIndex.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.BackgroundTasks;

namespace OrchardCore.DataPipelines.SharedLinks;

public sealed class SharedLinksBackgroundTask : IBackgroundTask
{
    public async Task DoWorkAsync(IServiceProvider serviceProvider, CancellationToken cancellationToken)
    {
        var session = serviceProvider.GetRequiredService<ISession>();
        // The clock is read once for the whole pass, and links expiring at or before that moment
        // are selected.
        var utcNow = serviceProvider.GetRequiredService<IClock>().UtcNow;
        foreach (var link in await session.Query<SharedLink, SharedLinkIndex>(index => index.ExpiresUtc <= utcNow).ListAsync())
        {
            session.Delete(link);
        }
    }
}
