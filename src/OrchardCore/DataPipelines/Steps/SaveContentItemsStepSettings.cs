/*
 * Options of the SaveContentItems step: the content type used when a row creates a new item.
 */
namespace OrchardCore.DataPipelines.Steps;

public sealed class SaveContentItemsStepSettings
{
    public string ContentType { get; set; }
}
