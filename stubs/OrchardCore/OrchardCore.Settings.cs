// Stand-in: the host's site settings.

namespace OrchardCore.Settings;

public sealed record SiteSettings(string TimeZoneId);

public interface ISiteService
{
    Task<SiteSettings> GetSiteSettingsAsync();
}

public sealed class SiteService(IConfiguration configuration) : ISiteService
{
    public Task<SiteSettings> GetSiteSettingsAsync() => Task.FromResult(new SiteSettings(configuration["Cms:TimeZoneId"]));
}
