/*
 * Deployment plan settings that export either all pipelines or only the listed ids.
 */
namespace OrchardCore.DataPipelines.Deployment;

public sealed class DataPipelinesDeploymentStep : DeploymentStep
{
    public bool IncludeAll { get; set; }

    public string[] PipelineIds { get; set; } = [];
}
