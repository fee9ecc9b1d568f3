// Stand-in: YesSql's index providers.
namespace YesSql.Indexes;

public abstract class MapIndex;

public interface IIndexProvider
{
    IEnumerable<object> Map(object document);
}

public abstract class IndexProvider<T> : IIndexProvider
{
    public abstract void Describe(DescribeContext<T> context);

    public IEnumerable<object> Map(object document)
    {
        if (document is not T typed)
        {
            return [];
        }

        var context = new DescribeContext<T>();
        Describe(context);
        // Every registered map runs on each document of type T; For records nothing.
        return context.Maps.Select(map => map(typed));
    }
}

public sealed class DescribeContext<T>
{
    internal List<Func<T, object>> Maps { get; } = [];

    public DescribeContext<T> For<TIndex>() => this;

    public void Map(Func<T, object> map) => Maps.Add(map);
}
