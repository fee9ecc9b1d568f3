/*
 * Maps each SharedLink document to a YesSql index row, so links can be queried by id, kind,
 * resource, title, source and dates without loading the documents.
 */
using YesSql;
using YesSql.Indexes;

namespace OrchardCore.DataPipelines.SharedLinks;

public sealed class SharedLinkIndex : MapIndex
{
    public const int MaxIdLength = 26;
    public const int MaxKindLength = 100;
    public const int MaxTitleLength = 255;
    public const int MaxResourceIdLength = 255;

    public long DocumentId { get; set; }

    public string LinkId { get; set; }

    public string Kind { get; set; }

    public string ResourceId { get; set; }

    public string Title { get; set; }

    public string SourceName { get; set; }

    public DateTime CreatedUtc { get; set; }

    public DateTime ExpiresUtc { get; set; }
}

public sealed class SharedLinkIndexProvider : IndexProvider<SharedLink>
{
    public override void Describe(DescribeContext<SharedLink> context)
    {
        // The indexed ExpiresUtc holds the revocation time when there is one, so date queries
        // treat a revoked link as ending when it was revoked.
        context.For<SharedLinkIndex>()
            .Map(link => new SharedLinkIndex
            {
                LinkId = link.LinkId,
                Kind = link.Kind,
                ResourceId = link.ResourceId,
                Title = Truncate(link.Title),
                SourceName = Truncate(link.SourceName),
                CreatedUtc = link.CreatedUtc,
                ExpiresUtc = link.RevokedUtc ?? link.ExpiresUtc,
            });
    }

    /// <summary>
    /// Title and SourceName are both cut to MaxTitleLength (255) characters; a null value passes
    /// through unchanged, since the lifted comparison is false.
    /// </summary>
    private static string Truncate(string value)
        => value?.Length > SharedLinkIndex.MaxTitleLength ? value[..SharedLinkIndex.MaxTitleLength] : value;
}
