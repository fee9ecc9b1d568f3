// Stand-in: the host's users.
namespace OrchardCore.Users;

public sealed record User(string UserId, string UserName, string Email);
