/*
 * Workflow editor drivers for the run task and for the run completed event. Both edit only the
 * PipelineId activity property through the shared view model.
 */
namespace OrchardCore.DataPipelines.Workflows;

public abstract class DataPipelineActivityDisplayDriver<TActivity> : ActivityDisplayDriver<TActivity, DataPipelineActivityViewModel>
    where TActivity : Activity
{
    protected override void EditActivity(TActivity activity, DataPipelineActivityViewModel model)
        => model.PipelineId = (string)activity.Properties["PipelineId"];

    /// <summary>
    /// Stored under the key PipelineId, the same name the activities' PipelineId property reads and
    /// writes through GetProperty and SetProperty.
    /// </summary>
    protected override void UpdateActivity(DataPipelineActivityViewModel model, TActivity activity)
        => activity.Properties["PipelineId"] = model.PipelineId;
}

public sealed class RunDataPipelineTaskDisplayDriver : DataPipelineActivityDisplayDriver<RunDataPipelineTask>;

public sealed class DataPipelineRunCompletedEventDisplayDriver : DataPipelineActivityDisplayDriver<DataPipelineRunCompletedEvent>;
