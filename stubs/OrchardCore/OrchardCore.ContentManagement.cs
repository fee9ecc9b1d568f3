// Stand-in: the host's content items.
using OrchardCore.Modules;
using YesSql;

namespace OrchardCore.ContentManagement;

public sealed class ContentItem
{
    public string ContentItemId { get; set; }

    public string ContentType { get; set; }

    public string DisplayText { get; set; }

    public bool Published { get; set; }

    public DateTime CreatedUtc { get; set; }

    public DateTime ModifiedUtc { get; set; }

    public JsonObject Content { get; set; } = [];
}

public enum VersionOptions
{
    Draft,
    Published,
}

public interface IContentManager
{
    Task<ContentItem> NewAsync(string contentType);

    Task<ContentItem> GetAsync(string contentItemId);

    Task CreateAsync(ContentItem contentItem, VersionOptions options);

    Task UpdateAsync(ContentItem contentItem);
}

public sealed class ContentManager(ISession session, IIdGenerator idGenerator, IClock clock) : IContentManager
{
    public Task<ContentItem> NewAsync(string contentType)
        => Task.FromResult(new ContentItem { ContentItemId = idGenerator.GenerateUniqueId(), ContentType = contentType });

    /// <summary>
    /// Returns the stored item with that id whether or not it is published; OrchardCore's GetAsync
    /// returns the published version by default.
    /// </summary>
    public Task<ContentItem> GetAsync(string contentItemId)
        => session.Query<ContentItem>().Where(item => item.ContentItemId == contentItemId).FirstOrDefaultAsync();

    public Task CreateAsync(ContentItem contentItem, VersionOptions options)
    {
        contentItem.CreatedUtc = clock.UtcNow;
        contentItem.Published = options == VersionOptions.Published;
        return UpdateAsync(contentItem);
    }

    public Task UpdateAsync(ContentItem contentItem)
    {
        contentItem.ModifiedUtc = clock.UtcNow;
        return session.SaveAsync(contentItem);
    }
}
