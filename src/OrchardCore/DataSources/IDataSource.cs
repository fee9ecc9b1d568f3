/*
 * A named source that returns a data set as rows of column-name to value dictionaries.
 */
namespace OrchardCore.DataSources;

public interface IDataSource
{
    string Name { get; }

    Task<IEnumerable<IDictionary<string, object>>> ReadAsync(string dataSet);
}
