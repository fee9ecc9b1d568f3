/*
 * Stored pipeline definition: a data source and data set to read, then an ordered list of steps,
 * with a version that grows on each save.
 */
namespace OrchardCore.DataPipelines.Models;

public sealed class DataPipeline
{
    public string PipelineId { get; set; }

    public string Name { get; set; }

    public int VersionNumber { get; set; }

    public string DataSource { get; set; }

    public string DataSet { get; set; }

    public List<DataPipelineStep> Steps { get; set; } = [];
}
