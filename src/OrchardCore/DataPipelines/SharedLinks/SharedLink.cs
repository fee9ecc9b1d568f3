/*
 * Stored shared link to a resource, with an expiry, an optional revocation time, an optional use
 * limit and a list of recipients. It keeps a hash of the token rather than the token.
 */
namespace OrchardCore.DataPipelines.SharedLinks;

public sealed class SharedLink
{
    public string LinkId { get; set; }

    public string Kind { get; set; }

    public string ResourceId { get; set; }

    public string Title { get; set; }

    public string SourceName { get; set; }

    public string TokenHash { get; set; }

    public List<string> RecipientUserIds { get; set; } = [];

    public DateTime CreatedUtc { get; set; }

    public DateTime ExpiresUtc { get; set; }

    public DateTime? RevokedUtc { get; set; }

    // How many times the link opens, or 0 for no limit.
    public int MaxUses { get; set; }

    public int UseCount { get; set; }

    /// <summary>
    /// For example, MaxUses 3 with UseCount 3 is used up, while MaxUses 0 is never used up.
    /// </summary>
    public bool IsUsedUp => MaxUses > 0 && UseCount >= MaxUses;
}
