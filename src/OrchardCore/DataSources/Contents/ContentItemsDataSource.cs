/*
 * Data source that reads all published content items of the type named by the data set, in pages
 * ordered by creation time, and turns each one into a row. A row holds fixed columns for id, type,
 * display text and the created and modified times in the site's time zone. It then adds one column
 * per top-level property of the item's Content. All rows are gathered in memory before they are
 * returned.
 */
using Microsoft.Extensions.Options;
using OrchardCore.ContentManagement;

namespace OrchardCore.DataSources.Contents;

public sealed class ContentItemsDataSource(ISession session, IOptions<ContentDataSourceOptions> options, IDataTimeZoneResolver timeZoneResolver) : IDataSource
{
    public string Name => "ContentItems";

    public async Task<IEnumerable<IDictionary<string, object>>> ReadAsync(string dataSet)
    {
        var timeZone = await timeZoneResolver.GetTimeZoneAsync();
        var batchSize = options.Value.BatchSize;
        var rows = new List<IDictionary<string, object>>();
        // The loop stops at the first short page. For example, with a batch size of 500, 1200
        // items are read as 500, 500 and 200. With exactly 1000 items, a third query comes back
        // empty and ends the loop.
        for (var batch = 0; ; batch++)
        {
            var contentItems = (await session.Query<ContentItem>()
                .Where(item => item.ContentType == dataSet && item.Published)
                .OrderBy(item => item.CreatedUtc)
                .Skip(batch * batchSize)
                .Take(batchSize)
                .ListAsync()).ToList();

            foreach (var contentItem in contentItems)
            {
                // The times are converted from UTC into the resolved zone, so the row values are
                // local times.
                var row = new Dictionary<string, object>
                {
                    ["ContentItemId"] = contentItem.ContentItemId,
                    ["ContentType"] = contentItem.ContentType,
                    ["DisplayText"] = contentItem.DisplayText,
                    ["Created"] = TimeZoneInfo.ConvertTimeFromUtc(contentItem.CreatedUtc, timeZone),
                    ["Modified"] = TimeZoneInfo.ConvertTimeFromUtc(contentItem.ModifiedUtc, timeZone),
                };
                foreach (var (name, value) in contentItem.Content)
                {
                    // A Content property with the same name as a fixed column overwrites it.
                    row[name] = value;
                }
                rows.Add(row);
            }

            // A page shorter than the batch size means no items remain.
            if (contentItems.Count < batchSize)
            {
                return rows;
            }
        }
    }
}
