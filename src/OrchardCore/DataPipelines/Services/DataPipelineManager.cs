/*
 * Central service for pipelines and their runs, stored through the YesSql session. Saving assigns
 * an id and raises the version. Queuing writes a Queued run, which the background task later
 * passes to ExecuteAsync. ExecuteAsync marks the run Running, loads the pipeline again, reads the
 * data source into a shared context, and runs the steps in order, matched by name. It then records
 * Succeeded, Cancelled or Failed and notifies every run handler. Cancelling only changes the
 * stored status, and ExecuteAsync reads that status again between steps.
 */
using OrchardCore.DataSources;
using static OrchardCore.DataPipelines.Models.DataPipelineRunStatus;

namespace OrchardCore.DataPipelines.Services;

public sealed class DataPipelineManager(
    ISession session,
    IIdGenerator idGenerator,
    IClock clock,
    DataSourceManager dataSourceManager,
    IEnumerable<IDataPipelineStep> steps,
    IEnumerable<IDataPipelineRunHandler> runHandlers)
{
    /// <summary>
    /// Returns null when no pipeline has this id.
    /// </summary>
    public Task<DataPipeline> GetAsync(string pipelineId)
        => session.Query<DataPipeline>().Where(pipeline => pipeline.PipelineId == pipelineId).FirstOrDefaultAsync();

    public Task<IEnumerable<DataPipeline>> ListAsync()
        => session.Query<DataPipeline>().OrderBy(pipeline => pipeline.Name).ListAsync();

    public Task SaveAsync(DataPipeline pipeline)
    {
        // Only a new pipeline gets an id. VersionNumber starts at 0, so the first save makes it 1.
        pipeline.PipelineId ??= idGenerator.GenerateUniqueId();
        pipeline.VersionNumber++;
        return session.SaveAsync(pipeline);
    }

    public async Task<DataPipelineRun> QueueRunAsync(DataPipeline pipeline, string trigger, string triggeredBy)
    {
        // The name and version are copied, so run history keeps them after the pipeline is renamed
        // or edited.
        var run = new DataPipelineRun
        {
            RunId = idGenerator.GenerateUniqueId(),
            PipelineId = pipeline.PipelineId,
            PipelineName = pipeline.Name,
            VersionNumber = pipeline.VersionNumber,
            Status = Queued,
            QueuedUtc = clock.UtcNow,
            Trigger = trigger,
            TriggeredBy = triggeredBy,
        };
        await session.SaveAsync(run);
        return run;
    }

    public Task<DataPipelineRun> GetRunAsync(string runId)
        => session.Query<DataPipelineRun>().Where(run => run.RunId == runId).FirstOrDefaultAsync();

    public async Task CancelRunAsync(string runId)
    {
        var run = await GetRunAsync(runId);
        // A null or completed run is left unchanged, so a finished run can never be turned into
        // Cancelled.
        if (run is { IsCompleted: false })
        {
            run.Status = Cancelled;
            await session.SaveAsync(run);
        }
    }

    public async Task ExecuteAsync(DataPipelineRun run, CancellationToken cancellationToken = default)
    {
        // The Running status is saved before any work, so it is stored while the steps execute.
        run.Status = Running;
        run.StartedUtc = clock.UtcNow;
        await session.SaveAsync(run);

        try
        {
            // The pipeline is loaded by id at execution time, so the run uses its current steps,
            // even if VersionNumber on the run is older. If the pipeline no longer exists, the
            // property access below throws and the run ends as Failed.
            var pipeline = await GetAsync(run.PipelineId);
            var context = new DataPipelineContext { Pipeline = pipeline, Run = run, CancellationToken = cancellationToken };
            if (!string.IsNullOrEmpty(pipeline.DataSource))
            {
                // Without a data source, Rows starts empty and steps such as ReadMediaFile fill
                // it.
                context.Rows.AddRange(await dataSourceManager.ReadAsync(pipeline.DataSource, pipeline.DataSet));
            }

            foreach (var step in pipeline.Steps)
            {
                // The stored status is checked before each step, so a step that is already running
                // finishes before a cancel takes effect.
                if (await IsCancelledAsync(run))
                {
                    break;
                }

                // A step name with no registered implementation throws and fails the run at that
                // point. Work done by the earlier steps is not undone.
                var implementation = steps.FirstOrDefault(implementation => implementation.Name == step.Name)
                    ?? throw new InvalidOperationException($"The step '{step.Name}' is not available.");
                await implementation.ExecuteAsync(step, context);
            }

            // Checking again here means a cancel made during the last step is reported as
            // Cancelled rather than Succeeded.
            run.Status = await IsCancelledAsync(run) ? Cancelled : Succeeded;
        }
        catch (Exception exception)
        {
            // Any exception, whether from a step, a missing step or the data source, ends the run
            // as Failed, and only its message is kept.
            run.Status = Failed;
            run.Error = exception.Message;
        }

        // The completion time and final save come before the handlers, so handlers are called for
        // every outcome and see the stored result.
        run.CompletedUtc = clock.UtcNow;
        await session.SaveAsync(run);
        foreach (var runHandler in runHandlers)
        {
            await runHandler.CompletedAsync(run);
        }
    }

    // A cancel comes from another request, so the stored run is read again.
    private async Task<bool> IsCancelledAsync(DataPipelineRun run)
        => (await GetRunAsync(run.RunId)).Status == Cancelled;
}
