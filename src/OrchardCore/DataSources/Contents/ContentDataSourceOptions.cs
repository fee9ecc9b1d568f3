/*
 * Options for content data sources. BatchSize is how many items each query loads, 500 by default.
 */
namespace OrchardCore.DataSources.Contents;

public sealed class ContentDataSourceOptions
{
    public int BatchSize { get; set; } = 500;
}
