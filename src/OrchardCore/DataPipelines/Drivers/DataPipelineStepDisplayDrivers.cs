/*
 * Editor drivers for pipeline steps. The base driver is tied to one step name and one settings
 * class. It renders the named edit view from the step's JSON Settings, and on update it binds a
 * fresh settings object and writes it back as JSON. The three sealed drivers use the same names as
 * the three step implementations.
 */
namespace OrchardCore.DataPipelines.Drivers;

public abstract class DataPipelineStepDisplayDriver<TSettings>(string stepName) : DisplayDriver<DataPipelineStep>
    where TSettings : class, new()
{
    /// <summary>
    /// For example, the name ReadMediaFile gives the view ReadMediaFileStep_Edit, and a step with
    /// any other name returns null.
    /// </summary>
    public override Task<IDisplayResult> EditAsync(DataPipelineStep step, IUpdateModel updater)
        => Task.FromResult(step.Name == stepName ? View(stepName + "Step_Edit", step.Settings.Deserialize<TSettings>()) : null);

    public override async Task<IDisplayResult> UpdateAsync(DataPipelineStep step, IUpdateModel updater)
    {
        if (step.Name != stepName)
        {
            return null;
        }

        // Binding starts from a new TSettings rather than the stored values, so fields that are
        // not posted fall back to their defaults.
        var settings = new TSettings();
        await updater.TryUpdateModelAsync(settings, Prefix);
        step.Settings = JsonSerializer.SerializeToNode(settings).AsObject();
        return await EditAsync(step, updater);
    }
}

public sealed class ReadMediaFileStepDisplayDriver() : DataPipelineStepDisplayDriver<ReadMediaFileStepSettings>("ReadMediaFile");

public sealed class SaveContentItemsStepDisplayDriver() : DataPipelineStepDisplayDriver<SaveContentItemsStepSettings>("SaveContentItems");

public sealed class SaveToMediaStepDisplayDriver() : DataPipelineStepDisplayDriver<SaveToMediaStepSettings>("SaveToMedia");
