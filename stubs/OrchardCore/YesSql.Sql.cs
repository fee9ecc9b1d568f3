// Stand-in: YesSql's schema builder; in memory there is no table.
namespace YesSql.Sql;

public sealed class SchemaBuilder
{
    public Task CreateMapIndexTableAsync<TIndex>(Action<CreateTableCommand> table)
    {
        table(new CreateTableCommand());
        return Task.CompletedTask;
    }
}

public sealed class CreateTableCommand
{
    public CreateTableCommand Column<T>(string name, Action<ColumnCommand> column = null)
    {
        column?.Invoke(new ColumnCommand());
        return this;
    }
}

public sealed class ColumnCommand
{
    public ColumnCommand WithLength(int length) => this;
}
