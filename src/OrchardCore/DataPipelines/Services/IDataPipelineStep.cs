/*
 * Contracts for pipeline execution: a step implementation matched by Name, the context shared by
 * the steps of one run, and a handler called when a run completes.
 */
namespace OrchardCore.DataPipelines.Services;

public interface IDataPipelineStep
{
    string Name { get; }

    Task ExecuteAsync(DataPipelineStep step, DataPipelineContext context);
}

public sealed class DataPipelineContext
{
    public DataPipeline Pipeline { get; set; }

    public DataPipelineRun Run { get; set; }

    /// <summary>
    /// The same list is passed from step to step, so each step sees the rows left by the data
    /// source and by the steps before it.
    /// </summary>
    public List<IDictionary<string, object>> Rows { get; } = [];

    public CancellationToken CancellationToken { get; set; }
}

public interface IDataPipelineRunHandler
{
    Task CompletedAsync(DataPipelineRun run);
}
