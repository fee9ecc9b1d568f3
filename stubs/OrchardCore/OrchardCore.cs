// Stand-in: the host's id generator.
using System.Security.Cryptography;

namespace OrchardCore;

public interface IIdGenerator
{
    string GenerateUniqueId();
}

public sealed class IdGenerator : IIdGenerator
{
    // 13 random bytes give 26 hex characters.
    public string GenerateUniqueId() => Convert.ToHexString(RandomNumberGenerator.GetBytes(13));
}
