/*
 * Pipeline step that writes each context row as a content item. It updates the item named by
 * ContentItemId, or else creates a new published item of the configured type.
 */
using OrchardCore.ContentManagement;

namespace OrchardCore.DataPipelines.Steps;

public sealed class SaveContentItemsStep(IContentManager contentManager) : IDataPipelineStep
{
    public string Name => "SaveContentItems";

    public async Task ExecuteAsync(DataPipelineStep step, DataPipelineContext context)
    {
        var settings = step.Settings.Deserialize<SaveContentItemsStepSettings>();
        foreach (var row in context.Rows)
        {
            // A missing or null ContentItemId, or one that GetAsync cannot find, leads to a new
            // item.
            var contentItem = row.TryGetValue("ContentItemId", out var id) && id is not null ? await contentManager.GetAsync(id.ToString()) : null;
            var isNew = contentItem is null;
            contentItem ??= await contentManager.NewAsync(settings.ContentType);

            // DisplayText sets the item's display text and ContentItemId is skipped. Every other
            // column, including ContentType, Created and Modified from ContentItemsDataSource, is
            // written as a top-level property of Content.
            foreach (var (name, value) in row)
            {
                if (name == "DisplayText")
                {
                    contentItem.DisplayText = value?.ToString();
                }
                else if (name != "ContentItemId")
                {
                    contentItem.Content[name] = JsonSerializer.SerializeToNode(value);
                }
            }

            // New items are created as published, while existing items go through UpdateAsync.
            await (isNew ? contentManager.CreateAsync(contentItem, VersionOptions.Published) : contentManager.UpdateAsync(contentItem));
        }
    }
}
