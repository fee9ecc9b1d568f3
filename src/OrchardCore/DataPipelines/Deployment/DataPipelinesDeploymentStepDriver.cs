/*
 * Editor for the pipelines deployment step. It returns null for any other step type, so those step
 * types are left to their own drivers.
 */
namespace OrchardCore.DataPipelines.Deployment;

public sealed class DataPipelinesDeploymentStepDriver : DisplayDriver<DeploymentStep>
{
    public override Task<IDisplayResult> EditAsync(DeploymentStep step, IUpdateModel updater)
        => Task.FromResult(step is DataPipelinesDeploymentStep ? View("DataPipelinesDeploymentStep_Fields_Edit", step) : null);

    public override async Task<IDisplayResult> UpdateAsync(DeploymentStep step, IUpdateModel updater)
    {
        if (step is DataPipelinesDeploymentStep pipelinesStep)
        {
            // Binds IncludeAll and PipelineIds under the driver's prefix, and the editor is then
            // rendered again.
            await updater.TryUpdateModelAsync(pipelinesStep, Prefix);
        }
        return await EditAsync(step, updater);
    }
}
