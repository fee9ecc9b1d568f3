/*
 * Holds the target media folder and whether existing files are overwritten, which defaults to
 * true.
 */
namespace OrchardCore.DataPipelines.Steps;

public sealed class SaveToMediaStepSettings
{
    public string Folder { get; set; }

    public bool Overwrite { get; set; } = true;
}
