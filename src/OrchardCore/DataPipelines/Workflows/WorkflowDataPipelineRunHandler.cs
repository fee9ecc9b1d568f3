/*
 * Starts DataPipelineRunCompletedEvent workflows when a run completes, passing the run as input
 * under Run and its RunId as the correlation id.
 */
namespace OrchardCore.DataPipelines.Workflows;

public sealed class WorkflowDataPipelineRunHandler(IWorkflowManager workflowManager) : IDataPipelineRunHandler
{
    public Task CompletedAsync(DataPipelineRun run)
        => workflowManager.TriggerEventAsync(nameof(DataPipelineRunCompletedEvent), new Dictionary<string, object> { ["Run"] = run }, run.RunId);
}
