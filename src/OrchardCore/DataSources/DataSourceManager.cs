/*
 * Finds the registered source whose Name equals the given name exactly (ordinal, case-sensitive)
 * and forwards the read to it. When names repeat, the first match wins, and no match throws
 * InvalidOperationException.
 */
namespace OrchardCore.DataSources;

public sealed class DataSourceManager(IEnumerable<IDataSource> dataSources)
{
    public IEnumerable<string> Names => dataSources.Select(dataSource => dataSource.Name);

    public Task<IEnumerable<IDictionary<string, object>>> ReadAsync(string name, string dataSet)
        => (dataSources.FirstOrDefault(dataSource => dataSource.Name == name)
            ?? throw new InvalidOperationException($"The data source '{name}' is not available.")).ReadAsync(dataSet);
}
