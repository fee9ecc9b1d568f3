// Stand-in: the host's queries; Cms:Queries names each one's content type.
using OrchardCore.ContentManagement;
using YesSql;

namespace OrchardCore.Queries;

public sealed record Query(string Name, string ContentType);

public sealed record QueryResults(IEnumerable<object> Items);

public interface IQueryManager
{
    Task<Query> GetQueryAsync(string name);

    Task<QueryResults> ExecuteQueryAsync(Query query, IDictionary<string, object> parameters);
}

public sealed class QueryManager(IConfiguration configuration, ISession session) : IQueryManager
{
    public Task<Query> GetQueryAsync(string name)
        => Task.FromResult(configuration["Cms:Queries:" + name] is { } contentType ? new Query(name, contentType) : null);

    /// <summary>
    /// Ignores parameters and lists every published item of the configured type, running no query
    /// text.
    /// </summary>
    public async Task<QueryResults> ExecuteQueryAsync(Query query, IDictionary<string, object> parameters)
        => new(await session.Query<ContentItem>().Where(item => item.ContentType == query.ContentType && item.Published).ListAsync());
}
