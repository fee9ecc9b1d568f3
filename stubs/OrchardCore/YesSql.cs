// Stand-in: YesSql's document store, in memory as JSON.
using System.Text.Json;
using YesSql.Indexes;

namespace YesSql;

public interface ISession
{
    Task SaveAsync(object document);

    void Delete(object document);

    Query<T, T> Query<T>();

    Query<T, TIndex> Query<T, TIndex>(Func<TIndex, bool> predicate);
}

public sealed class Store(IEnumerable<IIndexProvider> indexProviders)
{
    internal readonly Dictionary<long, (Type Type, string Json, object[] Indexes)> Documents = [];
    private long _lastId;

    public long Save(long id, object document)
    {
        var indexes = indexProviders.SelectMany(provider => provider.Map(document)).ToArray();
        lock (Documents)
        {
            id = id == 0 ? ++_lastId : id;
            foreach (var index in indexes)
            {
                index.GetType().GetProperty("DocumentId")?.SetValue(index, id);
            }
            Documents[id] = (document.GetType(), JsonSerializer.Serialize(document, document.GetType()), indexes);
        }
        return id;
    }

    public List<(long Id, string Json, object[] Indexes)> List<T>()
    {
        lock (Documents)
        {
            return Documents.Where(document => document.Value.Type == typeof(T)).Select(document => (document.Key, document.Value.Json, document.Value.Indexes)).ToList();
        }
    }
}

public sealed class Session(Store store) : ISession
{
    // The ids of the copies read or saved here, so that a save updates its document.
    private readonly Dictionary<object, long> _ids = new(ReferenceEqualityComparer.Instance);

    public Task SaveAsync(object document)
    {
        // Writes to the store immediately; YesSql queues changes until the session commits.
        _ids[document] = store.Save(_ids.GetValueOrDefault(document), document);
        return Task.CompletedTask;
    }

    public void Delete(object document)
    {
        lock (store.Documents)
        {
            store.Documents.Remove(_ids.GetValueOrDefault(document));
        }
    }

    /// <summary>
    /// Each row's index is the document itself, so Where and OrderBy test document members; YesSql
    /// queries documents through mapped indexes instead.
    /// </summary>
    public Query<T, T> Query<T>()
        => new(this, store.List<T>().Select(document => (document.Id, document.Json, Load<T>(document.Id, document.Json))));

    public Query<T, TIndex> Query<T, TIndex>(Func<TIndex, bool> predicate)
        => new(this, store.List<T>().SelectMany(document => document.Indexes.OfType<TIndex>().Where(predicate).Select(index => (document.Id, document.Json, index))));

    internal T Load<T>(long id, string json)
    {
        // Every load yields a fresh copy, so two reads of one id give distinct objects; YesSql's
        // identity map returns the same instance.
        var document = JsonSerializer.Deserialize<T>(json);
        _ids[document] = id;
        return document;
    }
}

public sealed class Query<T, TIndex>(Session session, IEnumerable<(long Id, string Json, TIndex Index)> rows)
{
    public Query<T, TIndex> Where(Func<TIndex, bool> predicate) => new(session, rows.Where(row => predicate(row.Index)));

    public Query<T, TIndex> OrderBy(Func<TIndex, object> key) => new(session, rows.OrderBy(row => key(row.Index)));

    public Query<T, TIndex> OrderByDescending(Func<TIndex, object> key) => new(session, rows.OrderByDescending(row => key(row.Index)));

    public Query<T, TIndex> Skip(int count) => new(session, rows.Skip(count));

    public Query<T, TIndex> Take(int count) => new(session, rows.Take(count));

    public Task<int> CountAsync() => Task.FromResult(rows.Count());

    public Task<IEnumerable<T>> ListAsync() => Task.FromResult<IEnumerable<T>>(rows.Select(row => session.Load<T>(row.Id, row.Json)).ToList());

    public async Task<T> FirstOrDefaultAsync() => (await Take(1).ListAsync()).FirstOrDefault();
}
