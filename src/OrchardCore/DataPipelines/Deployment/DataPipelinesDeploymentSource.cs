/*
 * Adds a DataPipelines step to a deployment plan that holds either every pipeline or only those
 * whose ids were chosen, serialized as JSON in the manager's name order.
 */
namespace OrchardCore.DataPipelines.Deployment;

public sealed class DataPipelinesDeploymentSource(DataPipelineManager pipelineManager) : DeploymentSourceBase<DataPipelinesDeploymentStep>
{
    protected override async Task ProcessAsync(DataPipelinesDeploymentStep step, DeploymentPlanResult result)
    {
        // IncludeAll takes precedence over PipelineIds, and ids that match no pipeline are
        // ignored.
        var pipelines = (await pipelineManager.ListAsync()).Where(pipeline => step.IncludeAll || step.PipelineIds.Contains(pipeline.PipelineId));
        result.Steps.Add(new JsonObject
        {
            ["name"] = "DataPipelines",
            ["Pipelines"] = JsonSerializer.SerializeToNode(pipelines),
        });
    }
}
