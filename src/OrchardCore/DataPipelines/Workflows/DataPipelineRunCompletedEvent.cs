/*
 * Workflow event raised when a run completes. It can be limited to one pipeline, and its outcome
 * is the name of the run's final status.
 */
namespace OrchardCore.DataPipelines.Workflows;

public sealed class DataPipelineRunCompletedEvent : EventActivity<DataPipelineRunCompletedEvent>
{
    public string PipelineId
    {
        get => GetProperty<string>();
        set => SetProperty(value);
    }

    /// <summary>
    /// The input must hold a DataPipelineRun under Run. An empty PipelineId matches runs of every
    /// pipeline.
    /// </summary>
    public override Task<bool> CanExecuteAsync(WorkflowExecutionContext workflowContext)
        => Task.FromResult(workflowContext.Input.TryGetValue("Run", out var input)
            && input is DataPipelineRun run
            && (string.IsNullOrEmpty(PipelineId) || run.PipelineId == PipelineId));

    /// <summary>
    /// Outcome names are the enum names, for example Succeeded, Failed or Cancelled.
    /// </summary>
    public override Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext)
        => Task.FromResult(Outcomes(((DataPipelineRun)workflowContext.Input["Run"]).Status.ToString()));
}
