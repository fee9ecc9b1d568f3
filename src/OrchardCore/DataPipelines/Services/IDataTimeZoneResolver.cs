/*
 * Resolves the time zone into which data sources convert stored UTC times.
 */
namespace OrchardCore.DataPipelines.Services;

public interface IDataTimeZoneResolver
{
    Task<TimeZoneInfo> GetTimeZoneAsync();
}
