namespace OrchardCore.DataPipelines.SharedLinks;

/// <summary>
/// Counts one use of a link and saves it, or refuses once IsUsedUp is true.
/// </summary>
public sealed class SharedLinkUseCounter(ISession session)
{
    public async Task<bool> TryUseAsync(SharedLink link)
    {
        if (link.IsUsedUp)
        {
            return false;
        }

        link.UseCount++;
        await session.SaveAsync(link);
        return true;
    }
}
