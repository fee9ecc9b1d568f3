/*
 * Background job that executes every Queued run, oldest first, one after another through
 * DataPipelineManager.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.BackgroundTasks;

namespace OrchardCore.DataPipelines.Services;

public sealed class DataPipelineRunsBackgroundTask : IBackgroundTask
{
    public async Task DoWorkAsync(IServiceProvider serviceProvider, CancellationToken cancellationToken)
    {
        // The list is read once per invocation, so runs queued later wait for the next one.
        // Because runs execute in sequence, a long run delays the others.
        var runs = await serviceProvider.GetRequiredService<ISession>()
            .Query<DataPipelineRun>()
            .Where(run => run.Status == DataPipelineRunStatus.Queued)
            .OrderBy(run => run.QueuedUtc)
            .ListAsync();

        var manager = serviceProvider.GetRequiredService<DataPipelineManager>();
        foreach (var run in runs)
        {
            await manager.ExecuteAsync(run, cancellationToken);
        }
    }
}
