/*
 * Record of one execution of a pipeline. It copies the pipeline's name and version when queued,
 * and tracks status, times and the error message.
 */
namespace OrchardCore.DataPipelines.Models;

public sealed class DataPipelineRun
{
    public string RunId { get; set; }

    public string PipelineId { get; set; }

    public string PipelineName { get; set; }

    public int VersionNumber { get; set; }

    public DataPipelineRunStatus Status { get; set; }

    public DateTime QueuedUtc { get; set; }

    public DateTime? StartedUtc { get; set; }

    public DateTime? CompletedUtc { get; set; }

    public string Trigger { get; set; }

    public string TriggeredBy { get; set; }

    public string Error { get; set; }

    /// <summary>
    /// Queued and Running are the only states not counted as completed. CancelRunAsync changes only
    /// runs for which this is false.
    /// </summary>
    public bool IsCompleted => Status is DataPipelineRunStatus.Succeeded or DataPipelineRunStatus.Failed or DataPipelineRunStatus.Cancelled;
}
