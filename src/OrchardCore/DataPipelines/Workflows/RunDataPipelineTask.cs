/*
 * Workflow task that queues a run of the selected pipeline and places its RunId in the workflow
 * output.
 */
namespace OrchardCore.DataPipelines.Workflows;

public sealed class RunDataPipelineTask(DataPipelineManager pipelineManager) : TaskActivity<RunDataPipelineTask>
{
    public string PipelineId
    {
        get => GetProperty<string>();
        set => SetProperty(value);
    }

    public override async Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext)
    {
        var pipeline = await pipelineManager.GetAsync(PipelineId);
        if (pipeline is null)
        {
            return Outcomes("Failed");
        }

        // The run is only queued and executes later in the background task, so the Queued outcome
        // says nothing about success. TriggeredBy is left null.
        var run = await pipelineManager.QueueRunAsync(pipeline, "Workflow", null);
        workflowContext.Output["RunId"] = run.RunId;
        return Outcomes("Queued");
    }
}
