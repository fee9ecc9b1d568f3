/*
 * Editor model shared by both pipeline workflow activities, holding the selected pipeline id.
 */
namespace OrchardCore.DataPipelines.ViewModels;

public sealed class DataPipelineActivityViewModel
{
    public string PipelineId { get; set; }
}
