/*
 * Returns every stored User as a row of UserId, UserName and Email; the dataSet argument is not
 * read, so any name yields the same rows.
 */
using OrchardCore.Users;

namespace OrchardCore.DataSources.Users;

public sealed class UsersDataSource(ISession session) : IDataSource
{
    public string Name => "Users";

    public async Task<IEnumerable<IDictionary<string, object>>> ReadAsync(string dataSet)
        => (await session.Query<User>().ListAsync()).Select(user => new Dictionary<string, object>
        {
            ["UserId"] = user.UserId,
            ["UserName"] = user.UserName,
            ["Email"] = user.Email,
        });
}
