/*
 * Model for the run history page: the filters in use, one page of runs, the total count, whether
 * the user may run pipelines, and the pager shape.
 */
namespace OrchardCore.DataPipelines.ViewModels;

public sealed class DataPipelineRunsViewModel
{
    public DataPipeline Pipeline { get; set; }

    public string Search { get; set; }

    public DataPipelineRunStatus? Status { get; set; }

    public IList<DataPipelineRun> Runs { get; set; }

    public int TotalCount { get; set; }

    public bool CanRun { get; set; }

    public dynamic Pager { get; set; }
}
