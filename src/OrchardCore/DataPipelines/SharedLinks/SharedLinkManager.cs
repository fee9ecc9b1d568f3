/*
 * Creates, lists, revokes and opens shared links stored through the session. Creation makes a
 * token, stores only its hash, and returns the plain token to the caller once. Opening passes the
 * checks to SharedLinkAccess.Check, and counts a use through SharedLinkUseCounter only when that
 * result is Allow.
 */
using System.Security.Claims;

namespace OrchardCore.DataPipelines.SharedLinks;

public sealed class SharedLinkManager(ISession session, IIdGenerator idGenerator, IClock clock, SharedLinkUseCounter useCounter) : ISharedLinkManager
{
    public async Task<string> CreateAsync(SharedLink link)
    {
        var token = SharedLinkAccess.CreateToken();
        // LinkId and CreatedUtc are always set here, overwriting any values the caller gave.
        link.LinkId = idGenerator.GenerateUniqueId();
        link.CreatedUtc = clock.UtcNow;
        link.TokenHash = SharedLinkAccess.Hash(token);
        await session.SaveAsync(link);
        return token;
    }

    public Task<SharedLink> GetAsync(string linkId)
        => session.Query<SharedLink, SharedLinkIndex>(index => index.LinkId == linkId).FirstOrDefaultAsync();

    public Task<IEnumerable<SharedLink>> ListAsync()
        => session.Query<SharedLink>().OrderByDescending(link => link.CreatedUtc).ListAsync();

    public async Task RevokeAsync(string linkId)
    {
        var link = await GetAsync(linkId);
        // Revoking twice keeps the first RevokedUtc, and an unknown id does nothing.
        if (link is { RevokedUtc: null })
        {
            link.RevokedUtc = clock.UtcNow;
            await session.SaveAsync(link);
        }
    }

    public async Task<SharedLinkAccessResult> OpenAsync(string linkId, string token, ClaimsPrincipal user)
    {
        var link = await GetAsync(linkId);
        var result = SharedLinkAccess.Check(link, token, user, clock.UtcNow);
        // A use is counted only after every other check returns Allow, so refused attempts never
        // use one up. A link that is already used up reports UseCountExceeded.
        if (result == SharedLinkAccessResult.Allow && !await useCounter.TryUseAsync(link))
        {
            return SharedLinkAccessResult.UseCountExceeded;
        }

        return result;
    }
}
