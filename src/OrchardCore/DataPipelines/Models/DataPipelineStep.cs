/*
 * One step of a pipeline. Name selects the implementation, StepId keeps it apart in the edit form,
 * and Settings holds its options as JSON.
 */
namespace OrchardCore.DataPipelines.Models;

public sealed class DataPipelineStep
{
    public string StepId { get; set; }

    public string Name { get; set; }

    public JsonObject Settings { get; set; } = [];
}
