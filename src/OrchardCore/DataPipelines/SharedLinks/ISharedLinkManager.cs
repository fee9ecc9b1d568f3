using System.Security.Claims;

namespace OrchardCore.DataPipelines.SharedLinks;

public interface ISharedLinkManager
{
    // Gives the link's token, which is not kept: only its hash is.
    Task<string> CreateAsync(SharedLink link);

    Task<SharedLink> GetAsync(string linkId);

    Task<IEnumerable<SharedLink>> ListAsync();

    Task RevokeAsync(string linkId);

    Task<SharedLinkAccessResult> OpenAsync(string linkId, string token, ClaimsPrincipal user);
}
