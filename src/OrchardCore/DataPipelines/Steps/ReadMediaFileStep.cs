/*
 * Pipeline step that reads a CSV file from the media store and appends each record to the
 * context's rows, keyed by column header.
 */
using System.Globalization;
using CsvHelper;
using OrchardCore.Media;

namespace OrchardCore.DataPipelines.Steps;

public sealed class ReadMediaFileStep(IMediaFileStore mediaFileStore) : IDataPipelineStep
{
    public string Name => "ReadMediaFile";

    public async Task ExecuteAsync(DataPipelineStep step, DataPipelineContext context)
    {
        var settings = step.Settings.Deserialize<ReadMediaFileStepSettings>();
        using var reader = new StreamReader(await mediaFileStore.GetFileStreamAsync(settings.Path));
        using var csv = new CsvReader(reader, CultureInfo.InvariantCulture);
        // CsvHelper's dynamic records take their keys from the header row and their values as
        // strings. Each record is cast to IDictionary<string, object> before it is appended.
        await foreach (var record in csv.GetRecordsAsync<dynamic>(context.CancellationToken))
        {
            context.Rows.Add((IDictionary<string, object>)record);
        }
    }
}
