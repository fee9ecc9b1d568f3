/*
 * Runs the stored query named by dataSet with no parameters and maps each result item to a row.
 */
using OrchardCore.Queries;

namespace OrchardCore.DataSources.Queries;

public sealed class QueriesDataSource(IQueryManager queryManager) : IDataSource
{
    public string Name => "Queries";

    public async Task<IEnumerable<IDictionary<string, object>>> ReadAsync(string dataSet)
    {
        var query = await queryManager.GetQueryAsync(dataSet)
            ?? throw new InvalidOperationException($"The query '{dataSet}' does not exist.");
        var results = await queryManager.ExecuteQueryAsync(query, new Dictionary<string, object>());

        // Each row's values are the item's top-level JSON properties as JsonNode objects, null for
        // a JSON null; an item that does not serialize to a JSON object makes AsObject throw.
        return results.Items.Select(item => JsonSerializer.SerializeToNode(item).AsObject().ToDictionary(property => property.Key, property => (object)property.Value));
    }
}
