/*
 * Run lifecycle states, and the Font Awesome icon classes that go with them.
 */
namespace OrchardCore.DataPipelines.Models;

public enum DataPipelineRunStatus
{
    Queued,
    Running,
    Succeeded,
    Failed,
    Cancelled,
}

public static class DataPipelineRunStatusDisplay
{
    /// <summary>
    /// Cancelled falls to the ban icon, as would any unlisted value. text-success and text-danger
    /// colour the two end results.
    /// </summary>
    public static string GetIcon(DataPipelineRunStatus status) => status switch
    {
        DataPipelineRunStatus.Queued => "fa-solid fa-hourglass",
        DataPipelineRunStatus.Running => "fa-solid fa-spinner",
        DataPipelineRunStatus.Succeeded => "fa-solid fa-check text-success",
        DataPipelineRunStatus.Failed => "fa-solid fa-xmark text-danger",
        _ => "fa-solid fa-ban",
    };
}
