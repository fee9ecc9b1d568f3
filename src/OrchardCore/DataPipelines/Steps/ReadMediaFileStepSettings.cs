/*
 * Options of the ReadMediaFile step: the media path of the CSV file to read.
 */
namespace OrchardCore.DataPipelines.Steps;

public sealed class ReadMediaFileStepSettings
{
    public string Path { get; set; }
}
