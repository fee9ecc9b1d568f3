/*
 * Gives the site's configured time zone, or UTC when none is set.
 */
using OrchardCore.Settings;

namespace OrchardCore.DataPipelines.Services;

public sealed class DataTimeZoneResolver(ISiteService siteService) : IDataTimeZoneResolver
{
    public async Task<TimeZoneInfo> GetTimeZoneAsync()
    {
        var timeZoneId = (await siteService.GetSiteSettingsAsync()).TimeZoneId;
        // FindSystemTimeZoneById throws for an id the system does not know.
        return string.IsNullOrEmpty(timeZoneId) ? TimeZoneInfo.Utc : TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
    }
}
