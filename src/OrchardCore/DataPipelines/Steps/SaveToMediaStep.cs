/*
 * Pipeline step that writes the context's rows as a CSV file, named after the pipeline, into a
 * media folder.
 */
using System.Globalization;
using CsvHelper;
using OrchardCore.Media;

namespace OrchardCore.DataPipelines.Steps;

public sealed class SaveToMediaStep(IMediaFileStore mediaFileStore) : IDataPipelineStep
{
    public string Name => "SaveToMedia";

    public async Task ExecuteAsync(DataPipelineStep step, DataPipelineContext context)
    {
        var settings = step.Settings.Deserialize<SaveToMediaStepSettings>();
        // The columns are the union of all row keys, and a row without a key writes an empty field
        // there. For example, rows with keys {A,B} and {B,C} give columns A, B and C.
        var columns = context.Rows.SelectMany(row => row.Keys).Distinct().ToList();
        using var stream = new MemoryStream();
        // leaveOpen keeps the memory stream usable after the writer is disposed, and disposing at
        // the end of the block flushes the CSV into it.
        using (var csv = new CsvWriter(new StreamWriter(stream, leaveOpen: true), CultureInfo.InvariantCulture))
        {
            // The header is prepended as a row whose values equal its keys, so it goes through the
            // same loop as the data.
            foreach (var row in context.Rows.Prepend(columns.ToDictionary(column => column, column => (object)column)))
            {
                foreach (var column in columns)
                {
                    // A JSON object or array, such as a content part, is written as its JSON.
                    csv.WriteField(row.TryGetValue(column, out var value) && value is JsonNode node ? node.ToString() : value);
                }
                await csv.NextRecordAsync();
            }
        }

        // The stream is rewound so the media store reads it from the start.
        stream.Position = 0;
        // For example, folder exports and pipeline Orders give exports/Orders.csv. Overwrite
        // decides whether an existing file is replaced.
        await mediaFileStore.CreateFileFromStreamAsync(mediaFileStore.Combine(settings.Folder, context.Pipeline.Name + ".csv"), stream, settings.Overwrite);
    }
}
