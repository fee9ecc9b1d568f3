// Stand-in: the host's background tasks.
namespace OrchardCore.BackgroundTasks;

public interface IBackgroundTask
{
    Task DoWorkAsync(IServiceProvider serviceProvider, CancellationToken cancellationToken);
}
